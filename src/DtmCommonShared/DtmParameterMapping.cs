using System.Collections.Generic;

namespace DtmCommonShared
{
    /// <summary>
    /// Class for Parameter Configuration
    /// </summary>
    public class ParameterMapping
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterMapping"/> class.
        /// </summary>
        public ParameterMapping()
        {
            this.EthernetParameters = new List<string>();
            this.SettingParameters = new List<string>();
            this.SettingIpParameters = new List<string>();
            this.SettingRadioParameters = new List<string>();
            this.SettingBitParameters = new List<string>();
            this.SettingBitMapping =
                new Dictionary<ushort, Dictionary<int, string>>();
            this.SettingFourBitsParameters = new List<string>();
            this.SettingFourBitsMapping =
                new Dictionary<ushort, Dictionary<int, string>>();
            this.UnitLengthParameters = new List<string>();
            this.UnitWeightParameters = new List<string>();
            this.UnitTempParameters = new List<string>();
            this.IPParameters = new List<string>();
            this.ParametersRequireContextFileUpdate = new List<string>();
        }

        /// <summary>
        /// Gets Ethernet Parameters
        /// </summary>
        public List<string> EthernetParameters { get; internal set; }

        /// <summary>
        /// Gets IP Parameters
        /// </summary>
        public List<string> IPParameters { get; internal set; }

        /// <summary>
        /// Gets Unit Length Parameters
        /// </summary>
        public List<string> UnitLengthParameters { get; internal set; }

        /// <summary>
        /// Gets Unit weight Parameters
        /// </summary>
        public List<string> UnitWeightParameters { get; internal set; }

        /// <summary>
        /// Gets unit temp parameters
        /// </summary>
        public List<string> UnitTempParameters { get; internal set; }

        /// <summary>
        /// Gets Setting Parameters
        /// </summary>
        public List<string> SettingParameters { get; internal set; }

        /// <summary>
        /// Gets Setting IP Parameters
        /// </summary>
        public List<string> SettingIpParameters { get; internal set; }

        /// <summary>
        /// Gets Setting Radio Parameters 
        /// </summary>
        public List<string> SettingRadioParameters { get; internal set; }

        /// <summary>
        /// Gets Setting Bit Parameters
        /// </summary>
        public List<string> SettingBitParameters { get; internal set; }

        /// <summary>
        /// Gets Setting four bits parameters
        /// </summary>
        public List<string> SettingFourBitsParameters { get; internal set; }

        /// <summary>
        /// Gets Setting bit mapping
        /// </summary>
        public Dictionary<ushort, Dictionary<int, string>> SettingBitMapping { get; internal set; }

        /// <summary>
        /// Gets Setting four bits mapping
        /// </summary>
        public Dictionary<ushort, Dictionary<int, string>> SettingFourBitsMapping { get; internal set; }

        /// <summary>
        /// Gets parameters which require that the context file be updated
        /// </summary>
        public List<string> ParametersRequireContextFileUpdate { get; internal set; }
    }

    /// <summary>
    /// Class for mapped parameter from address to parameter to be updated to IHM
    /// </summary>
    public class MappedParameter
    {
        /// <summary>
        /// Gets or sets pm id
        /// </summary>
        public string PmId { get; set; }

        /// <summary>
        /// Gets or sets address
        /// </summary>
        public ushort Address { get; set; }

        /// <summary>
        /// Gets or sets value
        /// </summary>
        public ushort Value { get; set; }

        /// <summary>
        /// Gets or sets status
        /// </summary>
        public bool Status { get; set; }
    }

}
