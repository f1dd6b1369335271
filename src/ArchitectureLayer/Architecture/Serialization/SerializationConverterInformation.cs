using System;

namespace ArchitectureLayer.Architecture.Serialization
{
    /// <summary>
    ///     This class manages converters that convert serializedData has read by an Architecture Element from an old
    ///     DataCompatibilityVersion to the current element's DataCompatibilityVersion.
    /// </summary>
    public class SerializationConverterInformation
    {
        #region Protected constants

        public const string _DEFAULT_VERSION = "1.0.0.0";

        #endregion

        #region Private constants

        private const string _VERSION_NOT_LOADABLE = "Converter.version (%1 or %2) is not loadable (%3)";

        #endregion

        #region Private attributes

        /// <summary>
        ///     Interface to call to converter a serialized Data.
        /// </summary>
        private ISerializationConverter converter;

        /// <summary>
        ///     Type of the converter we want to use.
        /// </summary>
        private string converterType = string.Empty;

        /// <summary>
        ///     Path ot file where converter has been implemented.
        /// </summary>
        private string converterAssemblyPath = string.Empty;

        /// <summary>
        ///     Previous version of DataCompatibilityVersion.
        /// </summary>
        private System.Version fromVersion = new System.Version(_DEFAULT_VERSION);

        /// <summary>
        ///     Current version of DataCompatibilityVersion.
        /// </summary>
        private System.Version toVersion = new System.Version(_DEFAULT_VERSION);

        // Mechanism to avoid loading converter each time we need it
        private bool converterNotLoadable = false;

        #endregion

        #region Constructors / Destructor

        /// <summary>
        ///     Constructor of the class.
        /// </summary>
        /// <param name="readConverterType">Type of the converter we want to use.</param>
        /// <param name="readConverterAssemblyPath">Path ot file where converter has been implemented.</param>
        /// <param name="readFromVersion">Previous version of DataCompatibilityVersion.</param>
        /// <param name="readToVersion">Current version of DataCompatibilityVersion.</param>
        public SerializationConverterInformation(string readConverterType, string readConverterAssemblyPath, string readFromVersion, string readToVersion)
        {
            converterType = readConverterType;
            converterAssemblyPath = readConverterAssemblyPath;
            try
            {
                fromVersion = new System.Version(readFromVersion);
                toVersion = new System.Version(readToVersion);
            }
            catch (Exception e)
            {
                throw new Exception(_VERSION_NOT_LOADABLE.Replace("%1", readFromVersion).Replace("%2", readToVersion).Replace("%3", e.Message));
            }
        }

        #endregion Constructors / Destructor

        #region Public functions

        /// <summary>
        ///     Loads the converter.
        /// </summary>
        /// <returns>Converters entry point: ISerializationConverter.</returns>
        public ISerializationConverter LoadConverter()
        {
            if (!converterNotLoadable)
            {
                if (converter == null)
                {
                    converter = Shared.CsUtils.InstanciateByReflection(converterAssemblyPath, converterType) as ISerializationConverter;
                    if (converter == null)
                    {
                        converterNotLoadable = true;
                    }
                }
            }
            else
            {
                converter = null;
            }
            return converter;
        }

        #endregion Public functions

        #region Public properties

        /// <summary>
        ///     Previous version of DataCompatibilityVersion.
        /// </summary>
        public System.Version FromVersion
        {
            get
            {
                return fromVersion;
            }
        }

        /// <summary>
        ///     Current version of DataCompatibilityVersion.
        /// </summary>
        public System.Version ToVersion
        {
            get
            {
                return toVersion;
            }
        }

        #endregion Public properties
    }
}
