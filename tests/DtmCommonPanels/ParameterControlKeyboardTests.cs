using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared.Common;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.DtmCommonPanels
{
    /// <summary>
    /// A parameter control's combo box (015 DtmParameterUserControl) takes a choice the user made with the keys, which Mono's
    /// ComboBox does not commit (SelectionChangeCommitted is raised for a pick with the mouse only).
    /// </summary>
    public class ParameterControlKeyboardTests
    {
        [Fact]
        public void AChoiceMadeWithTheKeysIsTakenOnceWhenTheBoxIsLeftAndAValueThePanelSetsIsNot()
        {
            var control = new DtmParameterUserControl { ValueControlType = ValueControlType.ComboBox, EnumItems = new Collection<string> { "No", "Yes" }, Value = "No" };
            var next = new TextBox();
            Form window = new Form();
            window.Controls.AddRange(new Control[] { control, next });
            window.Show();
            var edited = new List<string>();
            // The panel writes the value taken and shows it, as its business presenter answers
            control.ValueEdited += (sender, e) => { edited.Add(control.Value); control.Value = control.Value; };
            ComboBox comboBox = Find<ComboBox>(control).First();
            window.ActiveControl = comboBox;

            // The panel shows another value and back, then the user presses Down (the next item) and Tab, and comes back and leaves.
            control.Value = "Yes";
            control.Value = "No";
            comboBox.SelectedIndex = 1;
            window.ActiveControl = next;
            window.ActiveControl = comboBox;
            window.ActiveControl = next;
            Application.DoEvents();

            Assert.Equal(new[] { "Yes" }, edited);
            window.Close();
        }
    }
}
