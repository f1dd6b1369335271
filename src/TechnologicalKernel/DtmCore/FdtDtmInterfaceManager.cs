using System;
using System.Globalization;
using Jigfdt.Fdt100;
using CommonTools.IO;
using KernelInterfaces.Architecture;

namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// Base of the managers sharing the FDT/DTM interface of the DTM: each one handles a part of the frame's calls,
	/// the external services and the events of the architecture layer, and reaches the architecture layer through
	/// its internal services.
	/// </summary>
	public abstract class FdtDtmInterfaceManager
	{
		/// <summary>The frame container of the DTM.</summary>
		protected IFdtContainer fdtContainer;

		/// <summary>The tag of the DTM instance in the frame.</summary>
		protected string systemTag;

		/// <summary>The FDT version of the frame.</summary>
		protected FdtDtmVersion fdtVersion;

		/// <summary>The files manager of the DTM.</summary>
		protected FilesManager filesManager;

		/// <summary>The culture used to format the values exchanged.</summary>
		protected CultureInfo defaultCulture = CultureInfo.InvariantCulture;

		/// <summary>The convertor between the FDT/DTM formats and the internal (PS3) formats.</summary>
		protected FdtDtmDataConvertor fdtDtmDataConvertor;

		/// <summary>The internal services of the architecture layer.</summary>
		internal IInternalServicesProvider servicesProvider;

		/// <summary>The messages executor of the architecture layer.</summary>
		protected IMessageExecutor akMessenger;

		protected FdtDtmInterfaceManager(IFdtContainer fdt, string systemTag, FdtDtmVersion fdtVersion, FilesManager filesManagerToUse)
		{
			this.fdtContainer = fdt;
			this.systemTag = systemTag;
			this.fdtVersion = fdtVersion;
			this.filesManager = filesManagerToUse;
		}

		/// <summary>The files manager of the DTM.</summary>
		public FilesManager FilesManager
		{
			get { return this.filesManager; }
		}

		public void SetIntServicesProvider(IInternalServicesProvider servicesProviderToUse)
		{
			this.servicesProvider = servicesProviderToUse;
		}

		public void SetAKMessnger(IMessageExecutor messenger)
		{
			this.akMessenger = messenger;
		}

		/// <summary>
		/// Executes an external service asked by the architecture layer.
		/// </summary>
		public virtual string ExecuteExternalService(string serviceId, string serviceArgs)
		{
			CoreManager._ThrowError(FdtDataError.MISSING_REQUIREMENT, "Unknown service : " + serviceId);
			return null;
		}

		/// <summary>
		/// Handles an event of the architecture layer.
		/// </summary>
		public virtual void OnEvent(string eventId, string eventArgs)
		{
			CoreManager._ThrowError(FdtDataError.MISSING_REQUIREMENT, "Unknow event : " + eventId);
		}

		/// <summary>
		/// Executes an internal service of the architecture layer.
		/// </summary>
		public string SendInternalService(string serviceId, string serviceArgs)
		{
			return this.servicesProvider.ExecuteInternalService(serviceId, serviceArgs);
		}
	}
}
