/*
 * Enumerates function identifiers numbered from zero in declaration order, ending with one alias.
 */
namespace ArchitectureLayer.Architecture.States
{
    public enum Functions
    {
        ArchiLayer_Initialize,
        ArchiLayer_GetInformationProvider,
        ArchiLayer_GetServiceProvider,
        ArchiLayer_GetDataToSave,
        ArchiLayer_SetDataToLoad,
        ArchiLayer_PrepareToRelease,
        ArchiLayer_UpdateDynamicModules,
        IInternalServicesProvider_ExecuteInternalService,
        IInternalServicesProvider_GetGraphicalServiceScreen,
        IServicesManager_StartDomainAction,
        /// <summary>
        /// Shares ArchiLayer_GetDataToSave's value, so ToString may print either name.
        /// </summary>
        Save = ArchiLayer_GetDataToSave
    }
}
