// Plain stand-in for the FDT interop assemblies (IDTMUIMessaging, the COM UI messaging contract between a DTM and its UI): called members only.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace IDTMUIMessaging
{
	/// <summary>A UI message crossing the COM boundary: the message object travels serialised as bytes.</summary>
	[Serializable]
	public class UIComMessage : IUIComMessage
	{
		private readonly byte[] serialisedData;

		public UIComMessage(object message)
		{
			byte[] bytes = message as byte[];
			if (bytes == null)
			{
				using (MemoryStream stream = new MemoryStream())
				{
					new BinaryFormatter().Serialize(stream, message);
					bytes = stream.ToArray();
				}
			}
			this.serialisedData = bytes;
		}

		public object GetSerialisedData()
		{
			return this.serialisedData;
		}

		public object Deserialize()
		{
			using (MemoryStream stream = new MemoryStream(this.serialisedData))
			{
				return new BinaryFormatter().Deserialize(stream);
			}
		}
	}
}
