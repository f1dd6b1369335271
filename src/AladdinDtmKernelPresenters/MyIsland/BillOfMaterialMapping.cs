using System.Collections.Generic;
using System.Linq;
using ParametersManager.Valorizations.Attributes;
using DtmCommonShared;
namespace AladdinDtmKernelPresenters.MyIsland
{
    public class BillOfMaterialMapping
    {
        public BillOfMaterialMapping(string slotId)
        {
            this.SlotId = slotId;
            this.ParentAttributes = new List<IAttribute>();
            this.Attributes = new List<IAttribute>();
            this.MyAvatarBillOfMaterial = new List<BillOfMaterial>();
            this.MyAvatarBillOfMaterialInternal = new Dictionary<string, BillOfMaterial>();
        }

        /// <summary>
        /// the node from which we retrieve the information is the root of the AttributeValues
        /// for the current SlotId (i.e. not the root of the current Module).
        /// </summary>
        public string SlotId { get; set;}
        /// <summary>
        /// the current AttributeValues parent (equals to the EquipmentHolder root node).
        /// </summary>
        public string ParentSlotId { get; set; }
        /// <summary>
        /// Attributes from the EquipmentHolder module that we want to display
        /// </summary>
        public List<IAttribute> ParentAttributes { get; set; } 
        /// <summary>
        /// Attributes from the current module that we want to display
        /// </summary>
        public List<IAttribute> Attributes { get; set; }
        /// <summary>
        /// The list of avatar containing all the necessary information to display
        /// </summary>
        public List<BillOfMaterial> MyAvatarBillOfMaterial { get; set; }
        /// <summary>
        /// The list of avatar containing all the necessary information to display 
        /// </summary>
        internal Dictionary<string, BillOfMaterial> MyAvatarBillOfMaterialInternal { get; set; }
    }
}
