using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Jigfdt.Fdt100;
using CommonTools.IO;
using JaldeMex.Cet.FrameDtm;
using KernelInterfaces.Architecture;
using TechnologicalKernel.DtmCore;

namespace TechnologicalKernel.Information
{
	/// <summary>
	/// The manager of the informations shared between the frame and the architecture layer: it is the architecture
	/// layer's remote information provider (domains "FDT" and "Cet.FrameDtm") and the CET property server of the DTM,
	/// whose properties are the informations of the architecture layer.
	/// </summary>
	public class InformationManager : FdtDtmInterfaceManager, IRemoteInformationProvider
	{
		public const string FDT_DOMAIN_ID = "FDT";
		public const string CET_FRAME_DOMAIN_ID = "Cet.FrameDtm";
		private const string IS_PS3_FDT = "IsPS3Fdt";
		private const string SHOW_HIDE_IDENTIFICATION_AREA = "Show/Hide identification area";
		private const string TOOL_IDENTIFICATION = "ToolIdentification";
		private const string PROPERTY_LIST = "PropertyList";

		private string dtmId;
		private ICetFrame cetFrame;
		private IInformationsProvider informationsProvider;
		private readonly Dictionary<string, Dictionary<string, ICetEventable>> subscribers = new Dictionary<string, Dictionary<string, ICetEventable>>();

		public InformationManager(IFdtContainer fdt, string systemTag, FdtDtmVersion fdtVersion, FilesManager filesManagerToUse)
			: base(fdt, systemTag, fdtVersion, filesManagerToUse)
		{
		}

		/// <summary>
		/// Sets the informations of the architecture layer, and tells it the FDT domain is there.
		/// </summary>
		public void SetInformationsProvider(IInformationsProvider provider)
		{
			this.informationsProvider = provider;
			if (provider != null)
			{
				provider.NotifyDomainAdded(FDT_DOMAIN_ID);
			}
		}

		#region CET frame

		/// <summary>
		/// Keeps the CET frame callback and the id the frame gives the DTM, and tells the architecture layer about the frame.
		/// </summary>
		public int SetFrameCallback(string dtmID, ICetFrame frameCallback)
		{
			this.dtmId = dtmID;
			this.cetFrame = frameCallback;

			if (this.servicesProvider != null)
			{
				bool isControlFrame = frameCallback is ZallanexPrivateControlInterface.Interop.ICetControlFrameModification;
				this.servicesProvider.ExecuteInternalService("SetFrameCallback", new object[] { new object[] { isControlFrame } });
			}
			if (this.informationsProvider != null)
			{
				// IsPS3Fdt, of the FDT domain told at Environment, is true from now on: the FDT domain is told again.
				this.informationsProvider.NotifyDomainAdded(FDT_DOMAIN_ID);
				this.informationsProvider.NotifyDomainAdded(CET_FRAME_DOMAIN_ID);
			}

			return (int)ICetLayerError.CET_FRM_ERR_OK;
		}

		public string GetDtmID()
		{
			return this.dtmId;
		}

		public ICetFrame GetCetFrame()
		{
			return this.cetFrame;
		}

		/// <summary>
		/// Returns a property of the DTM: an information of the architecture layer, or the list of them.
		/// </summary>
		public int GetProperty(string propID, out string value)
		{
			value = null;
			if (this.informationsProvider == null)
			{
				return (int)ICetLayerError.CET_FRM_ERR_NOT_FOUND;
			}

			value = propID == PROPERTY_LIST ? this.informationsProvider.GetInformationList() : this.informationsProvider.GetInformation(propID);
			return value == null ? (int)ICetLayerError.CET_FRM_ERR_NOT_FOUND : (int)ICetLayerError.CET_FRM_ERR_OK;
		}

		/// <summary>
		/// Registers a frame object to be told when the given property of the DTM changes.
		/// </summary>
		public int Subscribe(string targetID, string propID, ICetEventable target)
		{
			lock (this.subscribers)
			{
				if (!this.subscribers.ContainsKey(propID))
				{
					this.subscribers[propID] = new Dictionary<string, ICetEventable>();
				}
				this.subscribers[propID][targetID] = target;
			}
			if (this.informationsProvider != null)
			{
				this.informationsProvider.SubscribeToInformationChange(propID);
			}
			return (int)ICetLayerError.CET_FRM_ERR_OK;
		}

		public int Unsubscribe(string targetID, string propID)
		{
			lock (this.subscribers)
			{
				if (!this.subscribers.ContainsKey(propID) || !this.subscribers[propID].Remove(targetID))
				{
					return (int)ICetLayerError.CET_FRM_ERR_NOT_FOUND;
				}
				if (this.subscribers[propID].Count == 0)
				{
					this.subscribers.Remove(propID);
					if (this.informationsProvider != null)
					{
						this.informationsProvider.UnsubscribeToInformationChange(propID);
					}
				}
			}
			return (int)ICetLayerError.CET_FRM_ERR_OK;
		}

		/// <summary>
		/// An event of the frame: hands it to the architecture layer as a change of a "Cet.FrameDtm" information.
		/// </summary>
		public int Event(string sourceID, string eventID, string value)
		{
			if (this.informationsProvider == null)
			{
				return (int)ICetLayerError.CET_FRM_ERR_NOT_FOUND;
			}
			this.informationsProvider.NotifyARemoteInformationChanged(eventID, value, CET_FRAME_DOMAIN_ID);
			return (int)ICetLayerError.CET_FRM_ERR_OK;
		}

		#endregion CET frame

		#region IRemoteInformationProvider

		public string GetFdtDomainId()
		{
			return FDT_DOMAIN_ID;
		}

		public string GetRemoteInformation(string domainId, string infoId)
		{
			string value = null;
			if (domainId == FDT_DOMAIN_ID && infoId == IS_PS3_FDT)
			{
				value = (this.cetFrame != null).ToString();
			}
			else if (domainId == FDT_DOMAIN_ID || domainId == CET_FRAME_DOMAIN_ID)
			{
				// The other informations are properties of the CET frame.
				ICetPropertyServer frameProperties = this.cetFrame as ICetPropertyServer;
				if (frameProperties == null || frameProperties.GetProperty(infoId, out value) != (int)ICetLayerError.CET_FRM_ERR_OK)
				{
					value = null;
				}
			}
			return value;
		}

		public string GetRemoteInformationList(string domainId)
		{
			List<string> ids = new List<string>();
			if (domainId == FDT_DOMAIN_ID)
			{
				ids.Add(IS_PS3_FDT);
				ids.Add(SHOW_HIDE_IDENTIFICATION_AREA);
			}
			else if (domainId == CET_FRAME_DOMAIN_ID)
			{
				ids.Add(TOOL_IDENTIFICATION);
			}

			StringBuilder buffer = new StringBuilder();
			XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(false, buffer);
			writer.WriteStartElement("InformationList");
			foreach (string id in ids)
			{
				writer.WriteStartElement("Information");
				writer.WriteAttributeString("id", id);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
			return buffer.ToString();
		}

		public bool SubscribeToRemoteInformationChange(string domainId, string infoId)
		{
			return domainId == FDT_DOMAIN_ID || domainId == CET_FRAME_DOMAIN_ID;
		}

		public bool UnsubscribeToRemoteInformationChange(string domainId, string infoId)
		{
			return domainId == FDT_DOMAIN_ID || domainId == CET_FRAME_DOMAIN_ID;
		}

		/// <summary>
		/// An information of the architecture layer changed: tells the frame objects subscribed to it.
		/// </summary>
		public void NotifyInformationChanged(string infoId, string value)
		{
			List<ICetEventable> targets;
			lock (this.subscribers)
			{
				if (!this.subscribers.ContainsKey(infoId))
				{
					return;
				}
				targets = new List<ICetEventable>(this.subscribers[infoId].Values);
			}
			foreach (ICetEventable target in targets)
			{
				target.Event(this.dtmId, infoId, value);
			}
		}

		/// <summary>
		/// The list of informations of the architecture layer changed: tells the frame objects subscribed to the property list.
		/// </summary>
		public void NotifyInformationListChanged(string informationList)
		{
			this.NotifyInformationChanged(PROPERTY_LIST, informationList);
		}

		#endregion IRemoteInformationProvider
	}
}
