using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    [Serializable]
    public class GroupBarInfoDictionary : GUILibraryInterfaces.DataObjects.Common.SerializableDictionary<string, GroupBarSettingInfo>
    {
        /// <summary>
        /// Represention default data type text "Default"
        /// </summary>
        private const string _DEFAULT_NODETYPEID = "Default";

        #region Serialization constructor
        public GroupBarInfoDictionary() : base()
        {
        }

        protected GroupBarInfoDictionary(SerializationInfo info,
                StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        /// <summary>
        /// Adds a new dictionary element
        /// </summary>
        /// <param name="key">element key</param>
        /// <param name="value">element value</param>
        /// <remarks>Reimplement to avoid exception when the element to be added is already contained in the dictionary</remarks>
        public new void Add(string key, GroupBarSettingInfo value)
        {
            if(base.ContainsKey(key))
            {
                this.Remove(key);
            }
            base.Add(key, value);
        }

        /// <summary>
        /// Gets a dictionary element by its key
        /// </summary>
        /// <param name="key">element key</param>
        /// <value>element value</value>
        /// <returns>If the specified key doesn't exist then return the default groupbar.</returns>
        public new GroupBarSettingInfo this[string key]
        {
            get 
            {
                GroupBarSettingInfo oGroupBar = null;
                string strDefaultKey = string.Empty;
                if (ContainsDefaultKey(key, out strDefaultKey))
                {
                    oGroupBar = base[strDefaultKey];
                }
                else if (base.ContainsKey(key))
                {
                    oGroupBar = base[key];
                }
                return oGroupBar; 
            }
        }

        public new bool ContainsKey(string key)
        {
            string strDefaultKey;
            return ContainsDefaultKey(key, out strDefaultKey) || base.ContainsKey(key);
        }

        /// <summary>
        /// Checks wether the default data type is in the collection
        /// </summary>
        /// <param name="key">the key to verify</param>
        /// <param name="defaultKey">out parameter of the default key</param>
        /// <returns><c><value>true</value></c> if the dictionary contains the default key, <c><value>false</value></c> otherwise</returns>
        private bool ContainsDefaultKey(string key, out string defaultKey)
        {
            bool bResult = false;
            defaultKey = string.Empty;
            if(string.IsNullOrEmpty(key) && base.ContainsKey(_DEFAULT_NODETYPEID))
            {
                bResult = true;
                defaultKey = _DEFAULT_NODETYPEID;
            }
            return bResult;
        }
    }
}
