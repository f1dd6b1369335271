/*
 * Declares an abstract parameter attribute that both maps between stored codes and displayed
 * values and can be stepped up or down, while leaving every one of these operations to subclasses.
 * The constructor only forwards its arguments to the base Attribute.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Attributes.Ranges;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Valorizations.Attributes.Mixed
{
    public abstract class AbstractMixedAttribute : Attribute, ParametersManager.Valorizations.Attributes.Enum.IEnumerableAttribute, IIncrementable
    {
        public abstract bool NumericAttributeCheckRangeChecked
        {
            get;
            set;
        }

        /// <summary>
        /// Adds no state of its own: the data type, id, constant flag and initial value string go
        /// unchanged to the base constructor.
        /// </summary>
        public AbstractMixedAttribute(IDataType myDataType, string myId, bool asConstant, string myInitialValue)
            : base(myDataType, myId, asConstant, myInitialValue)
        {
        }

        #region IEnumerableAttribute Members

        public abstract IEnumerable<string> GetPossibleDisplayedValues();

        public abstract string GetDisplayedValueFromCode(string code);

        public abstract string GetCodeFromValue(string value);

        public abstract string GetCodeValueFromDisplayedValue(string displayedValue);

        #endregion

        #region IIncrementable Members

        public abstract bool Increment(object sender, object step);

        public abstract bool Decrement(object sender, object step);

        #endregion

    }
}
