/*
 * Holds an architecture element together with a UI owner identifier. Both values are set once in
 * the constructor and are only read back through the two properties.
 */
using System;
using ArchitectureLayer.Architecture;

namespace GUIManager.Architecture
{
    public class OwnerUI
    {
        private readonly IArchitectureElement owner;
        private readonly String uiOwnerId;

        /// <summary>
        /// Neither argument is checked, so either one may be stored as null.
        /// </summary>
        public OwnerUI(IArchitectureElement owner, String uiOwnerId)
        {
            this.owner = owner;
            this.uiOwnerId = uiOwnerId;
        }

        public String UIOwnerId
        {
            get
            {
                return uiOwnerId;
            }
        }

        public IArchitectureElement OwnerOfViews
        {
            get
            {
                return owner;
            }
        }
    }
}
