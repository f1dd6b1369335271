/*
 * Holds an ordered list of SettingsGroup objects behind the non-generic IList interface and raises
 * events when groups are added, inserted or removed. It can also walk each group's parameter items
 * and nested subgroups to push a selection state down and report whether everything was already
 * selected. Three ExpandableObjectConverter subclasses let a property grid expand parameter items,
 * settings groups and the collection itself into their own properties, each with a short text
 * label in place of the default string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace HMIDeviceLibrary.TopologyPanel.TopologyControl
{
    /// <summary>
    /// The attribute lets a property grid show this collection as an expandable node whose children
    /// come from its own properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DeviceSettingsCollection : IList
    {
        /// <summary>
        /// Every IList member casts with "as SettingsGroup", so a value of any other type is
        /// stored, searched for or removed as null.
        /// </summary>
        protected List<SettingsGroup> settingsGroup2List;

        private TopologyControl owner;

        public event EventHandler SettingsGroupAdded;
        public event EventHandler SettingsGroupRemoved;

        internal DeviceSettingsCollection()
            : base()
        {
            settingsGroup2List = new List<SettingsGroup>();
        }

        #region Implementation of IList

        /// <summary>
        /// The returned index is the new item's position: adding to an empty collection gives 0,
        /// and a third add gives 2.
        /// </summary>
        public int Add(object value)
        {
            settingsGroup2List.Add(value as SettingsGroup);
            OnSettingsGroupAdded();
            return settingsGroup2List.Count - 1;
        }

        /// <summary>
        /// Clears the list without raising SettingsGroupRemoved.
        /// </summary>
        public void Clear()
        {
            settingsGroup2List.Clear();
        }

        public bool Contains(object value)
        {
            return settingsGroup2List.Contains(value as SettingsGroup);
        }

        public int IndexOf(object value)
        {
            return settingsGroup2List.IndexOf(value as SettingsGroup);
        }

        /// <summary>
        /// Insert raises the same event as Add, so a handler cannot tell an append from an
        /// insertion.
        /// </summary>
        public void Insert(int index, object value)
        {
            settingsGroup2List.Insert(index, value as SettingsGroup);
            OnSettingsGroupAdded();
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// SettingsGroupRemoved fires even when the value was not found and nothing was removed.
        /// </summary>
        public void Remove(object value)
        {
            settingsGroup2List.Remove(value as SettingsGroup);
            OnSettingsGroupRemoved();
        }

        public void RemoveAt(int index)
        {
            settingsGroup2List.RemoveAt(index);
            OnSettingsGroupRemoved();
        }

        /// <summary>
        /// Assigning through either indexer replaces an entry without raising any event.
        /// </summary>
        public virtual SettingsGroup this[int index]
        {
            get
            {
                return settingsGroup2List[index];
            }
            set
            {
                settingsGroup2List[index] = value;
            }
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                return settingsGroup2List[index];
            }
            set
            {
                settingsGroup2List[index] = value as SettingsGroup;
            }
        }

        #endregion

        #region Implementation of ICollection

        /// <summary>
        /// Copies into a temporary typed array first; Array.Copy then throws if the destination is
        /// too short from index or cannot hold SettingsGroup values.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            SettingsGroup[] tmp = new SettingsGroup[this.Count];
            for (int i = 0; i < this.Count; i++)
            {
                tmp[i] = settingsGroup2List[i];
            }
            Array.Copy(tmp, 0, array, index, Count);
        }

        public int Count
        {
            get
            {
                return settingsGroup2List.Count;
            }
        }

        #endregion

        #region Implementation of ICollection

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The collection itself is the lock object.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        #endregion

        #region Implementation of IEnumerable

        public IEnumerator GetEnumerator()
        {
            return settingsGroup2List.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// The null check skips raising the event when nothing is subscribed.
        /// </summary>
        protected virtual void OnSettingsGroupAdded()
        {
            if (SettingsGroupAdded != null)
            {
                SettingsGroupAdded(this, EventArgs.Empty);
            }
        }

        protected virtual void OnSettingsGroupRemoved()
        {
            if (SettingsGroupRemoved != null)
                SettingsGroupRemoved(this, EventArgs.Empty);
        }

        /// <summary>
        /// Selects every group by passing true for each one. The loop has no early exit, so all
        /// groups are updated even after one reports false. The result is true only if every group
        /// was already fully selected, and true for an empty collection.
        /// </summary>
        public bool UpdateTheSelectionStateOfSettingsGroup()
        {
            bool isAllSelected = true;
            foreach (SettingsGroup settingsGroup in settingsGroup2List)
            {
                if (!UpdateSettingsGroup(settingsGroup, true))
                    isAllSelected = false;
            }

            return isAllSelected;
        }

        /// <summary>
        /// Each item's IsValueSelected is read before UpdateSelectionState changes it, so the
        /// result describes the state before the update. The state argument is applied only to this
        /// group's own items. Each subgroup instead receives the running isAllSelected value. For
        /// example, if the items are all selected and subgroup A returns false, A was given true
        /// but the next subgroup B receives false.
        /// </summary>
        public  bool UpdateSettingsGroup(SettingsGroup settingsGroup, bool state)
        {

            bool isAllSelected = true;
            
            foreach (ParameterItem item in settingsGroup.ParameterItemsList)
            {
                if (isAllSelected && !item.IsValueSelected())
                {
                    isAllSelected = false;
                }
                item.UpdateSelectionState(state);
            }

            foreach (SettingsGroup subSettingsGroup in settingsGroup.SubSettingsGroupsCollection)
            {
                if (!UpdateSettingsGroup(subSettingsGroup, isAllSelected))
                    isAllSelected = false;
            }

            return isAllSelected;
        }
    }

    /// <summary>
    /// Gives a ParameterItem a one-line summary in a property grid and expands it into its own
    /// properties.
    /// </summary>
    internal class ParameterItemPropertyConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            object returnValue = null;
            // The cast runs before destType is checked, so any value that is not a ParameterItem
            // throws InvalidCastException whatever the target type.
            ParameterItem item = (ParameterItem)value;

            if (destType == typeof(string))
            {
                if (culture == null)
                {
                    culture = System.Globalization.CultureInfo.CurrentCulture;
                }
                // string.Join treats the trailing null as empty, so the text ends with the
                // separator. With DescriptionName "Speed" and list separator "," the result starts
                // "Speed, " and ends ", ".
                returnValue = string.Join(culture.TextInfo.ListSeparator + " ", new string[] {
                    item.DescriptionName, item.EditControlType.ToString(), null});
            }
            else
            {
                returnValue = base.ConvertTo(context, culture, value, destType);
            }
            return returnValue;
        }

        /// <summary>
        /// Returning false means the grid does not rebuild the object from edited sub-property
        /// values; edits go straight to the existing instance.
        /// </summary>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Expansion lists the value's own properties, filtered by the attributes the grid
        /// supplies.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes);
        }

        /// <summary>
        /// Strings are reported as convertible, but ConvertFrom is not overridden, so the
        /// conversion itself is left to the inherited ConvertFrom.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            bool returnValue = sourceType == typeof(string);
            if (!returnValue)
            {
                returnValue = base.CanConvertFrom(context, sourceType);
            }
            return returnValue;
        }
    }
    /// <summary>
    /// Shows a fixed label for a SettingsGroup; other values or target types fall through to the
    /// base converter.
    /// </summary>
    internal class SettingsGroupCollectionConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is SettingsGroup)
            {
                return "Settings group properties";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }

    /// <summary>
    /// Shows a fixed label for a DeviceSettingsCollection in place of the default type name, and
    /// expands its public properties the same way.
    /// </summary>
    internal class DeviceSettingsCollectionConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is DeviceSettingsCollection)
            {
                return "Device Settings properties";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
          return TypeDescriptor.GetProperties(value, attributes);
        }
    }
}
