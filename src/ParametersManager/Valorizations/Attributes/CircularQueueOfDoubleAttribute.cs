/*
 * Holds a circular queue of double values as an attribute, with text conversion supplied by a
 * private nested converter. One static converter instance is shared by every attribute and by the
 * static _CanParse check. It carries the queue's start, end, append and item-separator tokens and
 * converts each item using the invariant culture. The constructor hands that converter to the base
 * class and then applies the initial text through ChangeValueFromString.
 */
using System;
using System.Globalization;

using ParametersManager;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes.Ranges;



namespace ParametersManager.Valorizations.Attributes
{
    #region CircularQueueOfDoubleAttribute

    public sealed class CircularQueueOfDoubleAttribute : CircularQueueTemplateAttribute<double>
    {
        #region nested min-class

        /// <summary>
        /// Supplies the double-specific parts of the queue text format: the four tokens set in the
        /// constructor, and conversion of single items in both directions.
        /// </summary>
        private class CircularQueueOfDoubleConverter : CircularQueueConverter
        {
            #region Constructors

            public CircularQueueOfDoubleConverter()
                : base()
            {
                this.CircularQueueStringFormatData = new CircularQueueStringFormatDataClass();
                this.CircularQueueStringFormatData.CircularQueueAppendFormat = CircularQueueOfDoubleAttribute._CircularQueueAppendFormat;
                this.CircularQueueStringFormatData.CircularQueueStartFormat = CircularQueueOfDoubleAttribute._CircularQueueStartFormat;
                this.CircularQueueStringFormatData.CircularQueueEndFormat = CircularQueueOfDoubleAttribute._CircularQueueEndFormat;
                this.CircularQueueStringFormatData.CircularQueueItemSeparator = CircularQueueOfDoubleAttribute._ItemSeparator;
            }

            #endregion

            #region Public Methods

            public override string ConvertItemToString(double item)
            {
                // Invariant culture keeps the decimal point a dot whatever the thread culture, so
                // 1.5 becomes "1.5" and parses back through the TryParse below.
                return (item.ToString(CultureInfo.InvariantCulture));
            }
            
            public override ConvertStringToItemResult ConvertStringToItem(string itemValue)
            {
                ConvertStringToItemResult result = new ConvertStringToItemResult();

                double val;

                // Float accepts signs, a decimal point, exponents and surrounding white space, and
                // AllowThousands accepts comma groups, so "1,234.5e1" yields 12345.
                result.IsValid = double.TryParse(itemValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val);

                if (result.IsValid)
                {
                    result.Item = val;
                }
                else
                {
                    // Unparsable text throws with the range message instead of returning a result
                    // whose IsValid is false.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, _ErrorMsgBadValue, itemValue));
                }

                return (result);
            }

            #endregion
        }

        #endregion


        #region VARIABLES

        #region CircularQueueOfDoubleAttribute-Specific Variables

        /// <summary>
        /// Message template whose {0} is filled with the rejected text; the bounds print in
        /// invariant E notation, such as 1.797693E+308.
        /// </summary>
        private static readonly string _ErrorMsgBadValue = @"{0} should be a number in range [" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MinValue) + @";" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MaxValue) + @"].";

        /// <summary>
        /// Single converter shared by all instances and by _CanParse.
        /// </summary>
        private static readonly CircularQueueOfDoubleConverter _StringCircularQueueConverter = new CircularQueueOfDoubleConverter();

        public const string _CircularQueueAppendFormat = @"+";
        public const string _CircularQueueStartFormat = @"{";
        public const string _CircularQueueEndFormat = @"}";
        public const string _ItemSeparator = @"§";

        #endregion

        #endregion

        #region Constructors

        public CircularQueueOfDoubleAttribute(IDataType type, string myId, bool asConstant, string initialValue) :
            base(_StringCircularQueueConverter, type, myId, asConstant, initialValue)
        {
            ChangeValueFromString(this, initialValue);
        }

        #endregion

        #region Access Methods

        public override object AsObject()
        {
            return this;
        }

        #endregion

        #region Auxiliar Methods

        public static bool _CanParse(string value)
        {
            return _StringCircularQueueConverter.ConvertStringToCircularQueueData(value, true).IsValid;
        }

        #endregion
    }

    #endregion
}
