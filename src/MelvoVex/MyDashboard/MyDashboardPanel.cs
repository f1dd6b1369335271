using System.Windows.Forms;
using DtmCommonPanels.Common;

namespace MelvoVex.MyDashboard
{
    /// <summary>
    /// The dashboard tab (business presenter 003 MyDashboardPresenter, which sends only what its base sends: the DTM's
    /// online state, MessageIds.Event.IsOnline; it links no parameter): shows that state.
    /// </summary>
    public class MyDashboardPanel : DtmCommonPanel
    {
        private readonly Label onlineState;

        public MyDashboardPanel()
        {
            onlineState = new Label { Name = "onlineState", AutoSize = true };
            Controls.Add(onlineState);
        }

        public override void SynchronizedStateChanged(bool online)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SynchronizedStateChanged(online)));
                return;
            }
            base.SynchronizedStateChanged(online);
            onlineState.Text = online ? "Online" : "Offline";
        }
    }
}
