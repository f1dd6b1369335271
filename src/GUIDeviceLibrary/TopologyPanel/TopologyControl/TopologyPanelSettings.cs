/*
 * Builds the Windows Forms controls for a tree of topology settings. Each ParameterItem owns a
 * label and one edit control whose concrete type follows its EditControlType. Each SettingsGroup
 * owns a group box with a two-column table that lays out its items and then its nested groups.
 * Display must run after the items and sub-groups are filled in, and it hooks combo box changes to
 * the TopologySettingsModified delegate. SetTopolgyMode and UpdatesSettingsGroupSelection walk the
 * same tree recursively to preselect combo entries or to enable and disable edit controls, while
 * the converters give the property grid expandable entries and short summary text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using GUILibrary.Controls.WindowsForms;
using GUILibrary.Controls.Syncfusion;

namespace GUIDeviceLibrary.TopologyPanel.TopologyControl
{
    /// <summary>
    /// Gives a ParameterItem a one-line summary in the property grid and lets the grid expand it
    /// into its own properties.
    /// </summary>
    internal class ParameterItemPropertyConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            Object returnObj = null;
            // The cast runs before the destination type is checked, so value must be a
            // ParameterItem for every destination type, not only string.
            ParameterItem param = (ParameterItem)(value);

            if (destType == typeof(System.String))
            {
                // A null culture falls back to the current culture so that TextInfo.ListSeparator
                // can be read.
                if (culture == null)
                    culture = CultureInfo.CurrentCulture;

                // string.Join writes the trailing null entry as empty text, so the summary ends
                // with a separator; with a "," list separator, a description "Speed" and type
                // ComboBox, this gives "Speed, ComboBox, ".
                returnObj = string.Join(culture.TextInfo.ListSeparator + " ",
                    new string[] {
                                      param.DescriptionName,
                                      param.EditControlType.ToString(),
                                      null
                                  });
            }
            else
                returnObj = base.ConvertTo(context, culture, value, destType);

            return returnObj;
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // This property is read-only.
            return false;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns the value's own public properties, filtered by the grid's attributes, which is
        /// what lets the entry expand.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String is reported as a source type in addition to whatever the base converter
            // already accepts.
            bool returnValue = (sourceType == typeof(string));
            if (returnValue == false)
            {
                returnValue = base.CanConvertFrom(context, sourceType);
            }

            return returnValue;
        }

    }

    /// <summary>
    /// Shows a fixed caption for SettingsGroup values; any other value or destination type is
    /// handled by the base converter.
    /// </summary>
    internal class SettingsGroupCollectionConverter : ExpandableObjectConverter
    {

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(System.String) && value is SettingsGroup)
            {
                return "Settings group properties";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // This property is read-only.
            return false;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }

    /// <summary>
    /// Same pattern as the converter above, but the fixed caption applies only to
    /// DeviceSettingsCollection values.
    /// </summary>
    internal class DeviceSettingsCollectionConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(System.String) && value is DeviceSettingsCollection)
            {
                return "Device Settings properties";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // This property is read-only.
            return false;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }

    [TypeConverter(typeof(ParameterItemPropertyConverter))]
    public class ParameterItem
    {
        private EditControlType editControlType;
        private Control editControl;
        private PSLabel labelControl;
        private string paramterDescription = "";

        /// <summary>
        /// At this point editControlType still holds its default enum value, so the first edit
        /// control is of whichever type that value selects.
        /// </summary>
        public ParameterItem()
        {
            CreateLabelControl();
            CreateEditControl(editControlType);
        }

        private void CreateLabelControl()
        {
            labelControl = new PSLabel();
            labelControl.AutoSize = true;
            labelControl.Dock = DockStyle.Left;
        }

        /// <summary>
        /// Each call replaces the held edit control with a new instance. A control that was already
        /// added to a table by Display stays there, so the control type should be set before
        /// Display runs.
        /// </summary>
        private void CreateEditControl(EditControlType controlType)
        {
            editControlType = controlType;

            switch (editControlType)
            {
                case EditControlType.CheckBox:
                    {
                        editControl = new CheckBox();
                    }
                    break;
                case EditControlType.TextBox:
                    {
                        editControl = new PSTextBox();
                    }
                    break;
                case EditControlType.ComboBox:
                    {
                        PSComboBoxAdv comboBoxControl = new PSComboBoxAdv();
                        // DropDownList limits the user to existing entries with no free text, and
                        // a null DataSource means the entries come from the Items collection.
                        comboBoxControl.DropDownStyle = ComboBoxStyle.DropDownList;
                        comboBoxControl.DataSource = null;
						comboBoxControl.BackColor = Color.FromArgb(234, 242, 251);
                        editControl = comboBoxControl;
                    }
                    break;
                case EditControlType.Label:
                    {
                        editControl = new PSLabel();
                    }
                    break;
            }

            // If controlType matches none of the four cases, editControl keeps its previous value;
            // on the first call it is still null, so these lines would throw.
            editControl.AutoSize = true;
            editControl.Dock = DockStyle.Fill;
        }

        [Description("Specify the Type of the Control Box")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]        
        [Localizable(false)]
        public EditControlType EditControlType
        {
            get
            {
                return editControlType;
            }
            // Setting the type rebuilds the edit control, so the typed accessors below start
            // returning the new control.
            set
            {
                editControlType = value;
                CreateEditControl(editControlType);
            }
        }

        [Description("Specify the Text on the Edit Control")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string DescriptionName
        {
            get
            {
                return paramterDescription;
            }
            set
            {
                // The text is stored and mirrored onto the label, which the constructor has
                // already created.
                paramterDescription = value;
                if (labelControl != null)
                {
                    labelControl.Text = paramterDescription;
                }
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PSLabel LabelControl
        {
            get
            {
                return labelControl;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control EditControl
        {
            get
            {
                return editControl;
            }
        }

        /// <summary>
        /// These typed accessors return null unless the current edit control has that type; for
        /// example, EditTextBoxControl is null while the type is ComboBox.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CheckBox EditCheckBoxControl
        {
            get
            {
                return editControl as CheckBox;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PSTextBox EditTextBoxControl
        {
            get
            {
                return editControl as PSTextBox;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PSComboBoxAdv EditComboBoxControl
        {
            get
            {
                return editControl as PSComboBoxAdv;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PSLabel EditLabelControl
        {
            get
            {
                return editControl as PSLabel;
            }
        }

        /// <summary>
        /// Delegates straight to Initialize with the same mode.
        /// </summary>
        public void SetTopolgyMode(TopologyEditionMode currentTopologyMode)
        {
            Initialize(currentTopologyMode);
        }//SetTopolgyMode ends here

        public void Initialize(TopologyEditionMode currentTopologyMode)
        {
            //Get the remote edit control state
            switch (editControlType)
            {
                case EditControlType.ComboBox:
                    {
                        PSComboBoxAdv comboBox = editControl as PSComboBoxAdv;

                        // Only Create mode changes the selection; other modes, and control types
                        // other than ComboBox, leave the control untouched.
                        switch (currentTopologyMode)
                        {
                            case TopologyEditionMode.Create:
                                // Index 1 is chosen because IsValueSelected treats index 0 as no
                                // choice. With three items, index 1 is selected; with zero or one
                                // item, the selection is cleared to -1.
                                if (comboBox.Items.Count > 1)
                                    comboBox.SelectedIndex = 1;
                                else
                                    comboBox.SelectedIndex = -1;
                                break;
                        }

                    }
                    break;
            }//Switch ends here

        }//Initialize ends here

        public bool IsValueSelected()
        {
            bool returnState = false;
            switch (editControlType)
            {
                case EditControlType.ComboBox:
                    {
                        //If any combo box is in Not Used state , then disable all states.
                        PSComboBoxAdv comboBox = editControl as PSComboBoxAdv;
                        // This is true only for a combo whose selection is neither empty (-1) nor
                        // the first entry (0). Every other control type returns false, because
                        // returnState starts out false.
                        if (comboBox.SelectedIndex != -1 && comboBox.SelectedIndex != 0)
                            returnState = true;
                    }
                    break;
            }//Switch ends here
            return returnState;
        }//IsValueSelected ends here

        public void UpdateSelectionState(bool state)
        {
            // Only the edit control is enabled or disabled; the label keeps its state.
            editControl.Enabled = state;
        }//UpdateSelectionState ends here
    }//ParameterItem ends here

    [TypeConverter(typeof(SettingsGroupPropertyConverter))]
    public class SettingsGroup
    {
        private GroupBoxSettings groupBoxSettings;

        protected List<ParameterItem> parameterItemsList;
        protected List<SettingsGroup> subSettingsGroupsCollection;

        private PSGroupBox groupBoxControl;
        private PSTableLayout tableLayout;

        private ComponentResourceManager resources = new ComponentResourceManager(typeof(ParameterItem));

        /// <summary>
        /// TopologySettingsModified is a public delegate field rather than an event, so assigning
        /// to it replaces any handler that was set before.
        /// </summary>
        public delegate void TopologySettingsModifiedEvent();
        public TopologySettingsModifiedEvent TopologySettingsModified;

        public event EventHandler ParameterItemAdded;
        public event EventHandler ParameterItemRemoved;

        /// <summary>
        /// The table sits inside the group box and docks to fill it. Rows are added later by
        /// Display, and the columns are split 30/70 between labels and edit controls.
        /// </summary>
        public SettingsGroup()
        {
            groupBoxControl = new PSGroupBox();
            groupBoxControl.Name = "groupBoxControl";

            groupBoxSettings = new GroupBoxSettings();

            parameterItemsList = new List<ParameterItem>();
            subSettingsGroupsCollection = new List<SettingsGroup>();

            tableLayout = new PSTableLayout();
            tableLayout.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
            tableLayout.Dock = DockStyle.Fill;
            tableLayout.AutoSize = true;

            groupBoxControl.Controls.Add(tableLayout);

            //Set Column Style. This does not happen unless you manually set.
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30));
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70));
            // groupBoxSettings was just created, so the box shows the default "SettingsGroupName"
            // until GroupBoxOptions is replaced.
            groupBoxControl.Text = GroupBoxOptions.GroupLabel;
            groupBoxControl.Dock = DockStyle.Fill;
            groupBoxControl.AutoSize = true;
        }

        /// <summary>
        /// Adds one 35-pixel row per parameter item, then one row per sub-group spanning both
        /// columns. Each call appends rows, controls and event subscriptions again, so it is meant
        /// to run once per group; running it twice would raise TopologySettingsModified twice for
        /// each change.
        /// </summary>
        public void Display()
        {
            int row = 0;
            int rowHeight = 35;

            // Label Control Properties
            const int labelControlOffsetFromTopControl = 20;
            Color labelControlbackcolor = GroupBoxOptions.LabelBackColor;

            foreach (ParameterItem item in ParameterItemsList)
            {
                tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));

                item.LabelControl.Dock = DockStyle.None;
                // Undocking the label lets Location take effect. The y value is (35 - height) / 2
                // - 20 in integer arithmetic; a label 13 pixels high gives 22 / 2 - 20 = -9.
                item.LabelControl.Location = new Point(0, (rowHeight - item.LabelControl.Height) / 2 - labelControlOffsetFromTopControl);
                item.LabelControl.BackColor = labelControlbackcolor;

                item.EditControl.Dock = DockStyle.Top;
                // Only combo boxes are subscribed, so changes in text boxes or check boxes never
                // raise TopologySettingsModified.
                RegisterTopologySettingsModifiedEvent(item.EditControl);

                tableLayout.Controls.Add(item.LabelControl, 0, row);
                // The post-increment places the edit control in the current row and then moves on,
                // keeping the label and the edit control on the same row.
                tableLayout.Controls.Add(item.EditControl, 1, row++);

                tableLayout.SetColumnSpan(item.LabelControl, 1);
                tableLayout.SetColumnSpan(item.EditControl, 1);
            }//foreach ends here

            foreach (SettingsGroup subSettingsGroup in SubSettingsGroupsCollection)
            {
                // The sub-group is laid out first so that its group box height reflects its
                // content before it is used for the row size.
                subSettingsGroup.Display();

                PSGroupBox subGroupBoxControll = subSettingsGroup.GroupBoxControl;

                tableLayout.Controls.Add(subGroupBoxControll, 0, row);
                // The row gets 10 pixels of spacing beyond the sub-group's box; a box 120 pixels
                // high gives a 130-pixel row.
                tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, subSettingsGroup.GroupBoxControl.Height + 10));
                tableLayout.SetColumnSpan(subGroupBoxControll, 2);
                row++;
            }//end of foreach

            tableLayout.AutoSize = true;
        }//end of Display

        private void RegisterTopologySettingsModifiedEvent(Control editControl)
        {
            if (editControl is PSComboBoxAdv)
            {
                (editControl as PSComboBoxAdv).SelectedIndexChanged += new EventHandler(OnTopologySettingsModified);
            }
        }//end of RegisterTopologySettingsModifiedEvent

        private void OnTopologySettingsModified(System.Object sender, EventArgs e)
        {
            // The delegate is null until a caller assigns a handler, so combo changes are ignored
            // in that case.
            if (TopologySettingsModified != null)
            {
                TopologySettingsModified();
            }
        }//end of OnTopologySettingsModified

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<ParameterItem> ParameterItemsList
        {
            get
            {
                return parameterItemsList;
            }
            // Replacing the list after Display does not rebuild the table; the table keeps the
            // controls it was given.
            set
            {
                parameterItemsList = value;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public GroupBoxSettings GroupBoxOptions
        {
            get
            {
                return groupBoxSettings;
            }
            set
            {
                // Only replacing the whole settings object updates the caption; changing
                // GroupLabel on the existing object just stores the text.
                groupBoxSettings = value;
                groupBoxControl.Text = groupBoxSettings.GroupLabel;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public List<SettingsGroup> SubSettingsGroupsCollection
        {
            get
            {
                return subSettingsGroupsCollection;
            }
            set
            {
                subSettingsGroupsCollection = value;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the parameter list, so an index outside 0 to Count - 1
        /// throws as List does.
        /// </summary>
        public virtual ParameterItem this[int index]
        {
            get
            {
                return parameterItemsList[index];
            }
            set
            {
                parameterItemsList[index] = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PSGroupBox GroupBoxControl
        {
            get
            {
                return groupBoxControl;
            }
        }

        /// <summary>
        /// Applies the mode to this group's items first, then recursively to every sub-group.
        /// </summary>
        public void SetTopolgyMode(TopologyEditionMode currentTopologyMode)
        {
            foreach (ParameterItem paramItem in parameterItemsList)
            {
                paramItem.SetTopolgyMode(currentTopologyMode);
            }
            foreach (SettingsGroup settings in subSettingsGroupsCollection)
            {
                settings.SetTopolgyMode(currentTopologyMode);
            }
        }//SetTopolgyMode ends here

        /// <summary>
        /// Returns the state that was actually applied and pushes it down to the sub-groups. When
        /// false is passed, every item is disabled. When true is passed, items are checked in
        /// order, and the loop stops at the first item without a selection, leaving that item and
        /// all later items in their previous state. For example, with combos at indexes 2 and 0,
        /// the first is enabled, the loop stops at the second, and the result is false. With an
        /// empty list the input state passes through unchanged.
        /// </summary>
        public bool UpdatesSettingsGroupSelection(SettingsGroup settingsGroup, bool stateSelection)
        {
            bool isValuesNotEmpty = true;

            foreach (ParameterItem prmItem in parameterItemsList)
            {
                if (stateSelection)
                {
                    isValuesNotEmpty = prmItem.IsValueSelected();

                    if (!isValuesNotEmpty)
                        break;
                }

                prmItem.UpdateSelectionState(stateSelection);
            }//foreach end here

            // Sub-groups are enabled only when every checked item had a selection; otherwise the
            // whole subtree is disabled.
            if (isValuesNotEmpty && stateSelection)
            {
                stateSelection = true;
            }
            else
            {
                stateSelection = false;
            }

            foreach (SettingsGroup subsettingsGroup in subSettingsGroupsCollection)
            {
                // Each child checks its own items against the state passed in, and its return
                // value is not used here.
                subsettingsGroup.UpdatesSettingsGroupSelection(subsettingsGroup, stateSelection);
            }//foreach end here

            return stateSelection;
        }//UpdatesSettingsGroupSelection ends here

        /// <summary>
        /// A plain holder for the group's caption and label back color. Display applies
        /// LabelBackColor, which defaults to SkyBlue, to each item label.
        /// </summary>
        public class GroupBoxSettings
        {
            private string groupLabel = "SettingsGroupName";

            private int groupBoxWidthColumns;
            private Color labelBackColor = Color.SkyBlue;

            private PSTableLayout tableLayout;

            public string GroupLabel
            {
                get
                {
                    return groupLabel;
                }
                set
                {
                    groupLabel = value;
                }
            }

            public int GroupBoxWidthColumns
            {
                get
                {
                    return groupBoxWidthColumns;
                }
                set
                {
                    groupBoxWidthColumns = value;
                }
            }

            public Color LabelBackColor
            {
                get
                {
                    return labelBackColor;
                }
                set
                {
                    labelBackColor = value;
                }
            }

            public PSTableLayout TableLayout
            {
                get
                {
                    return tableLayout;
                }
                set
                {
                    tableLayout = value;
                }
            }
        }//GroupBoxSetting ends here
    }//SettingsGroup ends here

    /// <summary>
    /// Summarises a SettingsGroup as its caption followed by a list separator, for example "Ports,
    /// "; the trailing null entry is written as empty text, and value must be a SettingsGroup for
    /// every destination type.
    /// </summary>
    internal class SettingsGroupPropertyConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            Object returnObj = null;
            SettingsGroup param = (SettingsGroup)(value);

            if (destType == typeof(System.String))
            {
                if (culture == null)
                    culture = CultureInfo.CurrentCulture;

                returnObj = string.Join(culture.TextInfo.ListSeparator + " ",
                    new string[] { param.GroupBoxOptions.GroupLabel, null });
            }
            else
                returnObj = base.ConvertTo(context, culture, value, destType);

            return returnObj;
        }
    }
}
