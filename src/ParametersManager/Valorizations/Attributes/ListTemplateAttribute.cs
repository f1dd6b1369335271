using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes.Ranges;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Tools;

namespace ParametersManager.Valorizations.Attributes
{
    public abstract class ListTemplateAttribute<ListItemType> : ListBaseAttribute
    {
        protected ListTemplateAttribute(ListConverter myListConverter, IDataType type, string myId,
                                        bool asConstant, string initialValue) :
            base(type, myId, asConstant, initialValue)
        {
            listConverter = myListConverter;

            ListConverter.ListData listData = MyListConverter.ConvertStringToListData(initialValue);
            internalValue.AddRange(listData.Items);
            persistedValue.AddRange(listData.Items);

            // Détermination du parent de type IParameter (autorisé si ce parent est un attribut simple)
            // Informer ce paramètre que la valeur par défaut a été modifiée.
            IParameter parameter = Parent as IParameter;
            IElement parent = Parent;
            while (parameter == null && parent != null)
            {
                parameter = parent as IParameter;
                if (parameter != null)
                    break;
                parent = parent.Parent;
            }

            if (parameter != null)
                parameter.IsModifiedFromDefault = true;
        }

        #region Data definition of class ListStringFormatDataClass
        /// <summary>
        /// Class which contains all the string data related to the list format
        /// </summary>
        public class ListStringFormatDataClass
        {
            /// <summary>
            /// Constructor for ListStringFormatDataClass
            /// </summary>
            public ListStringFormatDataClass()
            {
                listAppendFormat = "+";
                listStartFormat = "{";
                listEndFormat = "}";
                listItemSeparator = "§";
            }

            /// <summary>
            /// Copy constructor for ListStringFormatDataClass
            /// </summary>
            /// <param name="sourceData"></param>
            public ListStringFormatDataClass(ListStringFormatDataClass sourceData)
            {
                listAppendFormat = sourceData.listAppendFormat;
                listStartFormat = sourceData.listStartFormat;
                listEndFormat = sourceData.listEndFormat;
                listItemSeparator = sourceData.listItemSeparator;
            }

            #region Properties
            /// <summary>
            /// Property holding the string describing the list append format
            /// </summary>
            public string ListAppendFormat
            {
                get => listAppendFormat;
                set => listAppendFormat = value;
            }

            /// <summary>
            /// Property holding the string describing the list start format
            /// </summary>
            public string ListStartFormat
            {
                get => listStartFormat;
                set => listStartFormat = value;
            }

            /// <summary>
            /// Property holding the string describing the list end format
            /// </summary>
            public string ListEndFormat
            {
                get => listEndFormat;
                set => listEndFormat = value;
            }

            /// <summary>
            /// Property holding the string describing the list separator
            /// </summary>
            public string ListItemSeparator
            {
                get => listItemSeparator;
                set => listItemSeparator = value;
            }
            #endregion

            #region Private fields
            private string listAppendFormat;
            private string listStartFormat;
            private string listEndFormat;
            private string listItemSeparator;
            #endregion
        }
        #endregion

        public abstract class ListConverter
        {
            protected const string _FunctionNameConvertStringToListData = @"ConvertStringToListData";
            protected const string _ParameterNameValue = @"value";
            protected const string _FunctionNameConvertListDataToString = @"ConvertListDataToString";

            protected const string _ErrorMsgBadItemStringFormat =
@"Bad item string format (""{0}"") for ListConverter class method {1}.";

            #region Data definition for class ListData
            public class ListData
            {
                public bool IsValid
                {
                    get => isValid;
                    set => isValid = value;
                }

                public IList<ListItemType> Items
                {
                    get => items;
                    set => items = value;
                }

                public bool Append
                {
                    get => append;
                    set => append = value;
                }

                private bool isValid;
                private IList<ListItemType> items;
                private bool append;
            }
            #endregion

            #region Data definition for class ConvertStringToItemResult
            public class ConvertStringToItemResult
            {
                public ConvertStringToItemResult()
                { }

                public ConvertStringToItemResult(bool myIsValid, ListItemType myItem)
                {
                    isValid = myIsValid;
                    item = myItem;
                }

                public bool IsValid
                {
                    get => isValid;
                    set => isValid = value;
                }

                public ListItemType Item
                {
                    get => item;
                    set => item = value;
                }

                private bool isValid;
                private ListItemType item;
            }
            #endregion

            public ListStringFormatDataClass ListStringFormatData
            {
                get => listStringFormatData;
                set => listStringFormatData = value;
            }

            public virtual string ConvertItemToString(ListItemType item)
            {
                return item.ToString();
            }

            public abstract ConvertStringToItemResult ConvertStringToItem(String itemValue);

            public virtual ListData ConvertStringToListData(String value)
            {
                return ConvertStringToListData(value, false);
            }

            public virtual ListData ConvertStringToListData(String value, bool isValidityTest)
            {
                int i;
                int nextSeparator;
                ConvertStringToItemResult ce;
                string innerString;

                ListData ld = new ListData();
                ld.IsValid = true;

                if (!isValidityTest)
                    ld.Items = new List<ListItemType>();

                String data = value.Trim();
                int startIndex = 0;

                // Append index ?
                ld.Append = data.StartsWith(listStringFormatData.ListAppendFormat);
                if (ld.Append)
                    startIndex += listStringFormatData.ListAppendFormat.Length;

                // Start index ?
                int comp = String.Compare(listStringFormatData.ListStartFormat, 0, data,
                    startIndex, listStringFormatData.ListStartFormat.Length);
                bool end = data.EndsWith(listStringFormatData.ListEndFormat);

                if ((comp == 0) && (end != false))
                {
                    // String OK
                    String itemString = data.Substring(startIndex + 1,
                        data.Length - startIndex - listStringFormatData.ListStartFormat.Length - listStringFormatData.ListEndFormat.Length);

                    if (!String.IsNullOrEmpty(itemString))
                    {
                        // convert inner string-items to items items
                        for (i = 0, nextSeparator = itemString.IndexOf(listStringFormatData.ListItemSeparator, i);
                            ; // Infinite for
                             nextSeparator = itemString.IndexOf(listStringFormatData.ListItemSeparator, i))
                        {
                            if (nextSeparator < 0)
                                nextSeparator = itemString.Length;

                            innerString = itemString.Substring(i, nextSeparator - i);
                            ce = this.ConvertStringToItem(innerString);

                            if (ce.IsValid)
                            {
                                if (!isValidityTest)
                                    ld.Items.Add(ce.Item);
                                i = nextSeparator + 1;
                                if (i >= itemString.Length)
                                    break;
                            }
                            else
                            {
                                throw new ArgumentException(
                                    string.Format(CultureInfo.InvariantCulture,
                                        _ErrorMsgBadItemStringFormat, innerString, _FunctionNameConvertStringToListData));
                            }
                        }
                    }
                }
                else
                    ld.IsValid = false;
                return ld;
            }

            public virtual string ConvertListDataToString(ListData listData)
            {
                StringBuilder sb = new StringBuilder();
                if (!String.IsNullOrEmpty(listStringFormatData.ListStartFormat))
                    sb.Append(listStringFormatData.ListStartFormat);

                int length = listData.Items.Count;

                for (int i = 0; i < length; i++)
                {
                    if (i > 0)
                        sb.Append(listStringFormatData.ListItemSeparator);

                    ListItemType item = listData.Items[i];
                    String itemString = this.ConvertItemToString(item);
                    sb.Append(itemString);
                }

                if (!String.IsNullOrEmpty(listStringFormatData.ListEndFormat))
                    sb.Append(listStringFormatData.ListEndFormat);

                return sb.ToString();
            }

            #region Protected standard constructors
            protected ListConverter()
            {
            }
            #endregion

            private ListStringFormatDataClass listStringFormatData;
        }

        protected ListConverter MyListConverter
        {
            get => listConverter;
            set => listConverter = value;
        }

        #region Public properties
        /// <summary>
        /// Property holding the list value as list
        /// </summary>
        /// <remarks>
        /// This property returns a copy of the local information: any modification of its structure will
        /// have NO effect on this object (i.e. it's a read-only property). User should not take in account
        /// that the value returned is actually a copy for typing (e.g. writing a generic algorithm
        /// applicable to both Attribute and Parameter).
        /// </remarks>
        public IList<ListItemType> Value
        {
            get
            {
                return new List<ListItemType>(InternalValue);
            }

            set => ChangeValue(null, value);
        }

        public override int Count => InternalValue.Count;
        #endregion

        /// <summary>
        /// Implements Attribute.ApplyChanges method
        /// </summary>
        /// <returns>Returns true if the method succeeds in setting engineering value of this intance
        /// of attribute, false otherwise</returns>
        public override bool ApplyChanges()
        {
            bool rc = false;
            if (PersistedValue != null)
            {
                if (internalValue != null)
                {
                    PersistedValue.Clear();
                    persistedValue.AddRange(internalValue);
                    rc = true;
                }
                else
                {
                    persistedValue = internalValue;
                    rc = true;
                }
            }
            return rc;
        }

        /// <summary>
        /// Implements Attribute.CancelChanges method
        /// </summary>
        /// <returns>Returns true if the method succeeds in setting internal value with engineering
        /// value of this intance of attribute, false otherwise</returns>
        public override bool CancelChanges()
        {
            bool rc = false;
            if (internalValue != null)
            {
                if (persistedValue != null)
                {
                    internalValue.Clear();
                    internalValue.AddRange(persistedValue);
                }
                else
                {
                    persistedValue = internalValue;
                    rc = true;
                }
            }

            NotifyValueChanged(this, false);
            return rc;
        }

        /// <summary>
        /// Indicates if internal value differs from engineering value
        /// </summary>
        /// <returns>Returns true if modified, false otherwise</returns>
        public override bool Modified
        {
            get
            {
                // Suppose no change
                bool rc = false;
                // Are we able to deal with ?
                if ((internalValue != null) && (persistedValue != null))
                {
                    if (internalValue.Count != persistedValue.Count)
                        rc = true;
                    else
                    {
                        foreach (ListItemType val in internalValue)
                        {
                            if (persistedValue.Contains(val))
                                continue;
                            rc = true;
                            break;
                        }
                    }
                }
                return rc;
            }
        }

        /// <summary>
        /// Gets the value of the list's item at a given position
        /// </summary>
        /// <param name="position">The position</param>
        /// <returns></returns>
        public ListItemType GetItem(int position)
        {
            return InternalValue[position];
        }

        /// <summary>
        /// Gets the string value of the list's item at a given position
        /// </summary>
        /// <param name="position">The position</param>
        /// <returns></returns>
        public override string GetItemAsString(int position)
        {
            return MyListConverter.ConvertItemToString(GetItem(position));
        }

        /// <summary>
        /// Determines whether an item is in the list
        /// </summary>
        /// <param name="value">Value to be tested</param>
        /// <returns></returns>
        public bool Contains(ListItemType value)
        {
            return InternalValue.Contains(value);
        }

        /// <summary>
        /// Determines whether an item is in the list
        /// </summary>
        /// <param name="value">String to be tested</param>
        /// <returns></returns>
        public override bool ContainsAsString(string value)
        {
            bool rc = false;
            ListConverter.ConvertStringToItemResult csir = MyListConverter.ConvertStringToItem(value);
            if (csir.IsValid)
                rc = this.Contains(csir.Item);
            return rc;
        }

        /// <summary>
        /// Searches for the item with a given value and returns the zero-based index of 
        /// the first occurence within the Attribute
        /// </summary>
        /// <param name="value">The item value to be searched for</param>
        /// <returns></returns>
        public int IndexOf(ListItemType value)
        {
            return IndexOf(value, 0);
        }

        /// <summary>
        ///  Searches for the item with a given value and returns the zero-based index of 
        /// the first occurence within the Attribute. The search starts at a given position.
        /// </summary>
        /// <param name="value">The item value to be searched for</param>
        /// <param name="startIndex">The position at which the search is started</param>
        /// <returns></returns>
        public int IndexOf(ListItemType value, int startIndex)
        {
            return InternalValue.IndexOf(value, startIndex);
        }

        /// <summary>
        /// Searches for the item with a given value and returns the zero-based index of 
        /// the first occurence within the Attribute
        /// </summary>
        /// <param name="value">The item value to be searched for</param>
        /// <returns></returns>
        public override int IndexOfAsString(string value)
        {
            return IndexOfAsString(value, 0);
        }

        /// <summary>
        ///  Searches for the item with a given value and returns the zero-based index of 
        /// the first occurence within the Attribute. The search starts at a given position.
        /// </summary>
        /// <param name="value">The item value to be searched for</param>
        /// <param name="startIndex">The position at which the search is started</param>
        /// <returns></returns>
        public override int IndexOfAsString(string value, int startIndex)
        {
            int rc = _ReturnCodeItemNotFound; // Not found
            ListConverter.ConvertStringToItemResult csir = MyListConverter.ConvertStringToItem(value);
            if (csir.IsValid)
                rc = InternalValue.IndexOf(csir.Item, startIndex);
            return rc;
        }

        /// <summary>
        /// Changes internal value (default modification mode)
        /// </summary>
        /// <param name="value">The value to be added to the list</param>
        /// <seealso cref="Attribute.IsDirectMode"/>
        public void Add(ListItemType value)
        {
            Add(value, IsDirectMode);
        }

        /// <summary>
        /// Changes internal value (with explicitly specified modification mode)
        /// </summary>
        /// <param name="value">The value to be added to the list</param>
        /// <param name="applyToPersistedValue">If the modified must be applied to the persisted value
        /// too (direct modification).</param>
        public void Add(ListItemType value, bool applyToPersistedValue)
        {
            InternalValue.Add(value);
            if (applyToPersistedValue)
                PersistedValue.Add(value);
            NotifyValueChanged(this, applyToPersistedValue);
        }

        /// <summary>
        /// Changes internal value (default modification mode)
        /// </summary>
        /// <param name="position">The index at which the value will be inserted</param>
        /// <param name="value">The value to be added to the list</param>
        /// <seealso cref="Attribute.IsDirectMode"/>
        public void Insert(int position, ListItemType value)
        {
            Insert(position, value, IsDirectMode);
        }

        /// <summary>
        /// Changes internal value (with explicitly specified modification mode)
        /// </summary>
        /// <param name="position">The index at which the value will be inserted</param>
        /// <param name="value">The value to be added to the list</param>
        /// <param name="applyToPersistedValue">If the modified must be applied to the persisted value
        /// too (direct modification).</param>
        public void Insert(int position, ListItemType value, bool applyToPersistedValue)
        {
            InternalValue.Insert(position, value);
            if (applyToPersistedValue)
                PersistedValue.Insert(position, value);
            NotifyValueChanged(this);
        }

        /// <summary>
        /// Changes internal value (default modification mode)
        /// </summary>
        /// <param name="value">The value to be removed to the list</param>
        /// <seealso cref="Attribute.IsDirectMode"/>
        public void Remove(ListItemType value)
        {
            Remove(value, IsDirectMode);
        }

        /// <summary>
        /// Changes internal value (with explicitly specified modification mode)
        /// </summary>
        /// <param name="value">The value to be removed to the list</param>
        /// <param name="applyToPersistedValue">If the modified must be applied to the persisted value
        /// too (direct modification).</param>
        public void Remove(ListItemType value, bool applyToPersistedValue)
        {
            InternalValue.Remove(value);
            if (applyToPersistedValue)
                PersistedValue.Remove(value);
            NotifyValueChanged(this, applyToPersistedValue);
        }

        /// <summary>
        /// Removes all items from the list
        /// </summary>
        public void Clear()
        {
            Clear(IsDirectMode);
        }

        /// <summary>
        /// Removes all items from the list
        /// </summary>
        public void Clear(bool applyToPersistedValue)
        {
            InternalValue.Clear();
            if (applyToPersistedValue)
                PersistedValue.Clear();
            NotifyValueChanged(this);
        }

        /// <summary>
        /// Changes internal value (default modification mode)
        /// </summary>
        /// <param name="position">The position of the value to be removed from the list</param>
        /// <seealso cref="Attribute.IsDirectMode"/>
        public override void RemoveAt(int position)
        {
            RemoveAt(position, IsDirectMode);
        }

        /// <summary>
        /// Changes internal value (with explicitly specified modification mode)
        /// </summary>
        /// <param name="position">The position of the value to be removed from the list</param>
        /// <param name="applyToPersistedValue">If the modified must be applied to the persisted value
        /// too (direct modification).</param>
        public override void RemoveAt(int position, bool applyToPersistedValue)
        {
            InternalValue.RemoveAt(position);
            if (applyToPersistedValue)
                PersistedValue.RemoveAt(position);
            NotifyValueChanged(this);
        }

        /// <summary>
        /// Changes internal value (default modification mode)
        /// </summary>
        /// <param name="position">The position where the value is to be changed</param>
        /// <param name="value">The new value to be set into the list</param>
        /// <seealso cref="Attribute.IsDirectMode"/>
        public void SetItem(int position, ListItemType value)
        {
            SetItem(position, value, IsDirectMode);
        }

        /// <summary>
        /// Changes internal value (with explicitly specified modification mode)
        /// </summary>
        /// <param name="position">The position where the value is to be changed</param>
        /// <param name="value">The new value to be set into the list</param>
        /// <param name="applyToPersistedValue">If the modified must be applied to the persisted value
        /// too (direct modification).</param>
        public void SetItem(int position, ListItemType value, bool applyToPersistedValue)
        {
            ListItemType oldValue = InternalValue[position];
            if (!this.ItemsAreEqual(oldValue, value))
            {
                InternalValue[position] = value;
                if (applyToPersistedValue)
                    PersistedValue[position] = value;
                NotifyValueChanged(this);
            }
        }

        private ListConverter listConverter;

        /// <summary>
        /// Changes internal value
        /// </summary>
        /// <param name="sender">Object which called this method</param>
        /// <param name="listData">new list data</param>
        /// <exception cref="Exception">If the change is not possible</exception>
        protected bool ChangeValue(object sender, ListConverter.ListData listData)
        {
            bool needsChanges = true;
            if (listData.Append)
            {
                internalValue.AddRange(listData.Items);
                if (listData.Items.Count > 0)
                    NotifyValueChanged(sender);
            }
            else
            {
                needsChanges = this.ChangeValue(sender, listData.Items);
            }
            return needsChanges;
        }

        /// <summary>
        /// Changes internal value (with the persisted value set to the new value).
        /// </summary>
        /// <param name="sender">Object which called this method</param>
        /// <param name="newValue">new list items</param>
        /// <exception cref="Exception">If the change is not possible</exception>
        protected bool ChangeValue(object sender, IList<ListItemType> newValue)
        {
            return ChangeValue(sender, newValue, true);
        }

        /// <summary>
        /// Changes internal value.
        /// </summary>
        /// <param name="sender">Object which called this method</param>
        /// <param name="newValue">new list items</param>
        /// <param name="applyToPersistedValue">Indicates if the persisted value must be modified too (direct
        /// modification).</param>
        /// <exception cref="Exception">If the change is not possible</exception>
        protected bool ChangeValue(object sender, IList<ListItemType> newValue, bool applyToPersistedValue)
        {
            bool change;
            int oldCountItems;
            int newCountItems;
            int i;
            ListItemType oldItem;
            ListItemType newItem;

            change = true;
            oldCountItems = this.internalValue.Count;
            newCountItems = newValue.Count;
            if (oldCountItems == newCountItems)
            {
                change = false;
                for (i = 0; i < oldCountItems; i++)
                {
                    oldItem = this.internalValue[i];
                    newItem = newValue[i];
                    if (!this.ItemsAreEqual(oldItem, newItem))
                    {
                        change = true;
                        break;
                    }
                }
            }

            if (change)
            {
                foreach (ListItemType listItem in newValue)
                {
                    if (!IsInRange(listItem))
                    {
                        return false;
                    }
                }
            }

            if (change)
            {
                internalValue.Clear();
                internalValue.AddRange(newValue);
                if (applyToPersistedValue)
                {
                    persistedValue.Clear();
                    persistedValue.AddRange(newValue);
                }
                NotifyValueChanged(sender, applyToPersistedValue);
            }
            return true;
        }

        protected virtual bool IsInRange(ListItemType listItem)
        {
            if (!(RangeCheckRequired && (Range != null)))
                return true;

            return Range.IsInRange(listItem);
        }

        #region Public methods to support Attribute abstract class
        public override string AsHexString()
        {
            return Utilities._ConvertToHexString(AsString());
        }

        public override string PersistedValueAsHexString()
        {
            return Utilities._ConvertToHexString(PersistedValueAsString());
        }

        public override string AsString()
        {
            ListConverter.ListData ld = new ListConverter.ListData();
            ld.Items = InternalValue;
            return MyListConverter.ConvertListDataToString(ld);
        }

        public override string PersistedValueAsString()
        {
            ListConverter.ListData ld = new ListConverter.ListData();
            ld.Items = PersistedValue;
            return MyListConverter.ConvertListDataToString(ld);
        }

        public override object AsObject()
        {
            return InternalValue;
        }

        public override object PersistedValueAsObject()
        {
            return PersistedValue;
        }

        public override IList AsList()
        {
            return InternalValue;
        }

        public override IList PersistedValueAsList()
        {
            return PersistedValue;
        }
        #endregion

        #region Protected methods to support Attribute abstract class
        protected override bool From(object sender, object value)
        {
            bool success;

            IList<ListItemType> l = value as IList<ListItemType>;
            if (l != null)
            {
                success = this.ChangeValue(sender, l);
            }
            else
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}-{1} : bad method parameter \"{2}\" value.", this.GetType().FullName, "From", "value"));
            }
            return success;
        }

        protected override bool From(object sender, object value, bool applyToPersistedValue)
        {
            bool success;

            IList<ListItemType> l = value as IList<ListItemType>;
            if (l != null)
            {
                success = this.ChangeValue(sender, l, applyToPersistedValue);
            }
            else
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}-{1} : bad method parameter \"{2}\" value.", this.GetType().FullName, "From", "value"));
            }
            return success;
        }

        protected override bool FromString(object sender, string value)
        {
            return this.ChangeValueFromString(sender, value);
        }


        protected override bool FromString(object sender, string value, bool applyToPersistedValue)
        {
            return this.ChangeValueFromString(sender, value, applyToPersistedValue);
        }

        /// <summary>
        /// Changes internal value (with the persisted value set to the new value).
        /// </summary>
        /// <param name="sender">Object which called this method</param>
        /// <param name="value">new string value</param>
        /// <exception cref="Exception">If the change is not possible</exception>
        protected bool ChangeValueFromString(object sender, string value)
        {
            bool success = false;
            IList<ListItemType> newInternalValue;
            bool empty = false;

            empty = String.IsNullOrEmpty(value);

            if (!empty)
            {
                ListConverter.ListData ld = MyListConverter.ConvertStringToListData(value);
                if (ld.IsValid)
                {
                    if (ld.Append)
                    {
                        newInternalValue = new List<ListItemType>(internalValue);

                        foreach (ListItemType listItemType in ld.Items)
                        {
                            newInternalValue.Add(listItemType);
                        }
                    }
                    else
                    {
                        newInternalValue = ld.Items;
                    }

                    success = this.ChangeValue(sender, newInternalValue);
                }
            }
            else
            {
                newInternalValue = new List<ListItemType>();
                success = this.ChangeValue(sender, newInternalValue);
            }

            return success;
        }

        /// <summary>
        /// Changes internal value.
        /// </summary>
        /// <param name="sender">Object which called this method</param>
        /// <param name="value">new string value</param>
        /// <param name="applyToPersistedValue">Indicates if the persisted value must be modified too (direct
        /// modification).</param>
        /// <exception cref="Exception">If the change is not possible</exception>
        protected bool ChangeValueFromString(object sender, string value, bool applyToPersistedValue)
        {
            bool success = false;
            IList<ListItemType> newValue;
            bool empty = false;

            empty = String.IsNullOrEmpty(value);

            if (!empty)
            {
                ListConverter.ListData listData = MyListConverter.ConvertStringToListData(value);
                if (listData.IsValid)
                {
                    if (listData.Append)
                    {
                        newValue = new List<ListItemType>(this.internalValue);

                        foreach (ListItemType listItemType in listData.Items)
                        {
                            newValue.Add(listItemType);
                        }
                    }
                    else
                    {
                        newValue = listData.Items;
                    }

                    success = ChangeValue( sender, newValue, applyToPersistedValue);
                }
            }
            else
            {
                newValue = new List<ListItemType>();
                success = this.ChangeValue(sender, newValue, applyToPersistedValue);
            }

            return success;
        }

        protected override bool FromHexString(object sender, string value)
        {
            string str = Utilities._ConvertFromHexString(value);
            return FromString(sender, str);
        }


        protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
        {
            string str = Utilities._ConvertFromHexString(value);
            return FromString(sender, str, applyToPersistedValue);
        }
        #endregion

        #region Private fields and structures
        /// <summary>
        /// Current list value
        /// </summary>
        /// <remarks>
        /// This is the content of Attribute internal value
        /// </remarks>
        private List<ListItemType> internalValue = new List<ListItemType>();

        /// <summary>
        /// Engineering value of this attribute
        /// </summary>
        /// <remarks>
        /// This is the content of Attribute engineering value
        /// </remarks>
        private List<ListItemType> persistedValue = new List<ListItemType>();
        #endregion

        /// <summary>
        /// Tests wether the specified elements are equal (can be overriden by derived classes to
        /// accommodate a different equality predicate)
        /// </summary>
        /// <param name="item1">The first element to test</param>
        /// <param name="item2">The second element to test</param>
        public virtual bool ItemsAreEqual(ListItemType item1, ListItemType item2)
        {
            return item1.Equals(item2);
        }

        #region Private accessors
        private List<ListItemType> InternalValue
        {
            get => internalValue;
            set => internalValue = value;
        }

        private List<ListItemType> PersistedValue
        {
            get => persistedValue;
            set => persistedValue = value;
        }
        #endregion
    }
}
