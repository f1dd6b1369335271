using ArchitectureLayer.Services;
using KernelInterfaces.Architecture;

namespace ArchitectureLayer.HMI
{
    /// <summary>
    /// Interface for IScreen extension
    /// </summary>
    public interface IDomainScreen : IScreen
    {
        /// <summary>
        /// Initialization of the component
        /// </summary>
        /// <param name="graphicalService">The graphical service</param>
        void Initialize(GraphicalService graphicalService);

        /// <summary>
        /// unload method
        /// <para>Call when the whole architecture is exiting porperly.</para>
        /// <para>No more messages should call any method but Removing and Unload when this method is called</para>
        /// <para>implementation should clean code and close all allocated resources</para>
        /// </summary>
        void Unload();

        /// <summary>
        /// Removing screen.
        /// <para>Data contains in screen is still available. It contains dedicated data of the screen.</para>
        /// <para>between two calls of Initialize/Removing, the screen design can change.</para>
        /// <para>A call to "Final screen closure" can just be simulated by removing screen</para>
        /// </summary>
        void Removing();
    }
}
