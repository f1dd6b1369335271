using System.Runtime.InteropServices;
using TechnologicalKernel.Functions;

namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// The product's DTM: the COM class an FDT frame creates. Its user interface is the <see cref="HMIActiveX"/> control
	/// for every panel.
	/// </summary>
	[ComVisible(true)]
	[Guid("3f360919-92e6-4601-9223-d29c26683124")]
	[ProgId("DriveDtm.Dtm")]
	public class ProductDtm : DtmWrapper
	{
		public override string GetActiveXGuid()
		{
			return typeof(HMIActiveX).GUID.ToString("B");
		}

		public override string GetActiveXGuidForPanel(string panelId)
		{
			return GetActiveXGuid();
		}

		public override string GetActiveXProgId()
		{
			return typeof(HMIActiveX).FullName;
		}

		public override string GetActiveXProgIdForPanel(string panelId)
		{
			return GetActiveXProgId();
		}

		protected override string GetAppId()
		{
			return "DriveDtm";
		}

		protected override object[] GetArchiveList()
		{
			return new object[] { false, "data.zip", false, string.Empty };
		}
	}
}
