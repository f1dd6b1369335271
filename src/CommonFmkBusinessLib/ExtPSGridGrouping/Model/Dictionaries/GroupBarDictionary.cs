using System.Collections.Generic;
using CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Dictionaries
{
    public sealed class GroupBarDictionary
        : Dictionary<string, GroupBarSetting>
    {
        #region private constants

        private const string _DEFAULT_NODETYPEID = "Default";        

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public GroupBarDictionary() : base()
        {
             
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Append a new item.
        /// </summary>
        /// <param name="key">The item's key</param>
        /// <param name="value">The item's value</param>
        public new void Add(string key, GroupBarSetting value)
        {
            // If key exists already, the previous item is removed.
            if (base.ContainsKey(key))
            {
                Remove(key);
            }

            // Adds the new item.
            base.Add(key, value);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Indexes this instance with the specified key.
        /// </summary>
        public new GroupBarSetting this[string key]
        {
            get
            {
                GroupBarSetting groupBarSetting = null;
                
                string defaultKey = string.Empty;

                if (this.ContainsDefaultKey(key, out defaultKey))
                {
                    groupBarSetting = base[defaultKey];
                }
                else if (base.ContainsKey(key))
                {
                    groupBarSetting = base[key];
                }

                return groupBarSetting; 
            }
        }

        /// <summary>
        /// Determines whether [contains key] [the specified key].
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// 	<c>true</c> if [contains key] [the specified key]; otherwise, <c>false</c>.
        /// </returns>
        public new bool ContainsKey(string key)
        {
            string defaultKey;
            return (ContainsDefaultKey(key, out defaultKey) || base.ContainsKey(key));            
        }

        /// <summary>
        /// Determines whether the specified key contains default key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultKey">The default key.</param>
        /// <returns>
        ///   <c>true</c> if the specified key contains default key; otherwise, <c>false</c>.
        /// </returns>
        private bool ContainsDefaultKey(string key, out string defaultKey)
        {
            bool containsDefaultKey = false;
            defaultKey = string.Empty;

            if (string.IsNullOrEmpty(key) && base.ContainsKey(_DEFAULT_NODETYPEID))
            {
                containsDefaultKey = true;
                defaultKey = _DEFAULT_NODETYPEID;
            }

            return containsDefaultKey;
        }
        
        #endregion

    }
}
