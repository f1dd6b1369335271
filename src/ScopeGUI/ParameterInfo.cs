/*
 * Wraps a device parameter for the scope screens, reading its edit, display, label, caption and
 * unit attributes by the names held in a DeviceScopeAttributeMapping. The unit is read once when
 * the object is built, then kept current by one of two change handlers, chosen by whether the
 * parameter is an ICustomParameter; both can re-publish it through UnitChanged with the device
 * name and path. Other attribute values are looked up again on every access rather than cached.
 * The subclasses add per-widget state for channels, triggers, settings and captured values on top
 * of the same lookups.
 */
using System;
using System.Drawing;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;

namespace ScopeGUI
{
    /// <summary>
    /// class ParameterInfo class
    /// </summary>
    public class ParameterInfo : IParameterInfo
    {
        /// <summary>
        /// The IParameter
        /// </summary>
        private readonly IParameter parameter;

        /// <summary>
        /// Scope Mapping
        /// </summary>
        private readonly DeviceScopeAttributeMapping scopeMapping;

        /// <summary>
        /// Unit param
        /// </summary>
        private string _Unit;


        /// <summary>
        /// Set by callers through DeviceName and passed in UnitChanged events; it stays null until
        /// it is assigned.
        /// </summary>
        private string deviceName;
        /// <summary>
        /// Cache for the tooltip text, filled either through the Tooltip setter or by GetTooltip.
        /// </summary>
        private string tooltip;
        
        /// <summary>
        /// initializes a new instance of the <see cref="ParameterInfo"/> class.
        /// </summary>
        public ParameterInfo(string id, IParameter parameter,DeviceScopeAttributeMapping scopeMapping)
        {
            this.Id = id;
            this.parameter = parameter;
            this.scopeMapping = scopeMapping;

            // For a custom parameter the unit is read only when the attribute exists; otherwise
            // _Unit stays null, whereas the other branch sets it to an empty string. Removing the
            // handler before adding it keeps this instance attached at most once to the
            // parameter's AttributeChanged event.
            if (parameter is ICustomParameter)
            {
                ICustomParameter customeParameter = parameter as ICustomParameter;
                if (customeParameter.HasAttribute(scopeMapping.UnitLabel))
                {
                   this._Unit = customeParameter.GetAttributeValue(scopeMapping.UnitLabel);
                    customeParameter.AttributeChanged -= OnCustomParameter_AttributeChanged;
                    customeParameter.AttributeChanged += OnCustomParameter_AttributeChanged;
                }
            }
            else
            {
                // For other parameters a missing unit attribute gives an empty unit and no
                // subscription, so Unit will never change afterwards.
                IExtendedAttribute extAttribute = parameter.GetAttribute(scopeMapping.UnitLabel);
                if (extAttribute != null)
                {
                    this._Unit = extAttribute.AsString();
                    extAttribute.ValueChanged += attribute_ValueChanged;
                }
                else
                {
                    this._Unit = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the EditValue attribute
        /// </summary>
        public IAttribute EditValueAttribute
        {
            // Looked up on every access under the name from the mapping, so a change of mapping or
            // attribute is seen at once.
            get { return this.parameter.GetAttribute(scopeMapping.EditParamAttribName); }
        }

        /// <summary>
        /// Gets the editing attribute
        /// </summary>
        public IAttribute EditingAttribute
        {
            get {
                // Uses the literal attribute name "editing" instead of a name from the mapping.
                return this.parameter.GetAttribute("editing");
            }
        }

        /// <summary>
        /// Gets the DisplayValue attribute
        /// </summary>
        public IAttribute DisplayValueAttribute
        {
            get { return this.parameter.GetAttribute(scopeMapping.DisplayParamAttribName); }
        }

        /// <summary>
        /// Gets the parameter
        /// </summary>
        public IParameter Parameter { get { return this.parameter; } }

        /// <summary>
        /// Gets the scope mapping
        /// </summary>
        public DeviceScopeAttributeMapping ScopeMapping { get { return this.scopeMapping; } }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets the DisplayValue.
        /// </summary>
        /// <returns></returns>
        public string DisplayValue
        {
            get
            {
                // Returns null when the attribute is missing, while LongLabel and ParameterCaption
                // return an empty string in that case.
                IExtendedAttribute extAttribute = this.parameter.GetAttribute(this.scopeMapping.DisplayParamAttribName);
                if (extAttribute == null)
                {
                    return null;
                }
                return extAttribute.AsString();
            }
        }

        /// <summary>
        /// Gets the long label.
        /// </summary>
        /// <returns></returns>
        public string LongLabel
        {
            get
            {
                IExtendedAttribute extAttribute = this.parameter.GetAttribute(this.scopeMapping.LongLabel);
                if (extAttribute == null)
                {
                    return string.Empty;
                }

                return extAttribute.AsString();
            }
        }

        /// <summary>
        /// Gets the parameter caption.
        /// </summary>
        /// <value>The parameter caption.</value>
        public string ParameterCaption(int itemIndex)
        {
            // itemIndex selects an attribute name from the mapping's ParameterCaption entries; the
            // attribute's text, or an empty string if the parameter lacks it, is returned.
            IExtendedAttribute extAttribute = this.parameter.GetAttribute(this.scopeMapping.ParameterCaption[itemIndex]);
            if (extAttribute == null)
            {
                return string.Empty;
            }

            return extAttribute.AsString();
        }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return deviceName;
            }
            set
            {
                deviceName = value;
            }
        }

        /// <summary>
        /// full path containing the instances id of the element 
        /// </summary>
        public string Path
        {            
            get {
                return parameter.Path;
            }          
        }

        /// <summary>
        /// Unit change event
        /// </summary>
        public event EventHandler<UnitChangedEventArgs> UnitChanged;

        /// <summary>
        /// Raise when on custom parameter attribute changed handler
        /// </summary>
        /// <param name="sender">Object that trigger the event</param>
        /// <param name="e">Parameter attribute change event arg</param>
        private void OnCustomParameter_AttributeChanged(object sender, AttributeChangedEventArgs e)
        {
            // Every attribute change on the parameter arrives here; only a change of the unit
            // attribute is acted on.
            if (e.AttributeName == scopeMapping.UnitLabel)
            {
            	ICustomParameter customParameter = sender as ICustomParameter;            	
                if (customParameter != null && customParameter.HasAttribute(scopeMapping.UnitLabel))
                {
                    this._Unit = customParameter.GetAttributeValue(scopeMapping.UnitLabel);
                }
                // If the attribute is no longer present, the previous unit is kept. The event is
                // raised only when the resulting unit is non-empty, so a unit cleared to an empty
                // string is not forwarded to listeners.
                if (this.UnitChanged != null && !string.IsNullOrEmpty(this._Unit))
                {
                    this.UnitChanged(this, new UnitChangedEventArgs (deviceName, Path,this._Unit));
                }
            }
        }

        /// <summary>
        /// Attribute changed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="attribute"></param>
        private void attribute_ValueChanged(object sender, IAttribute attribute)
        {
            // The cached unit is refreshed only while UnitChanged has a subscriber; with no
            // listener, Unit keeps the value read in the constructor.
            if (UnitChanged != null)
            {
                this._Unit = attribute.AsString();
            	UnitChanged(this, new UnitChangedEventArgs(deviceName, Path, attribute.AsString()));
            }
        }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <value>The unit</value>
        public string Unit
        {
            get { return this._Unit; }
        }

        /// <summary>
        /// Gets or sets the tooltip.
        /// </summary>
        public string Tooltip
        {
            set {
                tooltip = value;
            }
            get
            {
                return tooltip;
            }
        }
        

        /// <summary>
        /// Gets the tooltip.
        /// </summary>
        /// <returns>string</returns>
        public string GetTooltip()
        {
            // Recomputes the text from this instance each time and overwrites any value set
            // earlier through Tooltip.
            tooltip = Utility.GetToolTip(this);
            return tooltip;
        }
    }

    /// <summary>
    /// Parameter shown as a channel of a trace, carrying its display color, name and an enabled
    /// flag that starts as true.
    /// </summary>
    public class ChannelParameterInfo : ScopeGUI.ParameterInfo
    {
        public ChannelParameterInfo(string id, IParameter parameter, DeviceScopeAttributeMapping scopeMapping)
            : base(id, parameter, scopeMapping)
        {
            this.Id = id;
            ChannelEnabled = true;
        }

        public Color ChannelColor { get; set; }
        public bool ChannelEnabled { get; set; }
        public string ChannelName { get; set; }
    }

    public class TriggerParameterInfo : ScopeGUI.ParameterInfo
    {
        public TriggerParameterInfo(string id, IParameter parameter, DeviceScopeAttributeMapping scopeMapping)
            : base(id, parameter, scopeMapping)
        {
        }
        /// <summary>
        /// A trigger starts enabled; its delay, filter and levels start at their type defaults
        /// until the caller sets them.
        /// </summary>
        private bool enabled = true;
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        public double Delay { get; set; }
        public double Filter { get; set; }
        public EnumDataObject Type { get; set; }
        public string LowLevel { get; set; }
        public string HighLevel { get; set; }
        public EnumDataObject ConditionLinkWithNext { get; set; }
    }

    public class SettingParameterInfo : ScopeGUI.ParameterInfo
    {
        public SettingParameterInfo(string id, IParameter parameter, DeviceScopeAttributeMapping scopeMapping)
            : base(id, parameter, scopeMapping)
        {
        }
        /// <summary>
        /// Value entered for a setting parameter, kept as object because its type depends on the
        /// parameter.
        /// </summary>
        public object UserValue { get; set; }
    }

    public class CaptureDataParameterInfo : ScopeGUI.ParameterInfo
    {
        public CaptureDataParameterInfo(string id, IParameter parameter, DeviceScopeAttributeMapping scopeMapping)
            : base(id, parameter, scopeMapping)
        {
        }
        /// <summary>
        /// Captured value of the parameter, kept as text.
        /// </summary>
        public string CaptureValue { get; set; }
    }
}
