/*
 * A flag set describing what changed in a dataset; each distinct value is one bit, so kinds
 * combine with |, and several names are aliases that share a value.
 */
namespace KernelInterfaces.Techno
{
    /// <summary>
    /// Kind of modification done on the dataset (combinable)
    /// </summary>
    [System.Flags]
    public enum TypeOfDatasetChange
    {
        /// <summary>
        /// All five zero-valued names mean that no bit is set; test for them by comparing the whole
        /// value with zero.
        /// </summary>
        NoChange = 0,
        None = NoChange,
        NONE = NoChange,
        NoDatasetChanged = NoChange,
        EmptyDataSet = NoChange,
        ParameterValues = 0x1,
        ModifiedValuesChange = ParameterValues,
        DataSetModified = 0x2,
        MODIFIED = DataSetModified,
        TotalTopologyCreation = 0x4,
        UI = 0x8,
        AvatarData = 0x10,
        TIFFile = 0x20,
        ContextFile = 0x40,
        DatasetToDevice = 0x80,
        APPLICATION_CONTEXT = 0x100,
        _Unknown = 0x200,
    }
}
