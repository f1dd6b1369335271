namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// The system device (root of the device topology) as its devices and screens see it.
    /// </summary>
    public interface ISystemDevice
    {
        bool TopologyCreated { get; set; }

        event TopologyApplied TopologyApplied;

        bool IsLoadingTranslations { get; }

        bool IsPS3FDT();

        void PrepareForEditTopology(bool creationModeActivated);

        void ApplyTopology(bool activated);
    }
}
