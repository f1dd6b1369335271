using ArchitectureLayer.Services;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using System;

namespace DtmParameterTemplate
{
    /// <summary>
    /// Type having parameter func for specific purpose regarding to
    /// parameter data model.
    /// </summary>
    public class WordToByteParameter : CustomParameter
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="parameterDescriptor">descriptor for parameter.</param>
        /// <param name="servicesManager">service manager for parameter.</param>
        public WordToByteParameter(IParameterDescriptor parameterDescriptor, IServicesManager servicesManager)
            : base(parameterDescriptor, servicesManager)
        {
        }

        private bool initAttributes = false;
        private IAttribute byte0Attribute = null;
        private IAttribute byte1Attribute = null;

        /// <summary>
        /// Indicates that the provided Attribute Id can be set and provides a default value for this Attribute.
        /// </summary>
        /// <param name="attributeId">The id of the attribute.</param>
        /// <param name="attributeValue">The value of the Attribute.</param>
        /// <returns>True if the attribute was set.</returns>
        public override bool SetAttributeValue(string attributeId, string attributeValue)
        {
            if (!initAttributes) InitAttributes();
            return this.SetAttributeValue(attributeId, attributeValue, true);
        }

        /// <summary>
        /// Indicates that the provided Attribute Id can be set and provides a default value for this attribute.
        /// The flag PersistedValueChanged indicate whether the value has changed in the device and whether this
        /// change must be persisted.
        /// </summary>
        /// <param name="attributeId">The id of the attribute.</param>
        /// <param name="attributeValue">The value of the Attribute.</param>
        /// <param name="persistedValueChanged">Indicates whether the value has been updated in the device.</param>
        /// <returns>True if the attribute was set.</returns>
        public override bool SetAttributeValue(string attributeId, string attributeValue, bool persistedValueChanged)
        {
            var setAttributeValue = true;

            if (attributeId == "Value") 
            {
                if( !initAttributes ) InitAttributes();
                SetAttributes(attributeValue, persistedValueChanged);
                base.SetAttributeValue("Value", attributeValue, persistedValueChanged);
            }
            else
            {
                setAttributeValue = false;
            }

            return setAttributeValue;
        }

        /// <summary>
        /// Indicates whether an attribute is known by the current parameter.
        /// </summary>
        /// <param name="attributeId">A string representing the Attribute Id.</param>
        /// <returns>True if an attribute is known.</returns>
        public override bool HasAttribute(string attributeId)
        {
            var returnValue = false;

            if (attributeId == "Value")
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Releases the element.
        /// </summary>
        public override void Release()
        {
            initAttributes = false;
            base.Release();
        }

        private bool InitAttributes()
        {
            initAttributes = true;

            string byte0AttributeId = this.GetAttribute("Byte0")?.AsString();
            string byte1AttributeId = this.GetAttribute("Byte1")?.AsString();

            if (this.Parent is IConfiguration)
            {
                if (!string.IsNullOrEmpty(byte0AttributeId))
                {
                    byte0Attribute = this.Parent.GetChild(byte0AttributeId) as IAttribute;
                }

                if (!string.IsNullOrEmpty(byte1AttributeId))
                {
                    byte1Attribute = this.Parent.GetChild(byte1AttributeId) as IAttribute;
                }

            }

            return byte0Attribute != null;
        }

        private bool SetAttributes(string attributeValue, bool persistedValueChanged)
        {
            bool retVal = false;

            initAttributes = true;

            ushort word;
            if (ushort.TryParse(attributeValue, out word))
            {
                byte[] bytes = BitConverter.GetBytes(word);
                
                byte0Attribute?.ChangeFrom(this, bytes[0], persistedValueChanged);
                byte1Attribute?.ChangeFrom(this, bytes[1], persistedValueChanged);

                retVal = true;
            }

            return retVal;
        }
    }
}
