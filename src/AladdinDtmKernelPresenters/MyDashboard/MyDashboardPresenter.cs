/*
 * Dashboard presenter that adds no behaviour: initialization and release go straight to
 * DtmCommonBusinessPresenter.
 */
using DtmCommonPresenter.Common;

namespace AladdinDtmKernelPresenters.MyDashboard
{
	public class MyDashboardPresenter : DtmCommonBusinessPresenter
	{
		public override bool InitializePresenter(string id)
		{
			return base.InitializePresenter(id);
		}

		public override bool ReleasePresenter()
		{
			return base.ReleasePresenter();
		}
	}
}
