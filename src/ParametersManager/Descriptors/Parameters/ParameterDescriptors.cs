using ParametersManager.Descriptors.Attributes;

namespace ParametersManager.Descriptors.Parameters
{
    /// <summary>A collection of <see cref="IParameterDescriptor"/>.
    /// </summary>
    /// <example>
    /// Initializes a <see cref="IParameterDescriptors"/>.<br/>
    /// <code>
    /// IParameterDescriptorsManager paramDescriptorsManager;
    /// paramDescriptorsManager = new IParameterDescriptorsManager();
    /// paramDescriptorsManager.Init();
    /// </code>
    /// </example>
    internal class ParameterDescriptors: DescriptorsList<IParameterDescriptor>
    {
        #region Construction and initialization
            /// <summary>Initializes a new instance of the <see cref="ParameterDescriptors"/> class.
            /// </summary>
            public ParameterDescriptors() : base()
        {
        }
        #endregion
    }
}
