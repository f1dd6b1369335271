/*
 * Defines two string tags for register element kinds and an abstract attribute base for registers.
 * Subclasses supply the Value property and build through the protected constructor, which hands
 * the data type, id, constant flag and initial value to the base class.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Parameters;


namespace ParametersManager.Valorizations.Attributes
{
    #region RegisterTemplateAttribute-Constants

    /// <summary>
    /// <para>
    /// Constant definitions for register-specific values.
    /// </para>
    /// </summary>
    public class RegisterTemplateAttributeConstants
    {
        #region VARIABLES

        #region RegisterTemplateAttribute-Specific Variables

        /// <summary>
        /// Being const, these strings are copied into calling code when it is compiled, so changing
        /// them means recompiling anything that uses them.
        /// </summary>
        public const string ElementTypeBit = "BIT";
        public const string ElementTypeField = "FIELD";

        #endregion

        #endregion
    }

    #endregion

    #region RegisterBaseAttribute

    public abstract class RegisterBaseAttribute : Attribute
    {
        #region PROPERTIES

        #region Access

        /// <summary>
        /// Each subclass decides how the value is stored, read and written.
        /// </summary>
        public abstract IAttribute Value
        {
            get;
            set;
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// All four arguments go unchanged to the base constructor.
        /// </summary>
        protected RegisterBaseAttribute(IDataType myDataType, string myId, bool asConstant, string myInitialValue) :
            base(myDataType, myId, asConstant, myInitialValue)
        {
        }

        #endregion
    }

    #endregion
}
