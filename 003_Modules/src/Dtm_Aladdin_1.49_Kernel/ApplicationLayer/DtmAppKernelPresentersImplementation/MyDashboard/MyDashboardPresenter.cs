using DtmCommonPresenter.Common;

namespace AladdinDtmKernelPresenters.MyDashboard
{
	public class MyDashboardPresenter : DtmCommonBusinessPresenter
	{
		public override bool InitializePresenter(string id)
		{
			var result = base.InitializePresenter(id);
			return result;
		}

		public override bool ReleasePresenter()
		{
			return base.ReleasePresenter();
		}
	}
}
