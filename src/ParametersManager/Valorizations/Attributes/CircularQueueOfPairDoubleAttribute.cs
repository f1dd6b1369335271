/*
 * Represents a circular queue whose items are PairDoubleAttribute values, with a nested converter
 * that handles the text form of each item. The converter writes an item as the pair's own "(x;y)"
 * text and reads items back through PairDoubleAttribute.TryParse. The outer class's constants
 * supply the queue's start, end, append and item-separator markers. A single static converter is
 * shared by the base constructor call and by _CanParse, and each attribute instance then installs
 * its own converter before its initial text is applied.
 */
using System;
using System.Globalization;

using ParametersManager;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes.Ranges;



namespace ParametersManager.Valorizations.Attributes
{
    #region CircularQueueOfPairDoubleAttribute

    public sealed class CircularQueueOfPairDoubleAttribute : CircularQueueTemplateAttribute<PairDoubleAttribute>
    {
        #region nested min-class

        public class CircularQueueOfPairDoubleConverter : CircularQueueConverter
        {
            #region Constructors

            public CircularQueueOfPairDoubleConverter()
                : base()
            {
                // A fresh format object is filled from the outer class's constants, so this
                // converter carries the "{", "}", "+" and "§" markers.
                this.CircularQueueStringFormatData = new CircularQueueStringFormatDataClass();
                this.CircularQueueStringFormatData.CircularQueueAppendFormat = CircularQueueOfPairDoubleAttribute._CircularQueueAppendFormat;
                this.CircularQueueStringFormatData.CircularQueueStartFormat = CircularQueueOfPairDoubleAttribute._CircularQueueStartFormat;
                this.CircularQueueStringFormatData.CircularQueueEndFormat = CircularQueueOfPairDoubleAttribute._CircularQueueEndFormat;
                this.CircularQueueStringFormatData.CircularQueueItemSeparator = CircularQueueOfPairDoubleAttribute._ItemSeparator;
            }

            #endregion

            #region Public Methods

            public override string ConvertItemToString(PairDoubleAttribute item)
            {
                return (item.AsString());
            }

            public override ConvertStringToItemResult ConvertStringToItem(string itemValue)
            {
                ConvertStringToItemResult result = new ConvertStringToItemResult();

                // TryParse always assigns its out argument a new instance, so this placeholder is
                // replaced. On failure Item stays unset and only IsValid reports the outcome.
                PairDoubleAttribute val = new PairDoubleAttribute(new PairDoubleType(), "", false, "(0;0)", false);

                // For example, "(1.5;-2)" gives IsValid true with X 1.5 and Y -2, while "1.5;-2"
                // gives false because it does not end with ")".
                result.IsValid = PairDoubleAttribute.TryParse(itemValue, out val);

                if (result.IsValid)
                {
                    result.Item = val;
                }

                return (result);
            }

            #endregion

        }

        #endregion

        #region VARIABLES

        #region CircularQueueOfPairDoubleAttribute-Specific Variables

        private static readonly string _ErrorMsgBadValue = @"{0} should be a PairDoubleAttribut (value of pair in range [" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MinValue) + @";" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MaxValue) + @"].";

        /// <summary>
        /// Created once as a static, so the base constructor call and _CanParse can both use it
        /// without an attribute instance.
        /// </summary>
        private static readonly CircularQueueOfPairDoubleConverter _StringCircularQueueConverter = new CircularQueueOfPairDoubleConverter();

        public const string _CircularQueueAppendFormat = @"+";
        public const string _CircularQueueStartFormat = @"{";
        public const string _CircularQueueEndFormat = @"}";
        public const string _ItemSeparator = @"§";

        internal const string _CircularQueueMaxSizeStart = @"[";
        internal const string _CircularQueueQueueMaxSizeEnd = @"]";

        #endregion

        #endregion

        #region Constructors

        public CircularQueueOfPairDoubleAttribute(IDataType type, string myId, bool asConstant, string initialValue) :
            base(_StringCircularQueueConverter, type, myId, asConstant, initialValue)
        {
            // The base constructor has already run with the shared converter; this instance now
            // gets its own converter, and only then is the initial text applied with this
            // attribute as sender.
            this.MyCircularQueueConverter = new CircularQueueOfPairDoubleConverter();
            ChangeValueFromString(this, initialValue);
        }

        #endregion

        #region Access Methods

        public override object AsObject()
        {
            return (null);
        }

        #endregion

        #region Auxiliar Methods

        /// <summary>
        /// Checks text with the shared converter without creating or changing any attribute.
        /// </summary>
        public static bool _CanParse(string value)
        {
            return _StringCircularQueueConverter.ConvertStringToCircularQueueData(value, true).IsValid;
        }

        #endregion
    }

    #endregion
}
