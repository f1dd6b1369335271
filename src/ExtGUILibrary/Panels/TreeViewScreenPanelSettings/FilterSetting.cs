using ExtGUILibrary.Common;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;

namespace ExtGUILibrary.Panels.TreeViewScreenPanelSettings
{
    /// <summary>
    /// Filter setting: describes a filter clause for filtering of correct / incorrect instances 
    ///                 browsed through a specific link.
    /// </summary>
    public sealed class FilterSetting
    {
        #region Interface

        public FilterSetting(string linkId, string filterAttributeId, string filterValue)
        {
            LinkId = linkId;
            FilterAttributeId = filterAttributeId;
            FilterValue = filterValue;
        }

        public string FilterAttributeId { get; private set; }    // filter attribute to consider
        public string FilterValue { get; private set; }          // to evaluate with filter attribute
        public string LinkId { get; private set; }               // link to which the attribute filter is applied

        //--
        public override bool Equals(object obj)
        {
            return ((obj != null)
                    && (obj is FilterSetting)
                    && (((FilterSetting)obj).LinkId == LinkId)
                    && (((FilterSetting)obj).FilterAttributeId == FilterAttributeId)
                    && (((FilterSetting)obj).FilterValue == FilterValue));
        }

        //--
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (LinkId != null ? LinkId.GetHashCode() : 0);
                hash = hash * 31 + (FilterAttributeId != null ? FilterAttributeId.GetHashCode() : 0);
                hash = hash * 31 + (FilterValue != null ? FilterValue.GetHashCode() : 0);
                return hash;
            }
        }

        #endregion
    } // FilterSetting
}
