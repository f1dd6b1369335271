/*
 * Holds an EDS value that is either a plain number or a parameter reference, and resolves it to an
 * int on each read through the shared model.
 */
using System;

using EthernetIpEdsManager.EdsModel;
using EthernetIpEdsManager.EdsModel.Helpers;

namespace EthernetIpEdsManager.EdsModel.Classes
{
	public class ParamReferencedLiteral
	{
		private string rawValue ;
        private EthernetIpEdsModel _edsModel;
		
		public ParamReferencedLiteral(string value, EthernetIpEdsModel edsModel)
		{
			this.rawValue = value;
            this._edsModel = edsModel;
		}
		
		public string RawValue
		{
			get { return this.rawValue; }
			set { this.rawValue = value; }
		}
		
		public int Literal
		{
			get
			{
				int result = 0;
				// Any text starting with "Param" is used whole as the key into the model's
				// parameter table, so "Param3" must match a key exactly.
				if (rawValue.StartsWith("Param"))
					result = _edsModel.Parameters[this.rawValue].defaultDataValues.Value;
				else
					result = Converter.StringToInt(this.rawValue);
				return result;
			}
		}
	}
}
