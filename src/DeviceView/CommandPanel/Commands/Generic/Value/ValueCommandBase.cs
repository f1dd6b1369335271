using System;

using ArchitectureLayer.Architecture;


using ParametersManager.Valorizations.Attributes;


using static Tools.Xml.CustomNodeReader;

using DeviceView.CommandPanel.Commands.Generic.InterfaceComponent;


namespace DeviceView.CommandPanel.Commands.Generic.Value {


	#region types


	#endregion types


	#region constants




	#endregion constants


	#region public


	/// <summary>
	/// base class for a value command for callers.
	/// </summary>
	public abstract class ValueCommandBase<CommandValueType> : CommandBase {


		#region types

		#region commands


		#region inputs

		/// <summary>
		/// command ids for command calls.
		/// </summary>
		public enum LaunchCommandArgumentIds {
			Sender,
			Command,
			Value
		}

		#endregion inputs

		#endregion commands


		#region events

		#region delegates

		/// <summary>
		/// the event delegate for value changes.
		/// </summary>
		/// <param name="value">new value</param>
		public delegate void ValueChangedEventHandler(object sender, CommandValueType value);
		#endregion delegates


		#endregion events

		#endregion types


		#region constructor

		/// <summary>
		/// constructor by default.
		/// </summary>
		protected ValueCommandBase(string commandId, IKernel kernel) : base(commandId, kernel) {

			// initialization of the root xml node name of the configuration
			this.ConfigurationRootNodeName = _RootXmlNodeName;

			// the command custom data xml configuration will be read
			// independently (cf. 'ValueCommandInterfaceComponent' accessor)
			this.RootXmlReader.UnregisterChildReader(this.CustomDataXmlReaderProvider);
		}

		#endregion constructor


		#region accessors

		#region graphical interface


		/// <summary>
		/// the value command graphical interface used by the command.
		/// </summary>
		protected virtual IValueCommandGraphicalInterface<CommandValueType> GraphicalInterface {
			get	{
				IValueCommandGraphicalInterface<CommandValueType> result = null;
				ICommandBaseGraphicalInterface baseGraphicalInterface = base.GraphicalInterface;
				if (baseGraphicalInterface != null) {
					result = (baseGraphicalInterface) as IValueCommandGraphicalInterface<CommandValueType>;
				}
				return result;
			}
		}

		#endregion graphical interface


		#region value


		/// <summary>
		/// automatic mode for the update of the displayed value from the start value.
		/// if this mode is active, then each time the command value is set, the command computes
		/// its associated displayed value and sets it.
		/// </summary>
		private bool autoUpdateDisplayedValueFromValue = true;
		protected bool AutoUpdateDisplayedValueFromValue {
			get {
				return this.autoUpdateDisplayedValueFromValue;
			}
			set {
				this.autoUpdateDisplayedValueFromValue = value;
				if (this.ValueCommandInterfaceComponent != null) {
					this.SetDisplayedValue(this, GetStringValueFromValue(this.GetValue()));
				}
			}
		}


		/// <summary>
		/// automatic mode for the update of the value from the displayed value.
		/// if this mode is active, then each time the command displayed value is set, the command computes
		/// its associated value and sets it.
		/// </summary>
		private bool autoUpdateValueFromDisplayedValue = true;
		protected bool AutoUpdateValueFromDisplayedValue {
			get {
				return this.autoUpdateValueFromDisplayedValue;
			}
			set {
				this.autoUpdateValueFromDisplayedValue = value;
				if (this.ValueCommandInterfaceComponent != null) {
					this.SetValue(this, GetValueFromStringValue(this.GetDisplayedValue()));
				}
			}
		}


		/// <summary>
		/// Flag that indicates if the value command enabled state should be disabled in case of
		/// no value attribute.
		/// </summary>
		private bool DisableOnNoValueAttribute {
			get {
				return this.disableOnNoValueAttribute;
			}
			set {
				this.disableOnNoValueAttribute = value;
				this.UpdateInternalEnabled();
			}
		}
		private bool disableOnNoValueAttribute = true;


		/// <summary>
		/// Flag that indicates if the value command enabled state has been disabled because of no value attribute.
		/// </summary>
		protected bool DisabledFromNoValueAttribute {
			get {
				return this.disabledFromNoValueAttribute;
			}
		}
		private bool disabledFromNoValueAttribute = true;


		#region enabled state


		/// <summary>
		/// Flag that indicates if the value command element is enabled, from the main enabled state point of view.
		/// </summary>
		protected bool MainEnabled {
			get {
				return this.mainEnabled;
			}
			set {
				this.mainEnabled = value;
				if (this.InternalEnabled) {
					base.Enabled = this.mainEnabled;
				}
			}
		}
		private bool mainEnabled = true;


		/// <summary>
		/// Flag that indicates if the value command commands element is enabled, from the internal enabled state point of view.
		/// </summary>
		protected bool InternalEnabled {
			get {
				return this.internalEnabled;
			}
			set {
				this.internalEnabled = value;
				if (this.InternalEnabled) {
					if (this.MainEnabled) {
						base.Enabled = true;
					}
				}
				else {
					base.Enabled = false;
				}
			}
		}
		private bool internalEnabled = true;


		/// <summary>
		/// Begins the internal enabled state update.
		/// </summary>
		protected virtual void UpdateInternalEnabled() {
			if (this.DisabledFromNoValueAttribute) {
				// disabled from no value attribute
				this.InternalEnabled = false;
				return;
			}

			// enabled
			this.InternalEnabled = true;
		}


		/// <summary>
		/// Begins the internal enabled state update after the value attribute update.
		/// </summary>
		protected virtual void UpdateInternalEnabledFromValueAttribute() {
			this.disabledFromNoValueAttribute = false;

			// disable the command if the value command must be disabled on no value attribute and no value attribute has been provided
			if (this.DisableOnNoValueAttribute) {
				if (this.ValueCommandInterfaceComponent != null) {
					// command custom data has been set
					if (this.ValueCommandInterfaceComponent.ValueAttribute == null) {
						// disabled from no value attribute
						this.disabledFromNoValueAttribute = true;
					}
				}
				else {
					this.disabledFromNoValueAttribute = true;
				}
			}

			// update
			this.UpdateInternalEnabled();
		}


		#endregion enabled state


		/// <summary>
		/// automatically set with the previous value the command value (internal set).
		/// </summary>
		private void RestorePreviousValue() {
			this.restoringPreviousCommandValue = true;
			this.SetValue(this, this.previousValue);
			this.restoringPreviousCommandValue = false;
		}


		#endregion value


		#region value command interface component


		/// <summary>
		/// Value command interface component.
		/// </summary>
		protected CommandValueInterfaceComponentBase<CommandValueType> ValueCommandInterfaceComponent {
			get {
				return this.valueCommandInterfaceComponent;
			}
			set {
				if (this.valueCommandInterfaceComponent == null && value != null) {
					this.valueCommandInterfaceComponent = value;
					this.valueCommandInterfaceComponent.EnabledAttributeUpdateAllowed = this.Enabled && this.Visible;
					this.valueCommandInterfaceComponent.ConfigurationRootNodeName = _CommandCustomDataXmlNodeName;
					this.RegisterInterfaceComponent(this.ValueCommandInterfaceComponent);
					this.InternalSenderTool.RegisterInternalSender(this.ValueCommandInterfaceComponent);
					this.RootXmlReader.RegisterChildReader(this.ValueCommandInterfaceComponent.RootXmlReaderProvider);
					this.ValueCommandInterfaceComponent.ValueChanged += new CommandValueInterfaceComponentBase<CommandValueType>.ValueEventHandler(this.UpdateValueInterface);
					this.ValueCommandInterfaceComponent.MinimumValueChanged += new CommandValueInterfaceComponentBase<CommandValueType>.ValueEventHandler(this.UpdateMinimumValueInterface);
					this.ValueCommandInterfaceComponent.MaximumValueChanged += new CommandValueInterfaceComponentBase<CommandValueType>.ValueEventHandler(this.UpdateMaximumValueInterface);
					this.ValueCommandInterfaceComponent.ValueAttributeChanged += new CommandValueInterfaceComponentBase<CommandValueType>.AttributeEventHandler(this.ValueAttributeChangedHandler);
					this.ValueCommandInterfaceComponent.ValueLabelChanged += new CommandValueInterfaceComponentBase<CommandValueType>.ValueLabelEventHandler(this.UpdateValueLabelInterface);
					this.ValueCommandInterfaceComponent.MinimumValueLabelChanged += new CommandValueInterfaceComponentBase<CommandValueType>.ValueLabelEventHandler(this.UpdateMinimumValueLabelInterface);
					this.ValueCommandInterfaceComponent.MaximumValueLabelChanged += new CommandValueInterfaceComponentBase<CommandValueType>.ValueLabelEventHandler(this.UpdateMaximumValueLabelInterface);
					this.ValueCommandInterfaceComponent.EnabledChanged += new CommandInterfaceComponentBase.EnabledEventHandler(this.ValueComponentValueEnabledChangeDelegate);
					this.ValueCommandInterfaceComponent.VisibleChanged += new CommandInterfaceComponentBase.VisibleEventHandler(this.UpdateValueVisibleInterface);
					this.ValueCommandInterfaceComponent.DisplayedValueChanged += new CommandValueInterfaceComponentBase<CommandValueType>.DisplayedValueEventHandler(this.SetDisplayedValue);
					this.ValueCommandInterfaceComponent.DisplayedMinimumValueChanged += new CommandValueInterfaceComponentBase<CommandValueType>.DisplayedValueEventHandler(this.UpdateDisplayedMinimumValueInterface);
					this.ValueCommandInterfaceComponent.DisplayedMaximumValueChanged += new CommandValueInterfaceComponentBase<CommandValueType>.DisplayedValueEventHandler(this.UpdateDisplayedMaximumValueInterface);
					this.ValueCommandInterfaceComponent.TitleForeColorChanged += new CommandInterfaceComponentBase.ColorEventHandler(this.UpdateValueForeColorInterface);
					this.ValueCommandInterfaceComponent.TitleBackColorChanged += new CommandInterfaceComponentBase.ColorEventHandler(this.UpdateValueBackColorInterface);

					this.UpdateInterface();
				}
			}
		}
		private CommandValueInterfaceComponentBase<CommandValueType> valueCommandInterfaceComponent;


		#endregion value command interface component


		/// <summary>
		/// value.
		/// </summary>
		private CommandValueType value;
		public event ValueChangedEventHandler ValueChanged;
		/// <summary>
		/// set the value.
		/// </summary>
		/// <param name="sender">sender of the call</param>
		/// <param name="newValue">new value</param>
		public virtual void SetValue(object sender, CommandValueType newValue) {

			// bound the value
			newValue = this.BoundValue(newValue);

			// check if the new value differs from the current one and can be set
			bool valueChanged =
				!this.valueIsInitialized ||
				(
					!this.ValueCommandInterfaceComponent.ValuesAreEquals(this.GetValue(), newValue) &&
					(
						this.ValueEnabled ||
						sender == this ||
						sender == this.ValueCommandInterfaceComponent
					)
				);

			if (valueChanged) {
				// if no command request, save the previous value
				if (this.CommandRequestState == _CommandRequestStateNothing) {
					this.previousValue = this.value;
				}

				// set the value
				this.value = newValue;

				this.valueIsInitialized = true;
			}

			// update the command value interface component
			if (sender != this.ValueCommandInterfaceComponent) {
				this.ValueCommandInterfaceComponent.SetValue(this, this.GetValue());
			}

			// update the interface (not prevent by same value only to clamp the value)
			if (sender != this.GraphicalInterface && this.GraphicalInterface != null) {
				this.UpdateValueInterface(this, this.GetValue());
			}

			// warn client
			if (valueChanged) {
				if (this.ValueChanged != null) {
					this.ValueChanged(this.InternalSenderTool.GetSenderForOutside(sender), this.GetValue());
				}

				// update displayed value from value ?
				if (this.AutoUpdateDisplayedValueFromValue) {
					this.SetDisplayedValue(sender, GetStringValueFromValue(this.GetValue()));
				}

				if (sender != this && !this.restoringPreviousCommandValue) {
					// treat command request
					if (this.UseCommandRequest) {
						this.CommandRequestState = _CommandRequestStatePending;
					}
				}
			}
		}


		/// <summary>
		/// get the value.
		/// </summary>
		/// <returns>value</returns>
		public CommandValueType GetValue() {
			return this.value;
		}


		/// <summary>
		/// bound the value.
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>value bounded</returns>
		protected virtual CommandValueType BoundValue(CommandValueType value) {
			CommandValueType result = value;

			// get min value
			CommandValueType minValue = this.ValueCommandInterfaceComponent.GetMinimumValue();

			// lower ?
			if (this.ValueCommandInterfaceComponent.ValueIsLower(value, minValue)) {
				result = minValue;
			}
			else {
				// get max value
				CommandValueType maxValue = this.ValueCommandInterfaceComponent.GetMaximumValue();

				// greater ?
				if (this.ValueCommandInterfaceComponent.ValueIsGreater(value, maxValue)) {
					result = maxValue;
				}
			}
			
			return result;
		}


		/// <summary>
		/// value minimum step.
		/// </summary>
		public CommandValueType ValueMinimumStep {
			get {
				return this.valueMinimumStep;
			}
			set {
				this.valueMinimumStep = value;
				if (this.GraphicalInterface != null) {
					this.GraphicalInterface.ValueMinimumStep = this.ValueMinimumStep;
				}
			}
		}
		private CommandValueType valueMinimumStep;


		/// <summary>
		/// value maximum step.
		/// </summary>
		public CommandValueType ValueMaximumStep {
			get {
				return this.valueMaximumStep;
			}
			set {
				this.valueMaximumStep = value;
				if (this.GraphicalInterface != null) {
					this.GraphicalInterface.ValueMaximumStep = this.ValueMaximumStep;
				}
			}
		}
		private CommandValueType valueMaximumStep;


		/// <summary>
		/// displayed value.
		/// </summary>
		private string displayedValue;
		/// <summary>
		/// set the displayed value.
		/// </summary>
		/// <param name="newValue">new string value to display</param>
		public virtual void SetDisplayedValue(object sender, string newValue) {

			if (StringValueIsValid(newValue)) {
				// test the value modification
				bool result = true;
				if (newValue != null) {
					if (this.GetDisplayedValue() != null) {
						result = !newValue.Equals(this.GetDisplayedValue());
					}
				}
				else {
					result = !string.IsNullOrEmpty(this.GetDisplayedValue());
				}

				if (result) {
					// test if displayed value can be set
					if (this.ValueEnabled || sender == this.ValueCommandInterfaceComponent) {
						this.displayedValue = newValue;
					}
				}

				// update the command value interface component
				if (sender != this.ValueCommandInterfaceComponent) {
					this.ValueCommandInterfaceComponent.SetDisplayedValue(this, this.GetDisplayedValue());
				}

				// update the interface
				if (sender != this.GraphicalInterface && this.GraphicalInterface != null) {
					this.UpdateDisplayedValueInterface(this, this.GetDisplayedValue());
				}

				if (result) {
					// update the value ?
					if (this.AutoUpdateValueFromDisplayedValue) {
						this.SetValue(sender, GetValueFromStringValue(this.GetDisplayedValue()));
					}
				}
			}
			else {
				// update the interface
				if (this.GraphicalInterface != null) {
					this.UpdateDisplayedValueInterface(this, this.GetDisplayedValue());
				}
			}
		}


		/// <summary>
		/// get the displayed value.
		/// </summary>
		/// <returns>displayed value</returns>
		public string GetDisplayedValue() {
			return this.displayedValue;
		}


		/// <summary>
		/// checkthe new character of the displayed value.
		/// </summary>
		/// <param name="sender">event launcher</param>
		/// <param name="newChar">new character</param>
		/// <returns>true if key must keep</returns>
		protected virtual bool DisplayedValueCheckNewCharHandler(object sender, char newChar) {
			return true;
		}


		/// <summary>
		/// handle the displayed value changes.
		/// </summary>
		/// <param name="sender">value calculator</param>
		/// <param name="newValue">new string value to display</param>
		protected virtual void DisplayedValueChangedHandler(object sender, string newValue) {
		}


		/// <summary>
		/// update the interface for a value change.
		/// </summary>
		/// <param name="value">value changed</param>
		protected virtual void UpdateValueInterface(object sender, CommandValueType value) {
			if (this.GraphicalInterface != null && sender != this.GraphicalInterface) {
				this.GraphicalInterface.SetValue(sender, value);
			}
		}


		/// <summary>
		/// update the interface for a minimum value change.
		/// </summary>
		/// <param name="value">minimum value changed</param>
		protected virtual void UpdateMinimumValueInterface(object sender, CommandValueType value) {
			if (this.GraphicalInterface != null && sender != this.GraphicalInterface) {
				this.GraphicalInterface.MinimumValue = value;
			}
		}


		/// <summary>
		/// update the interface for a maximum value change.
		/// </summary>
		/// <param name="value">maximum value changed</param>
		protected virtual void UpdateMaximumValueInterface(object sender, CommandValueType value) {
			if (this.GraphicalInterface != null && sender != this.GraphicalInterface) {
				this.GraphicalInterface.MaximumValue = value;
			}
		}


		/// <summary>
		/// update the interface for a value label change.
		/// </summary>
		/// <param name="title">label value changed</param>
		protected virtual void UpdateValueLabelInterface(object sender, string title) {
			if (this.ValueCommandInterfaceComponent.ValueLabelInterfaceUpdateAllowed &&
				this.GraphicalInterface != null &&
				sender != this.GraphicalInterface) {
				if (title == null) {
					title = string.Empty;
				}
				this.GraphicalInterface.ValueLabel = title;
			}
		}


		/// <summary>
		/// update the interface for a minimum value label change.
		/// </summary>
		/// <param name="title">label value changed</param>
		protected virtual void UpdateMinimumValueLabelInterface(object sender, string title) {
			if (this.ValueCommandInterfaceComponent.ValueLabelInterfaceUpdateAllowed &&
				this.GraphicalInterface != null &&
				sender != this.GraphicalInterface) {
				if (title == null) {
					title = string.Empty;
				}
				this.GraphicalInterface.MinimumValueLabel = title;
			}
		}


		/// <summary>
		/// update the interface for a maximum value label change.
		/// </summary>
		/// <param name="title">label value changed</param>
		protected virtual void UpdateMaximumValueLabelInterface(object sender, string title) {
			if (this.ValueCommandInterfaceComponent.ValueLabelInterfaceUpdateAllowed &&
				this.GraphicalInterface != null &&
				sender != this.GraphicalInterface) {
				if (title == null) {
					title = string.Empty;
				}
				this.GraphicalInterface.MaximumValueLabel = title;
			}
		}


		/// <summary>
		/// propertie that indicates if the slider value is valid
		/// </summary>
		public bool ValueEnabled {

			#region accessors implementation

			get {
				return this.ValueCommandInterfaceComponent.GetEnabled();
			}
			protected set {
				this.ValueCommandInterfaceComponent.SetEnabled(this, value);
			}

			#endregion accessors implementation
		}


		/// <summary>
		/// handle the value enabled state changes.
		/// </summary>
		/// <param name="enabled">value enabled state</param>
		protected virtual void ValueComponentValueEnabledChangeDelegate(object sender, bool enabled) {
			if (enabled) {
				// update the current value
				CommandValueType currentValue = this.ValueCommandInterfaceComponent.GetValue();
				CommandValueType currentBoundedValue = this.BoundValue(currentValue);
				if (!this.ValueCommandInterfaceComponent.ValuesAreEquals(currentValue, currentBoundedValue)) {
					this.SetValue(this.InternalSenderTool.GetSenderForOutside(this), currentBoundedValue);
				}
			}

			// update the interface value enabled state
			this.UpdateValueEnabledInterface(sender, enabled);
		}


		/// <summary>
		/// update the interface for the value enabled state change.
		/// </summary>
		/// <param name="enabled">value enabled state</param>
		protected virtual void UpdateValueEnabledInterface(object sender, bool enabled) {
			if (this.GraphicalInterface != null && sender != this.GraphicalInterface) {
				this.GraphicalInterface.DisplayedValueEnabled = enabled;
			}
		}


		/// <summary>
		/// propertie that indicates if the slider value is visible
		/// </summary>
		public bool ValueVisible {

			#region accessors implementation

			get {
				return this.ValueCommandInterfaceComponent.GetVisible();
			}
			protected set {
				this.ValueCommandInterfaceComponent.SetVisible(this, value);
			}

			#endregion accessors implementation
		}


		/// <summary>
		/// update the interface for the value visible state change.
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="visible">value visible state</param>
		protected virtual void UpdateValueVisibleInterface(object sender, bool visible) {
			if (this.GraphicalInterface != null && sender != this.GraphicalInterface) {
				this.GraphicalInterface.DisplayedValueVisible = visible;
			}
		}


		#region displayed value


		/// <summary>
		/// update the interface for the displayed value change.
		/// </summary>
		/// <param name="value">displayed value</param>
		protected virtual void UpdateDisplayedValueInterface(object sender, string value) {
			if (this.GraphicalInterface != null && sender != this.GraphicalInterface) {
				this.GraphicalInterface.SetDisplayedValue(sender, value);
			}
		}


		/// <summary>
		/// update the interface for the displayed minimum value change.
		/// </summary>
		/// <param name="value">displayed minimum value</param>
		protected virtual void UpdateDisplayedMinimumValueInterface(object sender, string value) {
			if (this.GraphicalInterface != null && sender != this.GraphicalInterface) {
				this.GraphicalInterface.DisplayedMinimumValue = value;
			}
		}


		/// <summary>
		/// update the interface for the displayed maximum value change.
		/// </summary>
		/// <param name="value">displayed maximum value</param>
		protected virtual void UpdateDisplayedMaximumValueInterface(object sender, string value) {
			if (this.GraphicalInterface != null && sender != this.GraphicalInterface) {
				this.GraphicalInterface.DisplayedMaximumValue = value;
			}
		}


		#endregion displayed value


		#region value back color

		/// <summary>
		/// value back part change handler.
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="color">title back part color</param>
		protected virtual void UpdateValueBackColorInterface(object sender, System.Drawing.Color color) {
			if (this.ValueCommandInterfaceComponent.ValueInterfaceUpdateAllowed && 
				!color.Equals(System.Drawing.Color.Empty) && 
				this.GraphicalInterface != null && 
				sender != this.GraphicalInterface) {
				this.GraphicalInterface.DisplayedValueBackColor = color;
			}
		}
		#endregion value back color


		#region value fore color

		/// <summary>
		/// value fore part change handler.
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="color">title fore part color</param>
		protected virtual void UpdateValueForeColorInterface(object sender, System.Drawing.Color color) {
			if (this.ValueCommandInterfaceComponent.ValueInterfaceUpdateAllowed &&
				!color.Equals(System.Drawing.Color.Empty) && 
				this.GraphicalInterface != null && 
				sender != this.GraphicalInterface
				) {
				this.GraphicalInterface.DisplayedValueForeColor = color;
			}
		}
		#endregion value fore color


		/// <summary>
		/// Instanciates the command interface.
		/// </summary>
		protected override void UpdateInterface() {
			base.UpdateInterface();
			if (this.ValueCommandInterfaceComponent != null) {
				// value
				this.SetValue(this.ValueCommandInterfaceComponent, this.ValueCommandInterfaceComponent.GetValue());
				this.UpdateValueInterface(this, this.GetValue());
				this.UpdateMinimumValueInterface(this, this.ValueCommandInterfaceComponent.GetMinimumValue());
				this.UpdateMaximumValueInterface(this, this.ValueCommandInterfaceComponent.GetMaximumValue());
				// labels
				this.UpdateValueLabelInterface(this, this.ValueCommandInterfaceComponent.GetTitleValue());
				this.UpdateMinimumValueLabelInterface(this, this.ValueCommandInterfaceComponent.GetMinimumValueLabel());
				this.UpdateMaximumValueLabelInterface(this, this.ValueCommandInterfaceComponent.GetMaximumValueLabel());
				// enabled state
				this.UpdateValueEnabledInterface(this, this.ValueCommandInterfaceComponent.GetEnabled());
				// visible state
				this.UpdateValueVisibleInterface(this, this.ValueCommandInterfaceComponent.GetVisible());
				// displayed value
				this.UpdateDisplayedValueInterface(this, this.GetDisplayedValue());
				this.UpdateDisplayedMinimumValueInterface(this, this.ValueCommandInterfaceComponent.GetDisplayedMinimumValue());
				this.UpdateDisplayedMaximumValueInterface(this, this.ValueCommandInterfaceComponent.GetDisplayedMaximumValue());
				// back color
				this.UpdateValueBackColorInterface(this, this.ValueCommandInterfaceComponent.GetTitleBackColor());
				// fore color
				this.UpdateValueForeColorInterface(this, this.ValueCommandInterfaceComponent.GetTitleForeColor());
			}
		}


		/// <summary>
		/// handle the value attribute changes.
		/// </summary>
		/// <param name="attribute">new value attribute</param>
		private void ValueAttributeChangedHandler(object sender, IAttribute attribute) {
			this.UpdateInternalEnabledFromValueAttribute();
		}


		/// <summary>
		/// handle the value changes from the graphical interface.
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="value">new value</param>
		private void ValueChangedHandler(object sender, CommandValueType value) {
			if (sender != this) {
				this.SetValue(sender, value);
			}
		}


		/// <summary>
		/// handle the displayed value validated.
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="textValue">new value</param>
		protected virtual void DisplayedValueValidatedHandler(object sender, string textValue) {
			if (sender != this) {
				this.SetDisplayedValue(sender, textValue);
			}
		}


		#region internal
		/// <summary>
		/// Path of the configuration xsd file (no schemaLocation given).
		/// </summary>
		protected override string ConfigurationXsdFilePath {
			get {
				string dataPath = null;
				if (this.Tool != null) {
					dataPath = Tool.GetFullAbsoluteDataPath(null, _ValueCommandConfigurationXsdPath);
				}
				return dataPath;
			}
		}


		/// <summary>
		/// enable value element
		/// </summary>
		public override bool Enabled {
			set {
				// initialized by XML Configuration or LoadCommand
				this.MainEnabled = value;

				// Command Interface is instanciated during Initialization
				if (this.ValueCommandInterfaceComponent != null) {
					this.ValueCommandInterfaceComponent.SetEnabled(this, this.Enabled);
				}
			}
		}


		/// <summary>
		/// set visible value element
		/// </summary>
		public override bool Visible {
			set {
				base.Visible = value;

				// CommandCustomData interface has been instanciated (during Activate or SetParent)
				if (this.ValueCommandInterfaceComponent != null) {
					this.ValueCommandInterfaceComponent.SetVisible(this, this.Visible);
				}
			}
		}


		/// <summary>
		/// initialisation of the command.
		/// </summary>
		public override void Initialize() {

			// get command value custom data interface
			this.ValueCommandInterfaceComponent = this.GetValueCommandInterfaceComponent();

			base.Initialize();

			if (this.GraphicalInterface != null) {
				// value
				this.GraphicalInterface.ValueChanged += new ValueCommandValueChangedDelegate<CommandValueType>(ValueChangedHandler);

				// optionnal events
				this.GraphicalInterface.DisplayedValueValidated += new ValueCommandDisplayedValueValidatedDelegate(DisplayedValueValidatedHandler);
				this.GraphicalInterface.DisplayedValueCheckChar = new ValueCommandDisplayedValueCheckCharDelegate(this.DisplayedValueCheckNewCharHandler);
				this.GraphicalInterface.DisplayedValueChanged += new ValueCommandDisplayedValueChangedDelegate(this.DisplayedValueChangedHandler);

				// minimum and maximum step
				this.GraphicalInterface.ValueMinimumStep = this.ValueMinimumStep;
				this.GraphicalInterface.ValueMaximumStep = this.ValueMaximumStep;
			}
		}


		/// <summary>
		/// terminates command execution.
		/// </summary>
		public override void Release() {

			if (this.GraphicalInterface != null) {
				// value
				this.GraphicalInterface.ValueChanged -= new ValueCommandValueChangedDelegate<CommandValueType>(ValueChangedHandler);

				// optionnal events
				this.GraphicalInterface.DisplayedValueValidated -= new ValueCommandDisplayedValueValidatedDelegate(DisplayedValueValidatedHandler);
				this.GraphicalInterface.DisplayedValueCheckChar = null;
				this.GraphicalInterface.DisplayedValueChanged -= new ValueCommandDisplayedValueChangedDelegate(this.DisplayedValueChangedHandler);
			}

			if (this.ValueCommandInterfaceComponent != null) {
				this.ValueCommandInterfaceComponent.ValueChanged -= new CommandValueInterfaceComponentBase<CommandValueType>.ValueEventHandler(this.UpdateValueInterface);
				this.ValueCommandInterfaceComponent.MinimumValueChanged -= new CommandValueInterfaceComponentBase<CommandValueType>.ValueEventHandler(this.UpdateMinimumValueInterface);
				this.ValueCommandInterfaceComponent.MaximumValueChanged -= new CommandValueInterfaceComponentBase<CommandValueType>.ValueEventHandler(this.UpdateMaximumValueInterface);
				this.ValueCommandInterfaceComponent.ValueAttributeChanged -= new CommandValueInterfaceComponentBase<CommandValueType>.AttributeEventHandler(ValueAttributeChangedHandler);
				this.ValueCommandInterfaceComponent.ValueLabelChanged -= new CommandValueInterfaceComponentBase<CommandValueType>.ValueLabelEventHandler(this.UpdateValueLabelInterface);
				this.ValueCommandInterfaceComponent.MinimumValueLabelChanged -= new CommandValueInterfaceComponentBase<CommandValueType>.ValueLabelEventHandler(this.UpdateMinimumValueLabelInterface);
				this.ValueCommandInterfaceComponent.MaximumValueLabelChanged -= new CommandValueInterfaceComponentBase<CommandValueType>.ValueLabelEventHandler(this.UpdateMaximumValueLabelInterface);
				this.ValueCommandInterfaceComponent.EnabledChanged -= new CommandInterfaceComponentBase.EnabledEventHandler(this.ValueComponentValueEnabledChangeDelegate);
				this.ValueCommandInterfaceComponent.VisibleChanged -= new CommandInterfaceComponentBase.VisibleEventHandler(this.UpdateValueVisibleInterface);
				this.ValueCommandInterfaceComponent.DisplayedValueChanged -= new CommandValueInterfaceComponentBase<CommandValueType>.DisplayedValueEventHandler(this.SetDisplayedValue);
				this.ValueCommandInterfaceComponent.DisplayedMinimumValueChanged -= new CommandValueInterfaceComponentBase<CommandValueType>.DisplayedValueEventHandler(this.UpdateDisplayedMinimumValueInterface);
				this.ValueCommandInterfaceComponent.DisplayedMaximumValueChanged -= new CommandValueInterfaceComponentBase<CommandValueType>.DisplayedValueEventHandler(this.UpdateDisplayedMaximumValueInterface);
				this.ValueCommandInterfaceComponent.TitleForeColorChanged -= new CommandInterfaceComponentBase.ColorEventHandler(this.UpdateValueForeColorInterface);
				this.ValueCommandInterfaceComponent.TitleBackColorChanged -= new CommandInterfaceComponentBase.ColorEventHandler(this.UpdateValueBackColorInterface);
			}

			base.Release();
		}


		#region commands

		/// <summary>
		/// launch the command.
		/// </summary>
		/// <param name="arguments">list of arguments</param>
		public override void LaunchCommand(params object[] arguments) {

			// get sender
			object sender = null;
			try {
				sender = arguments[(int) LaunchCommandArgumentIds.Sender];
			}
			catch (System.InvalidCastException) {
				throw;
			}

			// get command
			string command = null;
			try {
				command = (string) arguments[(int) LaunchCommandArgumentIds.Command];
			}
			catch (System.InvalidCastException) {
				throw;
			}

			//
			// SetValue
			//
			if (String.Compare(_LaunchCommandSetValueCommand, command, true) == 0) {
				//value
				string textValue = null;
				try {
					textValue = (string) arguments[(int) LaunchCommandArgumentIds.Value];
				}
				catch (System.InvalidCastException) {
					throw;
				}
				CommandValueType valueToSet = this.GetValueFromStringValue(textValue);

				this.SetValue(sender, valueToSet);
			}
		}

		#endregion commands


		/// <summary>
		/// handler called when the command request state changes.
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="requestState">new state</param>
		protected override void OnCommandRequestStateChanged(object sender, int requestState) {
			if (this.UseCommandRequest) {
				switch (requestState) {
					case _CommandRequestStateNothing:
					case _CommandRequestStatePending:
						break;
					case _CommandRequestStateAccepted:
						// save current value			
						this.previousValue = this.GetValue();

						// request handled
						this.CommandRequestState = _CommandRequestStateNothing;
						break;
					case _CommandRequestStateDenied:
						// restore previous value
						this.RestorePreviousValue();
						// request handled
						this.CommandRequestState = _CommandRequestStateNothing;
						break;
				}
			}
		}


		#endregion internal

		#endregion accessors


		#region protected

		#region constants

		/// <summary>
		/// value command configuration xsd path.
		/// </summary>
		protected const string _ValueCommandConfigurationXsdPath = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\CommandPanel\Commands\Generic\Value\ValueCommandConfigurationSchema.xsd";

		#endregion constants


		#region abstract


		/// <summary>
		/// get the new command value interface component during the initialization.
		/// </summary>
		/// <returns>new command value interface component</returns>
		protected abstract CommandValueInterfaceComponentBase<CommandValueType> GetValueCommandInterfaceComponent();


		/// <summary>
		/// check if the textValue can be handled for the conversion.
		/// </summary>
		/// <param name="textValue">text value</param>
		/// <returns>true if can be converted</returns>
		protected abstract bool StringValueIsValid(string textValue);


		/// <summary>
		/// get the value for the associated string value.
		/// </summary>
		/// <param name="textValue">text value to convert</param>
		/// <returns>value</returns>
		protected abstract CommandValueType GetValueFromStringValue(string textValue);
		/// <summary>
		/// get the string value for the associated value.
		/// </summary>
		/// <param name="value">associated value to convert</param>
		/// <returns>string value</returns>
		protected abstract string GetStringValueFromValue(CommandValueType value);

		#endregion abstract

		#endregion protected


		#region private

		#region constants

		/// <summary>
		/// root xml node name of the value command custom data xml configuration file.
		/// </summary>
		private const string _RootXmlNodeName = "ValueCommandConfiguration";
		/// <summary>
		/// command custom data xml node name of the value command custom data xml configuration file.
		/// </summary>
		private const string _CommandCustomDataXmlNodeName = "CommandCustomData";


		#region value

		/// <summary>
		/// indicates that the function "SetValue" must be launched.
		/// </summary>
		private const string _LaunchCommandSetValueCommand = "SetValue";

		#endregion value


		#region command request states

		/// <summary>
		/// command request state: no request.
		/// </summary>
		private const int _CommandRequestStateNothing = 0;
		/// <summary>
		/// command request state: request pending.
		/// </summary>
		private const int _CommandRequestStatePending = 1;
		/// <summary>
		/// command request state: request accepted.
		/// </summary>
		private const int _CommandRequestStateAccepted = 2;
		/// <summary>
		/// command request state: request denied.
		/// </summary>
		private const int _CommandRequestStateDenied = -1;

		#endregion command request states

		#endregion constants


		#region attributes

		#region value

		/// <summary>
		/// indicates if the value has been initialized (if yes, no need to check if the value
		/// can be set/updated, e.g Max valid)
		/// </summary>
		private bool valueIsInitialized = false;
		/// <summary>
		/// The previous command value.
		/// </summary>
		private CommandValueType previousValue;
		/// <summary>
		/// indicates if the previous command value is being restored.
		/// </summary>
		private bool restoringPreviousCommandValue = false;

		#endregion value

		#endregion attributes

		#endregion private
	}

	#endregion public
}
