using System.Drawing;
using System.Windows.Forms;

using System.Data;

using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.Dictionaries;

using ParametersManager.Valorizations.Attributes;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting
{
	/// <summary>
	/// Contains the filter header properties.
	/// </summary>
	public sealed class FilterHeaderSetting
	{
		#region public constant fields
		/// <summary>The default "all" filter value for every column.</summary>
		public const string _ALL_VALUE = "<...>";
		#endregion
		#region instance fields
		private DataTable m_parentDataTable;
		private Image m_imgActive;
		private Image m_imgInactive;
		#endregion

		///<summary>Creates the colum filter configuration.</summary>
		///<param name="imgActive">The image to used when the filter is active.</param>
		///<param name="imgInactive">The image to used when the filter is inactive.</param>
		///<param name="parentDataTable">The table where the groups and paramters are defined. Used to get the column header list.</param>
		public FilterHeaderSetting(Image imgActive, Image imgInactive, DataTable parentDataTable)
		{
			m_imgActive = imgActive;
			m_imgInactive = imgInactive;
			m_parentDataTable = parentDataTable;
		}

		#region public properties
		///<summary>The image to used when the filter is active.</summary>
		public Image ActiveImage
		{
			get { return m_imgActive; }
		}

		///<summary>The image to used when the filter is inactive</summary>
		public Image InactiveImage
		{
			get { return m_imgInactive; }
		}

		///<summary>The table where the groups and parameters are defined. Used to get the column header list.</summary>
		public DataTable ParentDataTable
		{
			get { return m_parentDataTable; }
		}
		#endregion
	}
}
