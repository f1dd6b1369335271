/*
 * Checks several groups on the Settings tab against the avatar's parameter model in slot 2. Each
 * test starts a DTM and builds a topology of D001 plus one avatar. Some tests set the avatar's
 * parameters before the device view opens. ShowGroup then places the screen in a window, opens the
 * Settings tab and picks the avatar, the subgroup and the group in that order. Results are read
 * back through Avatar, the slot 2 parameter port. Each test answers "No" before closing the
 * screen, then closes the window it got from FindForm.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels.Common;
using GarneVik.CustomControls;
using ParametersManager.Architecture;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// An avatar's groups on the Settings tab (016 SettingsGroupListPresenter with 015 SettingsGroupListView): its settings
    /// subgroups, each a list of its own groups, each group opened by its id with its presenter.
    /// </summary>
    public class SettingsGroupsTests
    {
        /// <summary>The Settings tab in a window, the avatar picked, its subgroup and then the subgroup's group picked.</summary>
        private static TabPage ShowGroup(ProductDtm dtm, HMIActiveX screen, string avatarName, string subgroup, string group)
        {
            // The window's fixed size sets how much room the docked screen has. The last test's
            // layout checks depend on it.
            Form window = new Form { ClientSize = new System.Drawing.Size(1100, 700) };
            screen.Dock = DockStyle.Fill;
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "SettingsTab");
            TabPage page = Tab(screen, "Settings");
            WaitFor(() => Find<AvatarInfoTile>(page).Any(tile => tile.AvatarName == avatarName));
            Find<AvatarInfoTile>(page).First(tile => tile.AvatarName == avatarName).SelectAvatar();
            // The subgroup is picked first because the group's list item is looked up only after
            // that pick. Each pick waits for its item's PanelID to appear.
            foreach (string id in new[] { subgroup, group })
            {
                WaitFor(() => Find<ListViewControl>(page).Any(item => item.PanelID == id));
                Find<ListViewControl>(page).First(item => item.PanelID == id).SelectControl();
            }
            return page;
        }

        /// <summary>
        /// The avatar added after D001 is read and written through Slot2's parameter model in every
        /// test here.
        /// </summary>
        private static IParametersManagerPort Avatar(ProductDtm dtm)
        {
            return Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.CD.ParameterModel").parameterManagerPort;
        }

        [Fact]
        public void TheMotorOverheatGroupsPtcBinarySensorSetsItsFilterAndSensorSettings()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "L003");
            HMIActiveX screen = OpenDeviceView(dtm);
            TabPage page = ShowGroup(dtm, screen, "L003", "Settings.ThermalProtection", "MotorOverHeat");
            Func<DtmParameterUserControl> sensor = () => Find<DtmParameterUserControl>(page).FirstOrDefault(control => control.LinkedParameterName == "D426");
            // Also waits for D220, so the group has built its other controls before the change
            // below.
            WaitFor(() => sensor() != null && sensor().Value == "None" && Find<DtmParameterUserControl>(page).Any(control => control.LinkedParameterName == "D220"));
            Assert.Equal("None", sensor().Value);

            Func<string, string> value = id => Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#LPROVERHEAT|PRM#" + id + "|ATB#Value").AsString();
            // The sensor type is changed in the model, not in the control. The wait on D587
            // turning "1" shows that the change has reached the dependent settings.
            Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#LPROVERHEAT|PRM#D426|ATB#Value").ChangeFromDisplayedString(this, "PTC Binary");
            WaitFor(() => value("D587") == "1");
            // Select keeps the id order, so D226 must read "1", D227 "10", D228 and D229 "0", and
            // D587 "1".
            Assert.Equal(new[] { "1", "10", "0", "0", "1" }, new[] { "D226", "D227", "D228", "D229", "D587" }.Select(value));
            DtmWrapperTests.AnswerTheMessage("No");
            Form window = screen.FindForm();
            Close(dtm, screen);
            window.Close();
        }

        [Fact]
        public void ThePumpsControlInputsOfferItsProcessVariablesByName()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "A001");
            // The pump's process variables as its My Avatars panel sets them: five inputs at most (names D1067-D1071), then two, named.
            Assert.False(Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1072|ATB#Value").ChangeFromDisplayedString(this, "9"));
            // "9" is refused and "5" accepted, which checks the five-input limit. The count is
            // then set to 2 with ChangeFromString.
            Assert.True(Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1072|ATB#Value").ChangeFromDisplayedString(this, "5"));
            Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1072|ATB#Value").ChangeFromString(this, "2");
            Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1067|ATB#Value").ChangeFromString(this, "Flow");
            Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1068|ATB#Value").ChangeFromString(this, "Level");
            // One digital input named "Float", next to the two named analog inputs "Flow" and
            // "Level".
            Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1083|ATB#Value").ChangeFromString(this, "1");
            Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1078|ATB#Value").ChangeFromString(this, "Float");
            HMIActiveX screen = OpenDeviceView(dtm);
            TabPage page = ShowGroup(dtm, screen, "A001", "Settings.GeneralSettings", "ProcessVariableControl");
            Func<DtmParameterUserControl> input0 = () => Find<DtmParameterUserControl>(page).FirstOrDefault(control => control.LinkedParameterName == "D1085");
            WaitFor(() => input0() != null && Find<ComboBox>(input0()).Any(combo => combo.Items.Contains("Level")));
            // Leaving out "None", the list keeps model order: first the two inputs, then the
            // switch.
            Assert.Equal(new object[] { "Flow", "Level", "Float" }, Find<ComboBox>(input0()).First().Items.Cast<object>().Where(item => !"None".Equals(item)));

            // The user picks a process variable by its name; the source written, once it is taken.
            Func<string> source = () => Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1085|ATB#Value").AsString();
            // The pick writes the combo's selection, hands on the edit and returns the source once
            // it equals the expected value.
            Func<string, string, string> pick = (name, expected) =>
            {
                Find<ComboBox>(input0()).First().SelectedItem = name;
                // OnValueEdited is not public, so it is called through reflection on the control.
                typeof(DtmParameterUserControl).GetMethod("OnValueEdited", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(input0(), null);
                WaitFor(() => source() == expected);
                return source();
            };
            // The second input: the source written is the input's.
            Assert.Equal("PVInput1", pick("Level", "PVInput1"));

            // Then the switch: the source written is the first switch's, PVSwitch0 (value 6).
            string taken = pick("Float", "PVSwitch0"); // asserted once the screen is closed
            // The answer is set before Close, where the closing message is expected.
            DtmWrapperTests.AnswerTheMessage("No");
            Form window = screen.FindForm();
            Close(dtm, screen);
            window.Close();
            // Asserting after Close means a failed check cannot leave the screen and its window
            // open.
            Assert.Equal("PVSwitch0", taken);
        }

        [Fact]
        public void APredictiveAlarmsMessageTypedIsKeptWithoutItsForbiddenCharacters()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "A001");
            // One analog input named "Flow" gives the trigger list its "Flow - Region - Low"
            // entry.
            Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1072|ATB#Value").ChangeFromString(this, "1");
            Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1067|ATB#Value").ChangeFromString(this, "Flow");
            HMIActiveX screen = OpenDeviceView(dtm);
            TabPage page = ShowGroup(dtm, screen, "A001", "Settings.PredictiveAlarms", "PredictiveAlarm1");
            Func<string, DtmParameterUserControl> control = id => Find<DtmParameterUserControl>(page).FirstOrDefault(c => c.LinkedParameterName == id);
            WaitFor(() => control("D1135") != null && Find<ComboBox>(control("D1132")).Any(combo => combo.Items.Contains("Flow - Region - Low")));
            System.Reflection.MethodInfo edited = typeof(DtmParameterUserControl).GetMethod("OnValueEdited", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            // The user picks the first trigger by its process variable, condition and level, then types the message in its text box.
            Find<ComboBox>(control("D1132")).First().SelectedItem = "Flow - Region - Low";
            edited.Invoke(control("D1132"), null);
            // This confirms the message is edited in a multi-line text box, which is why the next
            // line types into its TextBox.
            Assert.Equal(DtmCommonShared.Common.ValueControlType.MultiLineTextBox, control("D1135").ValueControlType);
            Find<TextBox>(control("D1135")).First().Text = "Check pump: dry run";
            edited.Invoke(control("D1135"), null);
            Func<string, string> value = id => Avatar(dtm).GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#" + id + "|ATB#Value").AsString();
            WaitFor(() => value("D1135") != "");
            // The trigger is stored as its model text, not as the label that was picked. The
            // message loses its forbidden character: "Check pump: dry run" becomes "Check pump dry
            // run" without the colon.
            Assert.Equal(new[] { "PV Input 0 Low region of operation", "Check pump dry run" }, new[] { value("D1132"), value("D1135") });
            DtmWrapperTests.AnswerTheMessage("No");
            Form window = screen.FindForm();
            Close(dtm, screen);
            window.Close();
        }

        [Fact]
        public void ThePumpsTenthPredictiveAlarmStandsWithinItsListAndItsTriggerAndMessageWithinWhatScrolls()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "A001");
            HMIActiveX screen = OpenDeviceView(dtm);
            TabPage page = ShowGroup(dtm, screen, "A001", "Settings.PredictiveAlarms", "PredictiveAlarm10");
            // D1189 is among the last controls of the group, so its presence means the layout
            // below is ready to check.
            WaitFor(() => Find<DtmParameterUserControl>(page).Any(c => c.LinkedParameterName == "D1189"));

            // The list grows by its entries' heights (SettingsGroupListView.GetListViewHeight): the last entry stands within it.
            for (Control item = Find<ListViewControl>(page).First(c => c.PanelID == "PredictiveAlarm10"); item != page; item = item.Parent)
            {
                // Each step up from the list item to the page must end within its parent's height.
                Assert.True(item.Bottom <= item.Parent.ClientSize.Height, item.Parent.Name + " cuts off its " + item.GetType().Name);
            }
            // Each panel too narrow for what it holds (the group beside two lists) scrolls to it.
            foreach (string id in new[] { "D1186", "D1189" })
            {
                for (Control item = Find<DtmParameterUserControl>(page).First(c => c.LinkedParameterName == id); item != page; item = item.Parent)
                {
                    // A control that is wider than its parent passes only if the parent scrolls.
                    // The cast runs only in that case and throws if the parent is not a
                    // ScrollableControl.
                    Assert.True(item.Right <= item.Parent.ClientSize.Width || ((ScrollableControl)item.Parent).AutoScroll, item.Parent.Name + " cuts off its " + item.Name);
                }
            }
            DtmWrapperTests.AnswerTheMessage("No");
            Form window = screen.FindForm();
            Close(dtm, screen);
            window.Close();
        }
    }
}
