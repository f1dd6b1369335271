/*
 * Adds three page descriptions to a tab panel, one of them hidden, then adds the Settings page
 * again. It checks the page titles that result and the panel reference hosted on the first page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommonFmkHmiLib.TabPanel;
using CommonFmkMessages;
using Xunit;

namespace DriveDtm.Tests.CommonFmkHmiLib
{
    /// <summary>
    /// The tab panel shows one tab page a visible page its owners add, titled with the page's title attribute.
    /// </summary>
    public class TabPanelTests
    {
        private static AddTabPageAttribute Page(string id, bool visible)
        {
            // Each page gets the title attribute of its id and the panel id formed from the id
            // plus "Panel".
            return new AddTabPageAttribute { OwnerID = "DeviceView", TabPageID = id, PanelID = id + "Panel", TitleAttribute = id, TabOrder = -1, Visible = visible };
        }

        private static TabControl TabControlOf(Control control)
        {
            // Searches depth-first and returns the first TabControl found, or null if the control
            // tree has none.
            return control as TabControl ?? control.Controls.Cast<Control>().Select(TabControlOf).FirstOrDefault(c => c != null);
        }

        [Fact]
        public void VisiblePagesAreShownOnceInTheOrderTheyCame()
        {
            var panel = new TabPanel();
            panel.AddTabPage(new List<AddTabPageAttribute> { Page("Settings", true), Page("Hidden", false), Page("Monitoring", true) });
            var tabs = TabControlOf(panel);
            // The handles are created and laid out before the second add, so the repeat reaches a
            // live tab control.
            panel.CreateControl();
            tabs.PerformLayout();

            // Adding Settings again leaves one Settings page, as the assertion below shows.
            panel.AddTabPage(new List<AddTabPageAttribute> { Page("Settings", true) });

            Assert.Equal(new[] { "Settings", "Monitoring" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
            // The first page hosts a referenced panel container whose identifier is the page's
            // PanelID.
            Assert.Equal("SettingsPanel", ((GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer)tabs.TabPages[0].Controls[0]).PSReferencedPanelId.identifierPanel);
        }
    }
}
