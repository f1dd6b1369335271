/*
 * Holds a pair of doubles, X and Y, each with a working and a persisted copy, and converts the
 * pair to and from text of the form "(x;y)" in the invariant culture. Delimiters come from a
 * PairStringFormatDataClass created afresh with its defaults for each conversion. Text can arrive
 * through ChangeValueFromString, which throws on a bad number, or through the static TryParse,
 * which reports failure by its return value; _CanParse runs the former on a throwaway instance.
 * Hex forms encode and decode the same text through Utilities. ApplyChanges, CancelChanges and
 * Modified cover both coordinates, and every write to a persisted coordinate flags the nearest
 * IParameter ancestor.
 */
using System;
using System.Globalization;

using ParametersManager;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes.Ranges;



namespace ParametersManager.Valorizations.Attributes
{
    #region PairDoubleAttributeConstants

    public class PairDoubleAttributeConstants
    {
        #region VARIABLES

        #region PairDoubleAttributeConstants-Specific Variables

        public const string StringHexadecimalFormat = "{0:x}";

        #endregion

        #endregion
    }

    #endregion

    #region PairDoubleAttribute

    public sealed class PairDoubleAttribute : Attribute
    {
        #region nested min-class

        /// <summary>
        /// Holds the delimiters for the pair's text form. The default constructor gives "(", ")"
        /// and ";", and the copy constructor duplicates another instance's three strings.
        /// </summary>
        public class PairStringFormatDataClass
        {
            #region VARIABLES

            #region Local Storage

            private string pairStartFormat;
            private string pairEndFormat;
            private string pairItemSeparator;

            #endregion

            #endregion

            #region PROPERTIES

            #region Access

            public string PairStartFormat
            {
                get
                {
                    return (pairStartFormat);
                }
                set
                {
                    pairStartFormat = value;
                }
            }

            public string PairEndFormat
            {
                get
                {
                    return (pairEndFormat);
                }
                set
                {
                    pairEndFormat = value;
                }
            }

            public string PairItemSeparator
            {
                get
                {
                    return (pairItemSeparator);
                }
                set
                {
                    pairItemSeparator = value;
                }
            }

            #endregion

            #endregion

            #region Constructors

            public PairStringFormatDataClass()
            {
                pairStartFormat = "(";
                pairEndFormat = ")";
                pairItemSeparator = ";";
            }

            public PairStringFormatDataClass(PairStringFormatDataClass sourceData)
            {
                // Reads the source's fields, so a null source throws NullReferenceException.
                pairStartFormat = sourceData.pairStartFormat;
                pairEndFormat = sourceData.pairEndFormat;
                pairItemSeparator = sourceData.pairItemSeparator;
            }

            #endregion
        }

        /// <summary>
        /// Result of ConvertStringToItem: a validity flag plus one parsed double, not a pair.
        /// </summary>
        public class ConvertStringToItemResult
        {
            #region VARIABLES

            #region Local Storage

            private bool isValid;
            private double item;

            #endregion

            #endregion

            #region PROPERTIES

            #region Access

            public bool IsValid
            {
                get
                {
                    return (isValid);
                }
                set
                {
                    isValid = value;
                }
            }

            public double Item
            {
                get
                {
                    return (item);
                }
                set
                {
                    item = value;
                }
            }

            #endregion

            #endregion

            #region Constructors

            public ConvertStringToItemResult()
            {
            }

            public ConvertStringToItemResult(bool myIsValid, double myItem)
            {
                isValid = myIsValid; item = myItem;
            }

            #endregion
        }

        #endregion


        #region VARIABLES

        #region Local Storage

        /// <summary>
        /// Working coordinates, changed by edits and returned by XValue and YValue.
        /// </summary>
        private double internalXValue;
        private double internalYValue;

        /// <summary>
        /// Persisted coordinates, written by ApplyChanges or by changes made with
        /// applyToPersistedValue true.
        /// </summary>
        private double persistedXValue;
        private double persistedYValue;

        #endregion

        #endregion

        #region Constructors

        public PairDoubleAttribute(IDataType type, string myId, bool asConstant, string initialValue) :
            base(type, myId, asConstant, initialValue)
        {
            // RangeCheckRequired belongs to the base class; a Range is allocated only when it is
            // set.
            if (this.RangeCheckRequired == true)
            {
                this.valuesRange = new Range();
            }

            // This overload changes only the working X and Y; the persisted copies are not written
            // here.
            ChangeValueFromString(null, initialValue);
        }

        public PairDoubleAttribute(IDataType type, string myId, bool asConstant, string initialValue, bool rangeCheckRequired) :
            base(type, myId, asConstant, initialValue)
        {
            // Set after the base constructor has run, so the Range allocation below follows this
            // argument.
            this.RangeCheckRequired = rangeCheckRequired;

            if (this.RangeCheckRequired == true)
            {
                this.valuesRange = new Range();
            }

            ChangeValueFromString(null, initialValue);
        }

        #endregion

        #region PROPERTIES

        #region Access

        public double XValue
        {
            get
            {
                return InternalXValue;
            }
            set
            {
                // Changes only the working X, with a null sender; nothing is persisted and no
                // parent is flagged.
                ChangeXValue(null, value);
            }
        }

        public double YValue
        {
            get
            {
                return InternalYValue;
            }
            set
            {
                ChangeYValue(null, value);
            }
        }

        private double InternalXValue
        {
            get
            {
                return (internalXValue);
            }
            set
            {
                internalXValue = value;
            }
        }

        private double InternalYValue
        {
            get
            {
                return (internalYValue);
            }
            set
            {
                internalYValue = value;
            }
        }

        private double PersistedXValue
        {
            get
            {
                return (persistedXValue);
            }
            set
            {
                persistedXValue = value;
                // Each persisted setter flags the parent separately, so ApplyChanges flags it
                // twice.
                MarkParentModifiedFromDefault();
            }
        }

        private double PersistedYValue
        {
            get
            {
                return (persistedYValue);
            }
            set
            {
                persistedYValue = value;
                MarkParentModifiedFromDefault();
            }
        }

        /// <summary>
        /// Marks the parameter holding this attribute as modified from its default.
        /// </summary>
        private void MarkParentModifiedFromDefault()
        {
            IParameter parent = this.Parent as IParameter;


            // If the direct parent is already an IParameter, the loop body never runs. Otherwise
            // it climbs Parent links until it finds one or reaches null, in which case nothing is
            // flagged.
            for (IElement e = this.Parent; ( parent == null) && (e != null); )
            {
                parent = e as IParameter;
                if (parent == null)
                {
                    e = e.Parent;
                }
            }

            if (parent != null)
            {
                parent.IsModifiedFromDefault = true;
            }
        }

        #endregion

        #endregion

        #region Access Methods

        private void ChangeXValue(object sender, double newXValue)
        {
            // Notifies only when X actually changes; assigning the current value again is silent.
            if (InternalXValue != newXValue)
            {
                InternalXValue = newXValue;

                NotifyValueChanged(sender);
            }
        }

        private void ChangeXValue(object sender, double newXValue, bool applyToPersistedValue)
        {
            // Also acts when only the persisted copy differs. For example, with working 2 and
            // persisted 0, ChangeXValue(s, 2, true) keeps working at 2, sets persisted to 2 and
            // notifies.
            if ((InternalXValue != newXValue) || (applyToPersistedValue && (PersistedXValue != newXValue)))
            {
                InternalXValue = newXValue;

                if (applyToPersistedValue == true)
                {
                    PersistedXValue = newXValue;
                }

                NotifyValueChanged(sender, applyToPersistedValue);
            }
        }

        private void ChangeYValue(object sender, double newYValue)
        {
            if (InternalYValue != newYValue)
            {
                InternalYValue = newYValue;

                NotifyValueChanged(sender);
            }
        }

        private void ChangeYValue(object sender, double newYValue, bool applyToPersistedValue)
        {
            if ((InternalYValue != newYValue) || (applyToPersistedValue && (PersistedYValue != newYValue)))
            {
                InternalYValue = newYValue;

                if (applyToPersistedValue == true)
                {
                    PersistedYValue = newYValue;
                }

                NotifyValueChanged(sender, applyToPersistedValue);
            }
        }

        public override string AsHexString()
        {
            // Encodes the "(x;y)" text with Utilities._ConvertToHexString. FromHexString decodes
            // with _ConvertFromHexString and then parses the result as ordinary text.
            return (Utilities._ConvertToHexString(AsString()));
        }

        public override string PersistedValueAsHexString()
        {
            return (Utilities._ConvertToHexString(PersistedValueAsString()));
        }


        public override string AsString()
        {
            PairStringFormatDataClass pairStringData = new PairStringFormatDataClass();

            // For example, X 1.5 and Y -2 give "(1.5;-2)". The invariant culture keeps '.' as the
            // decimal mark, so the number text never contains the ';' separator.
            return (pairStringData.PairStartFormat + InternalXValue.ToString(CultureInfo.InvariantCulture) +
                pairStringData.PairItemSeparator + InternalYValue.ToString(CultureInfo.InvariantCulture) +
                pairStringData.PairEndFormat);
        }

        public override string PersistedValueAsString()
        {
            PairStringFormatDataClass pairStringData = new PairStringFormatDataClass();

            return (pairStringData.PairStartFormat + PersistedXValue.ToString(CultureInfo.InvariantCulture) +
                pairStringData.PairItemSeparator + PersistedYValue.ToString(CultureInfo.InvariantCulture) +
                pairStringData.PairEndFormat);
        }

        public override string ToString()
        {
            return (AsString());
        }

        #endregion

        #region Internal-Use Methods

        protected override bool From(object sender, object value)
        {
            bool changeNotification = false;

            // Only another PairDoubleAttribute is accepted; any other value returns false with no
            // change. Its coordinates are copied one at a time with a null sender, so X and Y can
            // each raise their own notification.
            if (value is PairDoubleAttribute)
            {
                PairDoubleAttribute val = (PairDoubleAttribute)value;

                ChangeXValue(null, val.XValue);
                ChangeYValue(null, val.YValue);

                changeNotification = true;
            }

            return (changeNotification);
        }

        protected override bool From(object sender, object value, bool applyToPersistedValue)
        {
            bool changeNotification = false;

            if (value is PairDoubleAttribute)
            {
                PairDoubleAttribute val = (PairDoubleAttribute)value;

                ChangeXValue(null, val.XValue, applyToPersistedValue);
                ChangeYValue(null, val.YValue, applyToPersistedValue);

                changeNotification = true;
            }

            return (changeNotification);
        }

        protected override bool FromString(object sender, string value)
        {
            return (ChangeValueFromString(sender, value));
        }

        protected override bool FromString(object sender, string value, bool applyToPersistedValue)
        {
            return (ChangeValueFromString(sender, value, applyToPersistedValue));
        }

        private bool ChangeValueFromString(object sender, string value)
        {

            // Trims surrounding whitespace first; a null value throws NullReferenceException here.
            string strVal = value.Trim();
            int index = 0;

            PairStringFormatDataClass pairStringData = new PairStringFormatDataClass();

            int cmp = string.Compare(pairStringData.PairStartFormat, 0, strVal, index, pairStringData.PairStartFormat.Length);
            bool endOK = strVal.EndsWith(pairStringData.PairEndFormat);

            if (cmp == 0)
            {
                if (endOK)
                {
                    // Skips the one-character start marker and drops both markers' lengths. For
                    // example, "(3;4)" has length 5, so Substring(1, 3) gives "3;4".
                    string tmpStr = strVal.Substring(index + 1, strVal.Length - index - pairStringData.PairStartFormat.Length - pairStringData.PairEndFormat.Length);

                    // Only "()" leaves this empty; in that case nothing changes and the method
                    // returns false.
                    if (String.IsNullOrEmpty(tmpStr) == false)
                    {
                        int startIndex = 0;

                        // With no ';' the index is -1, and the Substring below throws
                        // ArgumentOutOfRangeException; _CanParse turns any such exception into
                        // false.
                        int separatorIndex = tmpStr.IndexOf(pairStringData.PairItemSeparator, startIndex);

                        double val;
                        // NumberStyles.Any allows spaces around each number, so "( 3 ; 4 )"
                        // parses. A bad X throws before Y is touched.
                        if (double.TryParse(tmpStr.Substring(startIndex, separatorIndex - startIndex), NumberStyles.Any, CultureInfo.InvariantCulture, out val))
                        {
                            ChangeXValue(sender, val);
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "error conversion from string in Point2DDoubleAttributes "));
                        }

                        // Y is parsed from just after the separator. If this fails, X has already
                        // been changed and keeps its new value.
                        if (double.TryParse(tmpStr.Substring(separatorIndex + pairStringData.PairItemSeparator.Length), NumberStyles.Any, CultureInfo.InvariantCulture, out val))
                        {
                            ChangeYValue(sender, val);
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "error conversion from string in Point2DDoubleAttributes "));
                        }
                    }
                }
            }

            // True when both markers are present and something lies between them. Reaching this
            // line after a parse attempt means both numbers were accepted, since failures throw.
            return ((cmp == 0) && endOK && (strVal.Length > pairStringData.PairStartFormat.Length + pairStringData.PairEndFormat.Length));
        }

        /// <summary>
        /// Same steps as the overload above, except that each coordinate change passes
        /// applyToPersistedValue, so a successful parse can also write the persisted copies and
        /// flag the parent.
        /// </summary>
        private bool ChangeValueFromString(object sender, string value, bool applyToPersistedValue)
        {

            string strVal = value.Trim();
            int index = 0;

            PairStringFormatDataClass pairStringData = new PairStringFormatDataClass();

            int cmp = string.Compare(pairStringData.PairStartFormat, 0, strVal, index, pairStringData.PairStartFormat.Length);
            bool endOK = strVal.EndsWith(pairStringData.PairEndFormat);

            if (cmp == 0)
            {
                if (endOK)
                {
                    string tmpStr = strVal.Substring(index + 1, strVal.Length - index - pairStringData.PairStartFormat.Length - pairStringData.PairEndFormat.Length);

                    if (String.IsNullOrEmpty(tmpStr) == false)
                    {
                        int startIndex = 0;

                        int separatorIndex = tmpStr.IndexOf(pairStringData.PairItemSeparator, startIndex);

                        double val;
                        if (double.TryParse(tmpStr.Substring(startIndex, separatorIndex - startIndex), NumberStyles.Any, CultureInfo.InvariantCulture, out val))
                        {
                            ChangeXValue(sender, val, applyToPersistedValue);
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "error conversion from string in Point2DDoubleAttributes "));
                        }

                        if (double.TryParse(tmpStr.Substring(separatorIndex + pairStringData.PairItemSeparator.Length), NumberStyles.Any, CultureInfo.InvariantCulture, out val))
                        {
                            ChangeYValue(sender, val, applyToPersistedValue);
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "error conversion from string in Point2DDoubleAttributes "));
                        }
                    }
                }
            }

            return ((cmp == 0) && endOK && (strVal.Length > pairStringData.PairStartFormat.Length + pairStringData.PairEndFormat.Length));
        }

        public bool _CanParse(string value)
        {
            bool changed = true;

            try
            {
                // A throwaway probe does the parse, so this attribute's values stay untouched. The
                // probe has to be an instance because ChangeValueFromString is not static.
                PairDoubleAttribute probe = new PairDoubleAttribute(new PairDoubleType(), "", false, "(0;0)");
                changed = probe.ChangeValueFromString(null, value);
            }
            catch (Exception)
            {
                // Catches both the ArgumentException for bad numbers and the exception raised when
                // the separator is missing.
                return (false);
            }

            return (changed);
        }


        protected override bool FromHexString(object sender, string value)
        {
            string strVal = Utilities._ConvertFromHexString(value);

            // The decoded text follows the same rules and exceptions as FromString.
            return (FromString(sender, strVal));
        }

        protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
        {
            string strVal = Utilities._ConvertFromHexString(value);

            return (FromString(sender, strVal, applyToPersistedValue));
        }

        #endregion

        #region Access Methods

        public override object AsObject()
        {
            // Returns this live object, not a snapshot. PersistedValueAsObject does the same, so
            // callers read the current working XValue and YValue from either.
            return (this);
        }

        public override object PersistedValueAsObject()
        {
            return (this);
        }

        /// <summary>
        /// Parses a single double, not a pair; for example, "2.5" gives Item 2.5. A failed parse
        /// throws ArgumentException, so any returned result has IsValid true.
        /// </summary>
        public ConvertStringToItemResult ConvertStringToItem(string itemValue)
        {
            ConvertStringToItemResult result = new ConvertStringToItemResult();

            double val;

            result.IsValid = double.TryParse(itemValue, NumberStyles.Any, CultureInfo.InvariantCulture, out val);

            if (result.IsValid)
            {
                result.Item = val;
            }
            else
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "error Point2DDoubleAttribute : bad string format to convert : \"{0}\"", itemValue));
            }

            return (result);
        }

        public static bool TryParse(string itemValue, out PairDoubleAttribute pairDoubleValue)
        {
            // Assigned before any check, so the out value is a new instance holding (0;0) when
            // parsing fails.
            pairDoubleValue = new PairDoubleAttribute(new PairDoubleType(), "", false, "(0;0)");

            bool result = true;

            // Unlike ChangeValueFromString, this method reports failures through result rather
            // than exceptions, apart from a null itemValue failing at Trim.
            string strVal = itemValue.Trim();
            int index = 0;

            PairStringFormatDataClass pairStringData = new PairStringFormatDataClass();

            int cmp = string.Compare(pairStringData.PairStartFormat, 0, strVal, index, pairStringData.PairStartFormat.Length);
            result = strVal.EndsWith(pairStringData.PairEndFormat);

            if (cmp == 0)
            {
                if (result == true)
                {
                    string tmpStr = strVal.Substring(index + 1, strVal.Length - index - pairStringData.PairStartFormat.Length - pairStringData.PairEndFormat.Length);

                    result = !String.IsNullOrEmpty(tmpStr);

                    if (result == true)
                    {
                        int startIndex = 0;

                        int separatorIndex = tmpStr.IndexOf(pairStringData.PairItemSeparator, startIndex);

                        double x_val = 0;
                        double y_val = 0;

                        // Checking the separator here avoids the Substring exception; for example,
                        // "(1 2)" returns false at this point.
                        result = (separatorIndex >= 0);

                        if (result == true)
                        {
                            string xStr = tmpStr.Substring(startIndex, separatorIndex - startIndex);

                            // An empty X, as in "(;4)", fails to parse and makes the result false.
                            result = double.TryParse(xStr, NumberStyles.Any, CultureInfo.InvariantCulture, out x_val);
                        }

                        if (result == true)
                        {
                            result = double.TryParse(tmpStr.Substring(separatorIndex + pairStringData.PairItemSeparator.Length), NumberStyles.Any, CultureInfo.InvariantCulture, out y_val);
                        }

                        if (result == true)
                        {
                            // Both coordinates are set only after both have parsed, and only on
                            // the new instance's working copies; its persisted copies are not
                            // written.
                            pairDoubleValue.ChangeXValue(null, x_val);
                            pairDoubleValue.ChangeYValue(null, y_val);
                        }
                    }
                }
            }

            return (result);
        }

        public override void UpdateRange(string newRange)
        {
            // Clears the current range only when range checking is on and a Range was allocated;
            // otherwise nothing happens.
            if ((this.RangeCheckRequired == true) && (this.valuesRange != null))
            {
                this.valuesRange.Clear();
            }
        }

        #endregion

        #region AttributeElement

        public override bool ApplyChanges()
        {
            // Each assignment goes through a persisted setter, so the parent is flagged even when
            // nothing had changed.
            PersistedXValue = InternalXValue;
            PersistedYValue = InternalYValue;

            return (true);
        }

        public override bool CancelChanges()
        {
            // Restores both working coordinates without flagging the parent, then sends one
            // notification with this attribute as sender.
            InternalXValue = PersistedXValue;
            InternalYValue = PersistedYValue;

            NotifyValueChanged(this, false);

            return (true);
        }

        public override bool Modified
        {
            get
            {
                // True if either coordinate differs from its persisted copy. NaN in either
                // coordinate always counts as modified.
                return (!((InternalXValue == PersistedXValue) && (InternalYValue == PersistedYValue)));
            }
        }

        #endregion

    }

    #endregion
}
