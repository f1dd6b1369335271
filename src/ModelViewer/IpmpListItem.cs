using System;
using ParametersManager.Architecture;

namespace ModelViewer
{
    public class IpmpListItem
    {
        /// <summary>
        /// ParametersManagerPort.
        /// </summary>
        private IParametersManagerPort parametersManagerPort;

        /// <summary>
        /// The name of the IParametersManagerPort.  
        /// </summary>
        private String name;

        /// <summary>
        /// Constructor of IpmpListItem.
        /// </summary>
        /// <param name="ipmp">
        /// An IParametersManagerPort.
        /// </param>
        public IpmpListItem(IParametersManagerPort ipmp)
        {
            parametersManagerPort = ipmp;
            name = ipmp.PMId;
        }

        /// <summary>
        /// Return IParametersManagerPort name.
        /// </summary>
        /// <returns>
        /// The name of the IParametersManagerPort.
        /// </returns>
        public override String ToString()
        {
            return name;
        }

        /// <summary>
        /// Clear the IParametersManagerPort.
        /// </summary>
        public void ClearPM()
        {
            parametersManagerPort = null;
        }

        /// <summary>
        /// The IParametersManagerPort.
        /// </summary>
        public IParametersManagerPort ParametersManagerPort
        {
            get { return parametersManagerPort; }
        }
    }
}
