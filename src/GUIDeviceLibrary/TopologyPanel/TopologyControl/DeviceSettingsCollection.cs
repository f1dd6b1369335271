using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace GUIDeviceLibrary.TopologyPanel.TopologyControl
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DeviceSettingsCollection : IList
    {
        #region Properties
        protected List<SettingsGroup> settingsGroup2List;
        #endregion //Properties

        #region Events

        public event EventHandler SettingsGroupAdded;

        public event EventHandler SettingsGroupRemoved;

        #endregion

        #region Constructor
        internal DeviceSettingsCollection()
        {
            settingsGroup2List = new List<SettingsGroup>();
        }
        #endregion


        #region IList Members

        public int Add(object value)
        {
            settingsGroup2List.Add(value as SettingsGroup);
            OnSettingsGroupAdded();
            return settingsGroup2List.Count - 1;
        }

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

        public void Insert(int index, object value)
        {
            settingsGroup2List.Insert(index, value as SettingsGroup);
            OnSettingsGroupAdded();
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Remove(object value)
        {
            settingsGroup2List.IndexOf(value as SettingsGroup);
            settingsGroup2List.Remove(value as SettingsGroup);
            OnSettingsGroupRemoved();
        }

        public void RemoveAt(int index)
        {
            settingsGroup2List.RemoveAt(index);
            OnSettingsGroupRemoved();
        }

        public virtual SettingsGroup this[int index]
        {
            get { return settingsGroup2List[index]; }
            set { settingsGroup2List[index] = value; }
        }

        object IList.this[int index]
        {
            get { return settingsGroup2List[index]; }
            set { settingsGroup2List[index] = value as SettingsGroup; }
        }
        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            // Must use a temp array for manipulation in here, because we don't have strong enough 
            // type information on the passed in array.
            SettingsGroup[] Array = new SettingsGroup[Count];
            for (int I = 0; I < Count; I++)
                Array[I] = settingsGroup2List[I];
            // now that we have a copy, blast it into the outgoing array.
            System.Array.Copy(Array, 0, array, index, Count);
        }

        public int Count
        {
            get { return settingsGroup2List.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return settingsGroup2List.GetEnumerator();
        }



        #endregion

        protected virtual void OnSettingsGroupAdded()
        {
            if (SettingsGroupAdded != null)
                SettingsGroupAdded(this, EventArgs.Empty);
        }

        protected virtual void OnSettingsGroupRemoved()
        {
            if (SettingsGroupRemoved != null)
                SettingsGroupRemoved(this, EventArgs.Empty);
        }

        /// <summary>
        /// Update the state of all readable parameters within all Settings Group
        /// </summary>
        /// <returns>return true if all distinct parameters have their value selected</returns>
        public bool UpdateTheSelectionStateOfSettingsGroup()
        {
            bool allValuesSelected = true;
            foreach (SettingsGroup group in this.settingsGroup2List)
            {
                if (!UpdateSettingsGroup(group, true)) { allValuesSelected = false; }
            }
            return allValuesSelected;
        }

        /// <summary>
        /// Update the state of readable parameters within a Settings Group
        /// </summary>
        /// <param name="settingsGroup"> Settings Group to update</param>
        /// <param name="state">state used to update the selected state of readable parameters</param>
        /// <returns>return true if all distinct parameters of the settings group have their value selected</returns>
        public bool UpdateSettingsGroup(SettingsGroup settingsGroup, bool state)
        {
            bool allValuesSelected = true;
            foreach (ParameterItem parameter in settingsGroup.ParameterItemsList)
            {
                if (allValuesSelected && !parameter.IsValueSelected()) { allValuesSelected = false; }
                parameter.UpdateSelectionState(state);
            }
            foreach (SettingsGroup group in settingsGroup.SubSettingsGroupsCollection)
            {
                if (!UpdateSettingsGroup(group, allValuesSelected)) { allValuesSelected = false; }
            }
            return allValuesSelected;
        }
    }
}
