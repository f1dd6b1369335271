/*
 * Base of the services kept by ServicesManager: it holds the id and owner under which a service is
 * registered and found again, a running flag that only subclasses set, and the kernel the manager
 * hands in through the write-only Kernel property.
 */
using KernelInterfaces.Architecture;
using ArchitectureLayer.Architecture;
namespace ArchitectureLayer.Services {
    public abstract class Service {
        protected string id;
        protected bool isRunning;
        protected IServiceOwner owner;
        protected ArchitectureLayer.Architecture.IKernel kernel;
        /// <summary>
        /// Starts true; only subclasses can change it, and outside code only reads it.
        /// </summary>
        protected bool checkAuthorization = true;
        protected Service(string serviceId, IServiceOwner serviceOwner) {
            this.id = serviceId;
            this.owner = serviceOwner;
            this.isRunning = false;
        }
        public string Id {
            set {
                // The manager keys its registries by the id at registration time, so changing it
                // afterwards does not move the service to the new key.
                id = value;
            }
            get {
                return id;
            }
        }
        public bool IsRunning {
            get {
                return this.isRunning;
            }
        }
        public IServiceOwner Owner {
            get {
                return this.owner;
            }
        }
        public ArchitectureLayer.Architecture.IKernel Kernel {
            set {
                kernel = value;
            }
        }
        public bool CheckAuthorization {
            get {
                return this.checkAuthorization;
            }
        }
    }
}
