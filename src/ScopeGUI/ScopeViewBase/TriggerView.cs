/*
 * Edits the trigger on top of ParameterWidget: the mode list sends each user change straight to
 * the trigger controller, while the condition type and level boxes only feed the next AddItem.
 * LoadData refills both lists from the configuration under the loading flag, so filling and
 * preselecting the mode does not echo back to the controller. Offered and Chosen both come from
 * the controller; adds and removes act on the first trigger list and refresh through EditItem when
 * they succeed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.IView;
using TriggerData = ScopeGUI.ScopeData.TriggerData;

namespace ScopeGUI.ScopeViewBase
{
    /// <summary>
    /// The trigger of the scope: its mode, and its conditions (a device parameter, a condition type and a level).
    /// </summary>
    public class TriggerView : ParameterWidget, ITriggerView
    {
        private readonly ComboBox mode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
        private readonly ComboBox type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
        private readonly TextBox level = new TextBox { Width = 60, Text = "0" };
        private TriggerController presenter;
        private IScopeConfiguration scopeConfiguration;
        /// <summary>
        /// True while LoadData fills the lists, so the mode handler ignores those changes.
        /// </summary>
        private bool loading;

        public TriggerView() : base("Trigger")
        {
            // Taller strip to hold the mode, type and level boxes next to the buttons.
            buttons.Height = 60;
            buttons.Controls.Add(mode);
            buttons.Controls.Add(type);
            buttons.Controls.Add(level);
            // SelectedIndexChanged also fires when code changes the selection, hence the loading
            // check.
            mode.SelectedIndexChanged += delegate
            {
                if (!loading && presenter != null && mode.SelectedItem != null)
                {
                    presenter.SetTriggerMode((EnumDataObject)mode.SelectedItem);
                }
            };
        }

        public TriggerController Presenter
        {
            set { presenter = value; }
        }

        public void LoadData(TriggerData triggerData, IScopeConfiguration iScopeConfiguration)
        {
            scopeConfiguration = iScopeConfiguration;
            loading = true;
            // The mode is preselected from the controller's current mode; the type list has no
            // preselection, so it falls back to its first item.
            Fill(mode, iScopeConfiguration.FmkTriggerModeList, presenter != null ? presenter.GetTriggerMode() : null);
            Fill(type, iScopeConfiguration.FmkTriggerConditionTypeList, null);
            loading = false;
            EditItem();
        }

        private static void Fill(ComboBox box, IList<EnumDataObject> items, EnumDataObject selected)
        {
            box.Items.Clear();
            if (items == null)
            {
                return;
            }
            foreach (EnumDataObject item in items)
            {
                box.Items.Add(item);
                // Matched by Id rather than by reference.
                if (selected != null && item.Id == selected.Id)
                {
                    box.SelectedItem = item;
                }
            }
            // With no match the first item is selected; an empty list leaves nothing selected.
            if (box.SelectedIndex < 0 && box.Items.Count > 0)
            {
                box.SelectedIndex = 0;
            }
        }

        protected override ParameterTreeInfo Offered()
        {
            return presenter != null ? presenter.GetParameterList() : null;
        }

        protected override IEnumerable<ParamControlInfo> Chosen()
        {
            // Empty until LoadData has supplied a configuration.
            return presenter != null && scopeConfiguration != null ? presenter.GetSelectedParameters() : Enumerable.Empty<ParamControlInfo>();
        }

        /// <summary>Adds the selected parameter as a condition of the chosen type at the level typed.</summary>
        public override void AddItem()
        {
            TriggerParamControlInfo parameter = SelectedOffered as TriggerParamControlInfo;
            if (presenter == null || parameter == null)
            {
                return;
            }
            parameter.Type = type.SelectedItem as EnumDataObject;
            // The level text is passed on as typed, without parsing; the type is null when the
            // type list is empty.
            parameter.HighLevel = level.Text;
            parameter.Enabled = true;
            parameter.TriggerList = TriggersList.First;
            if (presenter.AddParameter(parameter))
            {
                EditItem();
            }
        }

        public override void DeleteItem()
        {
            ParamControlInfo parameter = SelectedChosen;
            if (presenter == null || parameter == null)
            {
                return;
            }
            // A chosen row of another kind is wrapped in a new trigger condition that carries only
            // its device name, path and code.
            TriggerParamControlInfo condition = parameter as TriggerParamControlInfo ?? new TriggerParamControlInfo { DeviceName = parameter.DeviceName, Path = parameter.Path, Code = parameter.Code };
            if (presenter.RemoveParameter(condition, TriggersList.First))
            {
                EditItem();
            }
        }
    }
}
