using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using CommonTools.IO;

namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// Base of the convertors between the FDT/DTM XML formats and the internal (PS3) XML formats, one format a value of
	/// the convertor's format enum.
	/// </summary>
	public abstract class FdtDtmDataConvertor
	{
		protected readonly FilesManager filesManager;
		protected readonly string systemTag;

		protected FdtDtmDataConvertor(FilesManager filesManager, string systemTag)
		{
			this.filesManager = filesManager;
			this.systemTag = systemTag;
		}

		public string FromFdtDtmToPS3(List<string> inputs, Enum formatId)
		{
			return this.FromFdtDtmToPS3(formatId, inputs.ToArray());
		}

		public string FromFdtDtmToPS3(Enum formatId, params string[] inputs)
		{
			return this.ToPS3(formatId, inputs);
		}

		public string FromPS3ToFdtDtm(List<string> inputs, Enum formatId)
		{
			return this.FromPS3ToFdtDtm(formatId, inputs.ToArray());
		}

		public string FromPS3ToFdtDtm(Enum formatId, params string[] inputs)
		{
			return this.ToFdtDtm(formatId, inputs);
		}

		/// <summary>Builds the internal buffer of the given format from the FDT inputs.</summary>
		protected abstract string ToPS3(Enum formatId, string[] inputs);

		/// <summary>Builds the FDT buffer of the given format from the internal inputs.</summary>
		protected abstract string ToFdtDtm(Enum formatId, string[] inputs);

		/// <summary>Writes an element holding the given attributes (name, value, name, value...).</summary>
		protected static string WriteElement(string elementName, params string[] attributes)
		{
			StringBuilder buffer = new StringBuilder();
			XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(false, buffer);
			writer.WriteStartElement(elementName);
			for (int i = 0; i + 1 < attributes.Length; i += 2)
			{
				if (attributes[i + 1] != null)
				{
					writer.WriteAttributeString(attributes[i], attributes[i + 1]);
				}
			}
			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
			return buffer.ToString();
		}

		/// <summary>Reads an attribute of the first element of the given name (local name, any namespace).</summary>
		protected static string ReadAttribute(string xmlBuffer, string elementName, string attributeName)
		{
			XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(xmlBuffer, true, true, true);
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == elementName)
				{
					if (reader.MoveToFirstAttribute())
					{
						do
						{
							if (reader.LocalName == attributeName)
							{
								return reader.Value;
							}
						}
						while (reader.MoveToNextAttribute());
					}
					return null;
				}
			}
			return null;
		}
	}
}
