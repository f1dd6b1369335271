using System;


namespace DeviceView.CommandPanel.Commands.Generic.Value.GraphicalInterface {


	#region types


	#endregion types


	#region constants
	#endregion constants


	#region public


	/// <summary>
	/// Default graphical interface for a integer value command.
	/// </summary>
	public class ValueCommandIntegerDefaultGraphicalInterface : ValueCommandBaseGraphicalInterface <int> {


		#region types


		#region commands

		#endregion commands

		#endregion types


		#region constructor

		/// <summary>
		/// Constructor by default.
		/// </summary>
		public ValueCommandIntegerDefaultGraphicalInterface() {
		}


		#endregion constructor


		#region specific

		#region value
		/// <summary>
		/// Tests if value1 and value2 are the same, whether the conversion type.
		/// </summary>
		/// <param name="value1">1st value to compare</param>
		/// <param name="value2">2nd value to compare</param>
		/// <returns>true if values are equals</returns>
		protected override bool ValuesAreEquals(int value1, int value2) {
			return value1 == value2;
		}


		/// <summary>
		/// Converts the integer value to the internal converted value.
		/// </summary>
		/// <param name="integerValue">integer value</param>
		/// <returns>converted value</returns>
		protected override int ComputeValueFromIntegerValue(int integerValue) {
			try {
				return integerValue;
			}
			catch (System.OverflowException exception) {
				throw exception;
			}
		}


		/// <summary>
		/// Converts the internal converted value to the integer value.
		/// </summary>
		/// <param name="value">converted value</param>
		/// <returns>integer value</returns>
		protected override int ComputeIntegerValueFromValue(int value) {
			return value;
		}
		#endregion value

		#endregion specific
	}


	#endregion public


	#region protected


	#endregion protected
}
