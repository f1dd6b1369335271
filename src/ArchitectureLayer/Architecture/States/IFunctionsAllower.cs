using System.Collections.Generic;

namespace ArchitectureLayer.Architecture.States
{
    public interface IFunctionsAllower
    {
        /// <summary>
        /// Gets the list of the allowed functions
        /// </summary>
        List<Functions> AllowedFunctions
        {
            get;
        }

    }
}
