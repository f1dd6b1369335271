/*
 * Adds nothing to AsynchronousService; the constructor only forwards the id and owner.
 */
namespace ArchitectureLayer.Services {
    public abstract class AsynchronousServiceSingle : AsynchronousService {
        protected AsynchronousServiceSingle(string serviceId, IServiceOwner serviceOwner)
            : base(serviceId, serviceOwner) {
        }
    }
}
