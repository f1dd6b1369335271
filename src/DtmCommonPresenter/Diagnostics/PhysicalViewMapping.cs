/*
 * Holds one slot's diagnostic mapping: its id, a parent slot id, attributes, a public list of
 * physical view entries and an internal string-keyed dictionary of PhysicalViewInfo.
 */
using DtmCommonShared;
using ParametersManager.Valorizations.Attributes;
using System.Collections.Generic;

namespace DtmCommonPresenter.Diagnostics
{
    public class PhysicalViewMapping
    {
        public PhysicalViewMapping(string slotId)
        {
            // All three collections start empty, so callers can add to them right away;
            // ParentSlotId stays null until assigned.
            this.SlotId = slotId;
            this.Attributes = new List<IAttribute>();
            this.PhysicalInfoList = new List<PhysicalViewInfo>();
            this.PhyscialViewInternal = new Dictionary<string, PhysicalViewInfo>();
        }

        public string SlotId { get; set; }

        public string ParentSlotId { get; set; }

        public List<IAttribute> Attributes { get; set; }

        public List<PhysicalViewInfo> PhysicalInfoList { get; set; }

        internal Dictionary<string, PhysicalViewInfo> PhyscialViewInternal { get; set; }
    }
}
