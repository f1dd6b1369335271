namespace DtmCommonShared.Common
{
    /// <summary>
    /// How a parameter control is linked to its parameter. The files name the same link in several ways: the aliases share the value.
    /// </summary>
    public enum LinkParameterType
    {
        Unavailable,
        Parameter,
        Single,
        Basic,
        DNParameter,
        MVVMParameter,
        ParameterCode,
        CODE = ParameterCode,
        ParameterFullPath,
        DynamicLink,
        Exact,
        DiagnosticParameter,
        Diag = DiagnosticParameter,
        DigiView,
        IdentificationParameter,
        PERSISTED,
        ReadOnRequest,
        ValueOnly,
        Fixed,
        Label,
        ETHERNET_ADRESS,
    }
}
