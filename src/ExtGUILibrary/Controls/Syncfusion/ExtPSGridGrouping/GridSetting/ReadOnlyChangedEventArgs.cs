using System;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting
{
	/// <summary>
	/// The read only changed event arguments.
	/// </summary>
	public sealed class ReadOnlyChangedEventArgs : EventArgs
	{
		#region public constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ReadOnlyChangedEventArgs"/> class.
		/// </summary>
		/// <param name="bReadOnly"><b>True</b> means that is the column is read only.</param>
		public ReadOnlyChangedEventArgs(Boolean bReadOnly)
		{
			IsReadOnly = bReadOnly;
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets if the column is read only.
		/// </summary>
		public bool IsReadOnly { get; private set; }
		#endregion
	}
}
