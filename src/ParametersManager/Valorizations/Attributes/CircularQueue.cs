/*
 * Keeps a generic attribute value as a growable ring buffer in an object array, and converts it to
 * and from a delimited text form such as "+[10;50;5]{1§2}". Items go in through Enqueue and out
 * through Dequeue, oldest first, while a separate read cursor lets Read walk the stored items
 * without removing them. String input flows from FromString or FromHexString through the
 * converter's parser into ChangeValueFromString, which applies any allocation sizes and then
 * replaces or appends items. AsString goes the other way, through ToList and the converter's
 * writer. Every index and size property takes a lock for its own access only, and the queue
 * methods combine these accesses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes.Ranges;

namespace ParametersManager.Valorizations.Attributes
{
    public abstract class CircularQueueTemplateAttribute<CircularQueueItemType> : CircularQueueBaseAttribute
    {
        #region CircularQueue Converter stuffs

        /// <summary>
        /// Delimiters and separators used by the circular queue string format
        /// </summary>
        public class CircularQueueStringFormatDataClass
        {
            /// <summary>
            /// Leading marker: a string that starts with it is parsed as items to append rather
            /// than as a full replacement.
            /// </summary>
            public string CircularQueueAppendFormat
            {
                get
                {
                    return circularQueueAppendFormat;
                }
                set
                {
                    circularQueueAppendFormat = value;
                }
            }
            public string CircularQueueStartFormat
            {
                get
                {
                    return circularQueueStartFormat;
                }
                set
                {
                    circularQueueStartFormat = value;
                }
            }
            public string CircularQueueEndFormat
            {
                get
                {
                    return circularQueueEndFormat;
                }
                set
                {
                    circularQueueEndFormat = value;
                }
            }
            public string CircularQueueItemSeparator
            {
                get
                {
                    return circularQueueItemSeparator;
                }
                set
                {
                    circularQueueItemSeparator = value;
                }
            }
            public string CircularQueueAllocationParametersStart
            {
                get
                {
                    return circularQueueAllocationParametersStart;
                }
                set
                {
                    circularQueueAllocationParametersStart = value;
                }
            }
            public string CircularQueueAllocationParametersEnd
            {
                get
                {
                    return circularQueueAllocationParametersEnd;
                }
                set
                {
                    circularQueueAllocationParametersEnd = value;
                }
            }
            public string CircularQueueAllocationParametersItemsSeparator
            {
                get
                {
                    return circularQueueAllocationParametersItemsSeparator;
                }
                set
                {
                    circularQueueAllocationParametersItemsSeparator = value;
                }
            }

            /// <summary>
            /// With these defaults a full value is written as "[min;max;increment]{item§item}", and
            /// a leading "+" marks an append.
            /// </summary>
            public CircularQueueStringFormatDataClass()
            {
                circularQueueAppendFormat = "+";
                circularQueueStartFormat = "{";
                circularQueueEndFormat = "}";
                circularQueueItemSeparator = "§";
                circularQueueAllocationParametersStart = "[";
                circularQueueAllocationParametersEnd = "]";
                circularQueueAllocationParametersItemsSeparator = ";";
		    }

            /// <summary>
            /// Copies the seven delimiter strings into a new instance, so later changes to either
            /// instance do not affect the other.
            /// </summary>
            public CircularQueueStringFormatDataClass(CircularQueueStringFormatDataClass sourceData)
            {
                circularQueueAppendFormat = sourceData.circularQueueAppendFormat;
				circularQueueStartFormat = sourceData.circularQueueStartFormat;
				circularQueueEndFormat = sourceData.circularQueueEndFormat;
				circularQueueItemSeparator = sourceData.circularQueueItemSeparator;
				circularQueueAllocationParametersStart = sourceData.circularQueueAllocationParametersStart;
				circularQueueAllocationParametersEnd = sourceData.circularQueueAllocationParametersEnd;
				circularQueueAllocationParametersItemsSeparator = sourceData.CircularQueueAllocationParametersItemsSeparator;
            }

			#region private members

        private string circularQueueAppendFormat;
        private string circularQueueStartFormat;
        private string circularQueueEndFormat;
        private string circularQueueItemSeparator;
        private string circularQueueAllocationParametersStart;
        private string circularQueueAllocationParametersEnd;
        private string circularQueueAllocationParametersItemsSeparator;
			#endregion
        }

        /// <summary>
        /// Abstract class for converters that require a really specific format parsing. To be inherited by specific converters
        /// </summary>
        public abstract class CircularQueueConverter
        {
            /// <summary>
            /// Class used to return the result of the ConvertStringToItem method 
            /// </summary>
            public class ConvertStringToItemResult
            {

                /// <summary>
                /// Leaves IsValid false and Item at its default until the converter fills them in.
                /// </summary>
                public ConvertStringToItemResult()
                {

                }

                /// <summary>
                /// A result with myIsValid false makes ConvertStringToCircularQueueData throw an
                /// ArgumentException that names the rejected item text.
                /// </summary>
                public ConvertStringToItemResult(bool myIsValid, CircularQueueItemType myItem)
                {
                    isValid = myIsValid;
                    item = myItem;
                }

                public bool IsValid
                {
                    get
                    {
                        return isValid;
                    }
                    set
                    {
                        isValid = value;
                    }
                }
                public CircularQueueItemType Item
                {
                    get
                    {
                        return item;
                    }
                    set
                    {
                        item = value;
                    }
                }
                private bool isValid;
                private CircularQueueItemType item;
            }
            /// <summary>
            /// Carries one parsed or serialized queue value between the converter and the
            /// attribute. Size fields start at -1, meaning the string did not give them, and the
            /// index fields start at -1.
            /// </summary>
            public class CircularQueueData
            {
                /// <summary>
                /// These defaults stay in place unless a parsed "[...]" block or AsString assigns
                /// them.
                /// </summary>
                private int maxAllocationSize = _CIRCULARQUEUE_NOT_SPECIFIED_SIZE;
                private int minAllocationSize = _CIRCULARQUEUE_NOT_SPECIFIED_SIZE;
                private int reallocationIncrement = _CIRCULARQUEUE_NOT_SPECIFIED_SIZE;
                private int firstElementToDequeue = -1;
                private int firstElementToRead = -1;
                private int lastElementEnqueued = -1;


                public CircularQueueData()
                {

                }
       
                public bool IsValid
                {
                    get
                    {
                        return isValid;
                    }
                    set
                    {
                        isValid = value;
                    }
                }
                public List<CircularQueueItemType> Items
                {
                    get
                    {
                        return items;
                    }
                    set
                    {
                        items = value;
                    }
                }
                public int MaxAllocationSize
                {
                    get
                    {
                        return maxAllocationSize;
                    }
                    set
                    {
                        maxAllocationSize = value;
                    }
                }
                public int MinAllocationSize
                {
                    get
                    {
                        return minAllocationSize;
                    }
                    set
                    {
                        minAllocationSize = value;
                    }
                }
                public int ReallocationIncrementSize
                {
                    get
                    {
                        return reallocationIncrement;
                    }
                    set
                    {
                        reallocationIncrement = value;
                    }
                }
                public int FirstToDequeue
                {
                    get
                    {
                        return firstElementToDequeue;
                    }
                    set
                    {
                        firstElementToDequeue = value;
                    }
                }
                public int FirstToRead
                {
                    get
                    {
                        return firstElementToRead;
                    }
                    set
                    {
                        firstElementToRead = value;
                    }
                }

                public int LastElementEnqueued
                {
                    get
                    {
                        return lastElementEnqueued;
                    }
                    set
                    {
                        lastElementEnqueued = value;
                    }
                }

                public int Count
                {
                    get
                    {
                        return count;
                    }
                    set
                    {
                        count = value;
                    }
                }
                public bool Append
                {
                    get
                    {
                        return append;
                    }
                    set
                    {
                        append = value;
                    }
                }
                private bool isValid;
                private List<CircularQueueItemType> items;
                private int count;
                private bool append;
            }


            public CircularQueueStringFormatDataClass CircularQueueStringFormatData
            {
                get
                {
                    return circularQueueStringFormatData;
                }

                set
                {
                    circularQueueStringFormatData = value;
                }
            }

            /// <summary>
            /// Item text is written without escaping, so an item whose text holds the item
            /// separator or the end delimiter will not parse back as the same item. Override this
            /// together with ConvertStringToItem so that the two round-trip.
            /// </summary>
            public virtual string ConvertItemToString(CircularQueueItemType item)
            {
                return item.ToString();
            }



            public abstract ConvertStringToItemResult ConvertStringToItem(string itemValue);

            /// <summary>
            /// Full parse that also builds the Items list.
            /// </summary>
            public virtual CircularQueueData ConvertStringToCircularQueueData(string value)
            {
                return ConvertStringToCircularQueueData(value, false);
            }

            /// <summary>
            /// Reads an optional append prefix, an optional "[...]" allocation block and a required
            /// "{...}" body. The result is valid only when the body delimiters are found in order.
            /// With isValidityTest true, every item is still converted and checked, but Items stays
            /// null and nothing is collected. A bad item throws instead of returning an invalid
            /// result.
            /// </summary>
            public virtual CircularQueueData ConvertStringToCircularQueueData(string value, bool isValidityTest)
            {
                CircularQueueData circularQueueData = new CircularQueueData();
                circularQueueData.IsValid = false;
                if (!isValidityTest)
                {
                    circularQueueData.Items = new List<CircularQueueItemType>();
                }
                string sanitizedValue;
                int startCursor = 0;

                // Trimming the input lets the append prefix be found even when the text starts
                // with spaces.
                sanitizedValue = value.Trim();

                // String start format for an Append request of values parsing

                circularQueueData.Append = sanitizedValue.StartsWith(CircularQueueStringFormatData.CircularQueueAppendFormat);
                // The prefix only sets the Append flag. The bracket and brace searches below scan
                // the whole string.
                if (circularQueueData.Append)
                {
                    startCursor += CircularQueueStringFormatData.CircularQueueAppendFormat.Length;
                }
                // String start format for an Append request of values parsed

                // String start format for allocation details parsing

                int maxAllocationSize = _CIRCULARQUEUE_NOT_SPECIFIED_SIZE;
                int minAllocationSize = _CIRCULARQUEUE_NOT_SPECIFIED_SIZE;
                int reallocationIncrementSize = _CIRCULARQUEUE_NOT_SPECIFIED_SIZE;

                // Only the first start marker and the first end marker are used. A block whose
                // markers are missing or reversed leaves all three sizes at -1.
                int startAllocationParametersIndex = sanitizedValue.IndexOf(CircularQueueStringFormatData.CircularQueueAllocationParametersStart);
                int endAllocationParametersIndex = sanitizedValue.IndexOf(CircularQueueStringFormatData.CircularQueueAllocationParametersEnd);
                if (startAllocationParametersIndex != -1 && endAllocationParametersIndex != -1 && startAllocationParametersIndex < endAllocationParametersIndex)
                {
                    string parameters = sanitizedValue.Substring(startAllocationParametersIndex + CircularQueueStringFormatData.CircularQueueAllocationParametersStart.Length,
                                                         endAllocationParametersIndex - startAllocationParametersIndex - CircularQueueStringFormatData.CircularQueueAllocationParametersStart.Length);
                    int itemStartParameterssIndex = 0;
                    int itemEndParametersIndex = (parameters.IndexOf(CircularQueueStringFormatData.CircularQueueAllocationParametersItemsSeparator, itemStartParameterssIndex));
                    // A single number is the maximum size. For example "[50]" gives max 50, with
                    // min and increment left at -1. int.TryParse sets its output to 0 when the
                    // text is not a number.
                    if (itemEndParametersIndex == -1)// Usual case
                    {
                        int.TryParse(parameters, out maxAllocationSize);
                    }
                    else
                    {
                        // Three numbers are read in the order min;max;increment. For example
                        // "[10;50;5]" gives min 10, max 50 and increment 5.
                        int.TryParse(parameters.Substring(itemStartParameterssIndex, itemEndParametersIndex - itemStartParameterssIndex), out minAllocationSize);
                        itemStartParameterssIndex = itemEndParametersIndex + 1;
                        itemEndParametersIndex = (parameters.IndexOf(CircularQueueStringFormatData.CircularQueueAllocationParametersItemsSeparator, itemStartParameterssIndex));
                        int.TryParse(parameters.Substring(itemStartParameterssIndex, itemEndParametersIndex - itemStartParameterssIndex), out maxAllocationSize);
                        itemStartParameterssIndex = itemEndParametersIndex + 1;
                        int.TryParse(parameters.Substring(itemStartParameterssIndex, parameters.Length - itemStartParameterssIndex), out reallocationIncrementSize);
                    }
                }
                // The sizes are only stored here. ChangeValueFromString decides whether each one
                // is applied.
                circularQueueData.MaxAllocationSize = maxAllocationSize;
                circularQueueData.MinAllocationSize = minAllocationSize;
                circularQueueData.ReallocationIncrementSize = reallocationIncrementSize;

                // String start format for allocation details parsing


                int startIndex = sanitizedValue.IndexOf(CircularQueueStringFormatData.CircularQueueStartFormat);
                int endIndex = sanitizedValue.IndexOf(CircularQueueStringFormatData.CircularQueueEndFormat);


                // For "{1§2}" the body is "1§2". The body ends at the first end marker in the
                // string, even if an item contains one.
                if (startIndex != -1 && endIndex != -1 && startIndex < endIndex)
                {
                    circularQueueData.IsValid = true;
                    string bodyValue = sanitizedValue.Substring(startIndex + CircularQueueStringFormatData.CircularQueueStartFormat.Length,
                                                         endIndex - startIndex - CircularQueueStringFormatData.CircularQueueStartFormat.Length);
                    // An empty body such as "{}" is still valid and gives zero items, which clears
                    // the queue on a replace.
                    if (!string.IsNullOrEmpty(bodyValue))
                    {
                        int itemStartIndex = 0;
                        int itemEndIndex = (bodyValue.IndexOf(CircularQueueStringFormatData.CircularQueueItemSeparator, itemStartIndex));
                        string itemValue;
                        ConvertStringToItemResult resultItem;

                        while (true)
                        {
                            // When no further separator is found, the item runs to the end of the
                            // body.
                            if (itemEndIndex < 0)
                            {
                                itemEndIndex = bodyValue.Length;
                            }
                            itemValue = bodyValue.Substring(itemStartIndex, itemEndIndex - itemStartIndex);
                            resultItem = ConvertStringToItem(itemValue);
                            if (!resultItem.IsValid)
                            {
                                // Throwing here stops the whole parse, so the attribute has not
                                // yet applied any part of the string.
                                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, _ErrorMsgBadItemStringFormat, itemValue, _FunctionNameConvertStringToCircularQueueData));
                            }
                            if (!isValidityTest)
                            {
                                circularQueueData.Items.Add(resultItem.Item);
                            }
                            // Skips a one-character separator. With "1§2", the next item starts at
                            // index 2.
                            itemStartIndex = itemEndIndex + 1;
                            // A trailing separator, as in "1§2§", ends the loop without converting
                            // an empty final item. Two separators in a row pass an empty string to
                            // ConvertStringToItem.
                            if (itemStartIndex >= bodyValue.Length)
                            {
                                break;
                            }
                            else
                            {
                                itemEndIndex = (bodyValue.IndexOf(CircularQueueStringFormatData.CircularQueueItemSeparator, itemStartIndex));
                            }
                        }
                    }
                }
                return circularQueueData;
            }

            /// <summary>
            /// Writes all three allocation sizes and then the items, oldest first. It never writes
            /// the append prefix, and it does not write the head, read cursor or count fields. For
            /// example, min 10, max 20, increment 2000 and items 1 and 2 give "[10;20;2000]{1§2}".
            /// </summary>
            public virtual string ConvertCircularQueueDataToString(CircularQueueData circularQueueData)
            {
                StringBuilder stringBuilder = new StringBuilder();
                // Falls back to a default-format instance when no format data is assigned.
                CircularQueueStringFormatDataClass circularQueueStringFormatData = CircularQueueStringFormatData ?? new CircularQueueStringFormatDataClass();

                // Allocation details

                stringBuilder.Append(circularQueueStringFormatData.CircularQueueAllocationParametersStart);
				stringBuilder.Append(circularQueueData.MinAllocationSize.ToString());
				stringBuilder.Append(circularQueueStringFormatData.CircularQueueAllocationParametersItemsSeparator);
				stringBuilder.Append(circularQueueData.MaxAllocationSize.ToString());
				stringBuilder.Append(circularQueueStringFormatData.CircularQueueAllocationParametersItemsSeparator);
				stringBuilder.Append(circularQueueData.ReallocationIncrementSize.ToString());
				stringBuilder.Append(circularQueueStringFormatData.CircularQueueAllocationParametersEnd);

				stringBuilder.Append(circularQueueStringFormatData.CircularQueueStartFormat);
				// Counts down the items left so that the separator goes between items only, never
				// after the last one.
				int i = circularQueueData.Items.Count;
				foreach (CircularQueueItemType item in circularQueueData.Items)
				{
					stringBuilder.Append(ConvertItemToString(item));
					i--;
					if (i > 0)
					{
						stringBuilder.Append(circularQueueStringFormatData.CircularQueueItemSeparator);
					}
				}
				stringBuilder.Append(circularQueueStringFormatData.CircularQueueEndFormat);
				return stringBuilder.ToString();
			}

			#region protected members

			protected const string _FunctionNameConvertStringToCircularQueueData = "ConvertStringToCircularQueueData";
			protected const string _ParameterNameValue = "value";
			protected const string _FunctionNameConvertCircularQueueDataToString = "ConvertCircularQueueDataToString";
			protected const string _ErrorMsgBadItemStringFormat = "Bad item string format (\"{0}\") for CircularQueueConverter class method {1}.";
			#endregion


			#region private members

	    private CircularQueueStringFormatDataClass circularQueueStringFormatData;

			#endregion
        }

        #endregion CircularQueue Converter stuffs


        #region protected members
		/// <summary>
		/// This is both the starting array size and the lowest value the maximum size can be set
		/// to.
		/// </summary>
		protected const int _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE = 10;
		/// <summary>
		/// Marks an allocation size that a parsed string did not give.
		/// </summary>
		protected const int _CIRCULARQUEUE_NOT_SPECIFIED_SIZE = -1;
		protected const int _CIRCULARQUEUE_DEFAULT_REALLOCATION_ARRAYSIZE = 2000;
        #endregion

		#region private members

        private CircularQueueConverter circularQueueConverter;

        private int maxAllocationSize;
        private int minAllocationSize;
        private int actualAllocationSize;
        private int count;
		private int reallocationIncrement;
        /// <summary>
        /// Ring storage. It starts with 10 slots, matching the ActualAllocationSize set in the
        /// constructor. Slots hold items boxed as object, and Dequeue nulls a slot when it empties
        /// it.
        /// </summary>
        private object[] internalValue = new object[_CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE];
        /// <summary>
        /// Slot of the next item Read returns. It is meaningful only while haveNextElementToRead is
        /// true.
        /// </summary>
        private int nextElementToRead = -1;
        private bool haveNextElementToRead = false;
        /// <summary>
        /// Head slot, the oldest item.
        /// </summary>
        private int firstElementToDequeue = -1;
        /// <summary>
        /// Tail slot, the newest item. It is -1 when nothing has been enqueued since a clear, so
        /// the first Enqueue writes slot 0.
        /// </summary>
        private int lastElementEnqueued = -1;
		/// <summary>
		/// The items of the most recent replace or append, exposed through NewPoints.
		/// </summary>
		private IList<CircularQueueItemType> newItems;
		#endregion

		#region protected methods

        /// <summary>
        /// Resets every index so that the queue starts empty with nothing to read. The maximum is
        /// set before the minimum because the MinAllocationSize setter compares against
        /// MaxAllocationSize.
        /// </summary>
        protected CircularQueueTemplateAttribute(CircularQueueConverter myCircularQueueConverter, IDataType type, string myId, bool asConstant, string initialValue)
            : base(type, myId, asConstant, initialValue)
        {
            if (RangeCheckRequired)
            {
                this.valuesRange = new Range();
            }

            MyCircularQueueConverter = myCircularQueueConverter;

			MaxAllocationSize = _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE;
			MinAllocationSize = _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE;
			ActualAllocationSize = _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE;
			ReallocationIncrement = _CIRCULARQUEUE_DEFAULT_REALLOCATION_ARRAYSIZE;
						
            Count = 0;
            NextElementToRead = 0;
            HaveNextElementToRead = false ;
            FirstElementToDequeue = 0;
            LastElementEnqueued = -1;
        }

        protected CircularQueueConverter MyCircularQueueConverter
        {
            get
            {
                lock (this)
                {
                    return circularQueueConverter;
                }
            }
            set
            {
                lock (this)
                {
                    circularQueueConverter = value;
                }
            }
        }
        /// <summary>
        /// Locks on the array instance itself, so a setter locks the array being replaced, not the
        /// new one.
        /// </summary>
        private object[] InternalValue
        {
            get
            {
                lock (internalValue)
                {
                    return internalValue;
                }
            }

            set
            {
                lock (internalValue)
                {
                    internalValue = value;
                }
            }
        }
        public int MaxAllocationSize
        {
            get
            {
                lock (this)
                {
                    return maxAllocationSize;
                }
            }
            // Clamps the value up to at least 10. If the new maximum is below Count, the oldest
            // items are dequeued until Count equals it, and the array is then rebuilt at that
            // size. For example, Count 30 with a new maximum of 20 drops 10 items and leaves a
            // 20-slot array. A new maximum at or above Count leaves the array size unchanged.
            set
            {
                lock (this)
                {
                    if (value < _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE)
                    {
                        value = _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE;
                    }
                    if (value < Count)
                    {
						while (Count > value)
						{
							Dequeue();
						}
                        internalArrayReallocation(value);
                    }
                    maxAllocationSize = value;
                }
            }
        }

        public int MinAllocationSize
        {
            get
            {
                lock (this)
                {
                    return minAllocationSize;
                }
            }
            // Ignores, without error, any value not strictly greater than 10 and strictly less
            // than MaxAllocationSize. An accepted value larger than the current array grows the
            // array to that size. This setter never shrinks the array.
            set
            {
                lock (this)
                {
                    if (value > _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE && value < MaxAllocationSize)
                    {
                        if (value > ActualAllocationSize)
                        {
                            internalArrayReallocation(value);
                        }
                        minAllocationSize = value;
                    }
                }
            }
        }

        public int Count
        {
            get
            {
                lock (this)
                {
                    return count;
                }
            }
            // Public and writable, because internalArrayReallocation restores Count after draining
            // the queue through Dequeue.
            set
            {
                lock (this)
                {
                    count = value;
                }
            }
        }

        public int ReallocationIncrement
        {
            get
            {
                lock (this)
                {
                    return reallocationIncrement;
                }
            }
            // A negative value keeps the current increment.
            set
            {
                lock (this)
                {
                    if (value < 0)
                    {
                        value = reallocationIncrement;
                    }
                    reallocationIncrement = value;
                }
            }
        }

        /// <summary>
        /// Equals the length of the internal array as set by the constructor and
        /// internalArrayReallocation. Assigning it alone does not resize the array.
        /// </summary>
        public int ActualAllocationSize
        {
            get
            {
                lock (this)
                {
                    return actualAllocationSize;
                }
            }
            set
            {
                lock (this)
                {
                    actualAllocationSize = value;
                }
            }
        }

        protected int NextElementToRead
        {
            get
            {
                lock (this)
                {
                    return nextElementToRead;
                }
            }
            set
            {
                lock (this)
                {
                    nextElementToRead = value;
                }
            }
        }

        public bool HaveNextElementToRead
        {
            get
            {
                lock (this)
                {
                    return haveNextElementToRead;
                }
            }
            set
            {
                lock (this)
                {
                    haveNextElementToRead = value;
                }
            }
        }

        protected int FirstElementToDequeue
        {
            get
            {
                lock (this)
                {
                    return firstElementToDequeue;
                }
            }
            set
            {
                lock (this)
                {
                    firstElementToDequeue = value;
                }
            }
        }

        protected int LastElementEnqueued
        {
            get
            {
                lock (this)
                {
                    return lastElementEnqueued;
                }
            }
            set
            {
                lock (this)
                {
                    lastElementEnqueued = value;
                }
            }
        }

        /// <summary>
        /// Copies the items, oldest first, into slots 0 onward of a new array. It then restores
        /// Count, which Dequeue lowered, and puts the head at 0 and the tail at the last copied
        /// slot. newAllocationSize must be at least Count. Both callers ensure this,
        /// MaxAllocationSize by dequeuing first and Enqueue by only growing.
        /// </summary>
        protected void internalArrayReallocation(int newAllocationSize)
        {
            object[] newInternalArray = new object[newAllocationSize];
            int i = 0;


            int savedCount = Count;
            int savedNextElementToRead = NextElementToRead;
            // If nothing is left to read, the read cursor goes to the slot just after the copied
            // items, or to 0 when the new array is full.
            int newNextElementToRead = savedCount < newAllocationSize ? savedCount : 0;

            while (Count > 0)
            {
                // Compared against the saved cursor because Dequeue moves NextElementToRead during
                // the drain. For example, with head 7, the read cursor at 9 and 10 slots, old slot
                // 9 becomes new slot 2, so the cursor becomes 2.
                if (HaveNextElementToRead && FirstElementToDequeue == savedNextElementToRead)
                {
                    newNextElementToRead = i;
                }
                newInternalArray[i] = Dequeue();
                i++;
            }
            InternalValue = newInternalArray;
            ActualAllocationSize = newAllocationSize;
            Count = savedCount;
            FirstElementToDequeue = 0;
            LastElementEnqueued = i - 1;
            NextElementToRead = newNextElementToRead;
        }

        /// <summary>
        /// When the array is full, it grows by ReallocationIncrement, capped at MaxAllocationSize.
        /// Once the array is at the maximum, the oldest item is dropped instead. For example, with
        /// a maximum of 10, enqueuing 15 items into an empty queue keeps the last 10.
        /// </summary>
        public virtual void Enqueue(CircularQueueItemType newItem)
        {
            if (Count == ActualAllocationSize)
            {
                if (MaxAllocationSize > ActualAllocationSize)
                {
                    int newAllocationSize = ActualAllocationSize + ReallocationIncrement;
					if (newAllocationSize > MaxAllocationSize)
					{
						newAllocationSize = MaxAllocationSize;
					}
                    internalArrayReallocation(newAllocationSize);
                }
                else
                {
                    Dequeue();
                }
            }
			// On an empty queue the head and read cursor are both 0 with nothing pending, so the
			// item about to be stored becomes readable.
			if (NextElementToRead==FirstElementToDequeue && HaveNextElementToRead == false)
			{
				HaveNextElementToRead=true;
			}
            // The tail wraps to slot 0 after the last slot of the array.
            LastElementEnqueued = LastElementEnqueued + 1;
            if (LastElementEnqueued >= ActualAllocationSize)
            {
                LastElementEnqueued = 0;
            }
            InternalValue[LastElementEnqueued] = newItem;
            Count += 1;
            // Handles a cursor that had already passed every stored item and now points at the new
            // tail slot.
            if (NextElementToRead == LastElementEnqueued)
            {
                HaveNextElementToRead = true;
            }
        }

        /// <summary>
        /// Removes and returns the head item. It throws on an empty queue and does not change
        /// LastElementEnqueued or HaveNextElementToRead.
        /// </summary>
        public virtual CircularQueueItemType Dequeue()
        {
            if (Count == 0)
            {
                throw new System.Exception("ParametersManager : CircularQueueTemplateAttribute : Dequeue. Cannot dequeue if Queue is empty");
            }
            Count -= 1;
            CircularQueueItemType dequeuedItem = (CircularQueueItemType)InternalValue[FirstElementToDequeue];
			InternalValue[FirstElementToDequeue] = null;
            // If the read cursor is on the slot being emptied, it moves forward with the head,
            // wrapping at the array end.
            if (FirstElementToDequeue == NextElementToRead)
            {
                NextElementToRead++;
                if (NextElementToRead >= ActualAllocationSize)
                {
                    NextElementToRead = 0;
                }
            }
            FirstElementToDequeue += 1;
            if (FirstElementToDequeue >= ActualAllocationSize)
            {
                FirstElementToDequeue = 0;
            }
            return dequeuedItem;
        }
        public event IAttributeValueChangedHandler ValueCleared;
        /// <summary>
        /// ValueCleared is raised after the reset, with the given sender. ChangeValue uses
        /// ClearInternal directly and does not raise it.
        /// </summary>
        public override void Clear(object sender)
        {
            ClearInternal();
            if (ValueCleared != null)
            {
                ValueCleared(sender, this);
            }
		}
		/// <summary>
		/// Resets the indices to the empty state without resizing the array. ResetReadIndex then
		/// finds Count 0 and sets HaveNextElementToRead to false.
		/// </summary>
		private void ClearInternal()
		{
            Count = 0;
            FirstElementToDequeue = 0;
            NextElementToRead = 0;
            LastElementEnqueued = -1;
            ResetReadIndex();
		}
        /// <summary>
        /// Copies the items, oldest first, without removing them, wrapping at the array end. For
        /// example, with 10 slots, head 8 and Count 4, it reads slots 8, 9, 0 and 1.
        /// </summary>
        public List <CircularQueueItemType> ToList()
        {
            List <CircularQueueItemType> values = new List<CircularQueueItemType>();
            int count = Count;
            int indexDequeuing = FirstElementToDequeue;

            while (count > 0)
            {
                values.Add((CircularQueueItemType)InternalValue[indexDequeuing]);
                count--;
                indexDequeuing++;

                if (indexDequeuing >= ActualAllocationSize)
                {
                    indexDequeuing = 0;
                }
            }
            return values;
        }
		/// <summary>
		/// Null until the first ChangeValue call. After a replace from an IList, it is the caller's
		/// own list, not a copy.
		/// </summary>
		public IList<CircularQueueItemType> NewPoints
		{
			get
			{
				return newItems;
			}
        }
        /// <summary>
        /// Returns the item at the read cursor and advances the cursor, wrapping at the array end.
        /// It does not remove the item. Reading the tail slot marks that nothing is left to read,
        /// and a further call throws until Enqueue or ResetReadIndex makes an item readable again.
        /// </summary>
        public CircularQueueItemType Read()
        {
            if (!HaveNextElementToRead)
            {
                throw new System.Exception("No more element to read");
            }
            if (NextElementToRead == LastElementEnqueued)
            {
                HaveNextElementToRead = false;
            }
            CircularQueueItemType tmp = (CircularQueueItemType)InternalValue[NextElementToRead];
            NextElementToRead++;
            if (NextElementToRead >= ActualAllocationSize)
            {
                NextElementToRead = 0;
            }
            return tmp;
        }
        /// <summary>
        /// Rewinds the read cursor to the oldest stored item so that Read can walk the whole queue
        /// again.
        /// </summary>
        public void ResetReadIndex()
        {
            NextElementToRead = FirstElementToDequeue;
            if (Count > 0)
            {
                HaveNextElementToRead = true;

            }
            else
            {
                HaveNextElementToRead = false;
            }
        }
        /// <summary>
        /// Hex-encodes the same text that AsString produces.
        /// </summary>
        public override string AsHexString()
        {
             return Utilities._ConvertToHexString(AsString());
        }

        /// <summary>
        /// Snapshots the current items and sizes into a CircularQueueData and lets the assigned
        /// converter format it.
        /// </summary>
        public override string AsString()
        {
			CircularQueueConverter.CircularQueueData circularQueueData = new CircularQueueConverter.CircularQueueData();
			circularQueueData.Items = ToList();
            circularQueueData.FirstToDequeue = FirstElementToDequeue;
            circularQueueData.FirstToRead=NextElementToRead;
			circularQueueData.MaxAllocationSize = MaxAllocationSize;
			circularQueueData.MinAllocationSize = MinAllocationSize;
			circularQueueData.ReallocationIncrementSize = ReallocationIncrement;
            
			circularQueueData.Count = Count;
			return MyCircularQueueConverter.ConvertCircularQueueDataToString(circularQueueData);
        }

        /// <summary>
        /// Accepts only a List or a Queue of the item type. Both replace the whole content, and any
        /// other value throws an ArgumentException.
        /// </summary>
        protected override bool From(object sender, object value)
        {
            bool changesAccepted = false;
            // Validity target : type
            if (value is List<CircularQueueItemType>)
            {
                List<CircularQueueItemType> newValue = (List<CircularQueueItemType>)value;
                changesAccepted = ChangeValue(sender, newValue);
            }

            else if (value is Queue<CircularQueueItemType>)
            {
                Queue<CircularQueueItemType> newValue = (Queue<CircularQueueItemType>)value;
                changesAccepted = ChangeValue(sender, newValue);
            }
            else
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0}-{1} : bad method parameter \"{2}\" value.", GetType().FullName, "From", "value"));
            }
            return changesAccepted;
        }
		protected override bool FromString(object sender, string value)
		{
			return ChangeValueFromString(sender, value);
        }
        protected override bool FromHexString(object sender, string value)
        {
            string valueAsString = Utilities._ConvertFromHexString(value);
            return FromString(sender, valueAsString);
        }
        /// <summary>
        /// A null or empty string replaces the content with an empty list. Otherwise the text is
        /// fully parsed before anything changes. An item the converter rejects throws, and a string
        /// with no body delimiters returns false with no changes. A parsed maximum is applied only
        /// if it is at least 10, and a parsed increment only if it is positive. The maximum is
        /// applied before the minimum, so "[20;50;100]{1§2}" sets the maximum to 50, grows the
        /// array to 20, sets the increment to 100 and then stores 1 and 2.
        /// </summary>
        protected bool ChangeValueFromString(object sender, string value)
		{
            bool changesAccepted=false;
			List<CircularQueueItemType> newValue;
			bool valueIsNotNullOrEmpty = false;
			if (value != null)
			{
				valueIsNotNullOrEmpty = !string.IsNullOrEmpty(value);
			}

			if (valueIsNotNullOrEmpty)
			{
				// Validity target : format
				CircularQueueConverter.CircularQueueData circularQueueData = MyCircularQueueConverter.ConvertStringToCircularQueueData(value, false);
				if (circularQueueData.IsValid)
				{
                    if (circularQueueData.MaxAllocationSize != _CIRCULARQUEUE_NOT_SPECIFIED_SIZE && circularQueueData.MaxAllocationSize >= _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE)
                    {
                        MaxAllocationSize = circularQueueData.MaxAllocationSize;
                    }
                    else if (MaxAllocationSize == _CIRCULARQUEUE_NOT_SPECIFIED_SIZE)
                    {
                        MaxAllocationSize = _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE;
                    }
                    if (circularQueueData.MinAllocationSize != _CIRCULARQUEUE_NOT_SPECIFIED_SIZE && circularQueueData.MinAllocationSize >= _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE)
                    {
                        MinAllocationSize = circularQueueData.MinAllocationSize;
                    }
                    else if (MinAllocationSize == _CIRCULARQUEUE_NOT_SPECIFIED_SIZE)
                    {
                        MinAllocationSize = _CIRCULARQUEUE_DEFAULT_MIN_ARRAYSIZE;
                    }
                    if (circularQueueData.ReallocationIncrementSize != _CIRCULARQUEUE_NOT_SPECIFIED_SIZE && circularQueueData.ReallocationIncrementSize > 0)
                    {
                        ReallocationIncrement = circularQueueData.ReallocationIncrementSize;
                    }
                    else if (ReallocationIncrement == _CIRCULARQUEUE_NOT_SPECIFIED_SIZE)
                    {
                        ReallocationIncrement = _CIRCULARQUEUE_DEFAULT_REALLOCATION_ARRAYSIZE;
                    }
					// An append keeps the stored items and enqueues the new ones. Anything else
					// replaces the content.
					if (circularQueueData.Append)
					{
						changesAccepted = ChangeValue(sender, circularQueueData);
					}
					else
					{
						newValue = circularQueueData.Items;
						changesAccepted = ChangeValue(sender, newValue);
					}
				}
			}
			else
			{
				newValue = new List<CircularQueueItemType>();
                changesAccepted = ChangeValue(sender, newValue);
            }
            return changesAccepted;
        }

        /// <summary>
        /// For an append, the items are enqueued after the existing ones, and the oldest items are
        /// dropped once the array is at its maximum. The batch becomes NewPoints, and listeners are
        /// notified only when it has at least one item.
        /// </summary>
        protected bool ChangeValue(object sender, CircularQueueConverter.CircularQueueData circularQueueData)
        {
            bool changesAccepted = true;
            if (circularQueueData.Append)
            {
                foreach (CircularQueueItemType item in circularQueueData.Items)
                {
                    Enqueue(item);
                }

                newItems = circularQueueData.Items;

                if (circularQueueData.Items.Count > 0)
                {
                    NotifyValueChanged(sender);
                }
            }
            else
            {
                changesAccepted = ChangeValue(sender, circularQueueData.Items);
            }
            return changesAccepted;
        }
        /// <summary>
        /// Clears the queue and enqueues every item in order, then always notifies, even for an
        /// empty list. If the list is longer than the maximum allowed size, only its last items
        /// remain.
        /// </summary>
        protected bool ChangeValue(object sender, IList<CircularQueueItemType> newValue)
        {
			ClearInternal();
            foreach (CircularQueueItemType item in newValue)
			{
				Enqueue(item);
			}
			newItems = newValue;
            NotifyValueChanged(sender);
			return true;
		}
        /// <summary>
        /// Same replace as the list overload, but NewPoints gets a new list copied from the queue's
        /// order.
        /// </summary>
        protected bool ChangeValue(object sender, Queue<CircularQueueItemType> newValue)
        {
			ClearInternal();
            foreach  (CircularQueueItemType item in newValue)
			{
				Enqueue(item);
			}
			newItems = new List<CircularQueueItemType>(newValue);
            NotifyValueChanged(sender);
            return true;
        }
		/// <summary>
		/// The newRange argument is not read. When range checks are on, the existing range is
		/// emptied.
		/// </summary>
		public override void UpdateRange(string newRange)
        {
            if (RangeCheckRequired && valuesRange != null)
            {
                valuesRange.Clear();
            }
        }
        #endregion


        #region API that should not be used on Monitoring side
        /// <summary>
        /// applyToPersistedValue is ignored, and the current value is changed directly.
        /// </summary>
        protected override bool From(object sender, object value, bool applyToPersistedValue)
        {
            return From(sender, value);
        }

        protected override bool FromString(object sender, string value, bool applyToPersistedValue)
        {
            return FromString(sender, value);
        }

        protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
        {
            return FromHexString(sender, value);
        }

        // A monitoring queue keeps no separate persisted value: it is never modified, the persisted value is the current one.
        public override bool Modified
        {
            get { return false; }
        }

        /// <summary>
        /// There are no pending changes to apply, so this reports success without doing anything.
        /// </summary>
        public override bool ApplyChanges()
        {
            return true;
        }

        /// <summary>
        /// There are no pending changes to discard, so this reports success without doing anything.
        /// </summary>
        public override bool CancelChanges()
        {
            return true;
        }

        /// <summary>
        /// The persisted value is the current value, so this returns the current text form.
        /// </summary>
        public override string PersistedValueAsString()
        {
            return AsString();
        }

        public override object PersistedValueAsObject()
        {
            return AsObject();
        }

        public override string PersistedValueAsHexString()
        {
            return AsHexString();
        }
        #endregion

    }
}
