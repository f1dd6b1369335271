using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml;
using CommonTools.IO;

namespace TechnologicalKernel.Shared
{
	/// <summary>
	/// Static helpers of the Technological kernel: XML readers and writers and loading by reflection.
	/// </summary>
	public static class CommonTools
	{
		/// <summary>
		/// Loads the assembly at the given path and instanciates its first concrete type implementing the given type.
		/// </summary>
		/// <param name="assemblyPath">The absolute path of the assembly.</param>
		/// <param name="typeToLoad">The interface or base class the instance must have.</param>
		/// <returns>The new instance.</returns>
		public static object InstanciateByReflection(string assemblyPath, Type typeToLoad)
		{
			Assembly assembly = Assembly.LoadFrom(assemblyPath);

			foreach (Type type in assembly.GetTypes())
			{
				if (typeToLoad.IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type.GetConstructor(Type.EmptyTypes) != null)
				{
					return Activator.CreateInstance(type);
				}
			}

			throw new TypeLoadException("No type implementing '" + typeToLoad.FullName + "' in '" + assemblyPath + "'.");
		}

		/// <summary>
		/// Creates a reader on an XML buffer, validated against the given schemas when asked.
		/// </summary>
		public static XmlReader CreateXmlReader(bool validate, string xmlBuffer, bool ignoreComments, bool ignoreWhiteSpace, bool ignoreProcessingInstruction, params string[] absolutSchemaPath)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = ignoreComments;
			settings.IgnoreWhitespace = ignoreWhiteSpace;
			settings.IgnoreProcessingInstructions = ignoreProcessingInstruction;

			if (validate && absolutSchemaPath != null && absolutSchemaPath.Length > 0)
			{
				foreach (string schemaPath in absolutSchemaPath)
				{
					settings.Schemas.Add(null, schemaPath);
				}
				settings.ValidationType = ValidationType.Schema;
			}

			return XmlReader.Create(new System.IO.StringReader(xmlBuffer), settings);
		}

		/// <summary>
		/// Creates a reader on an XML buffer (no validation).
		/// </summary>
		public static XmlReader CreateXmlReader(string xmlBuffer, bool ignoreComments, bool ignoreWhiteSpace, bool ignoreProcessingInstruction, params string[] absolutSchemaPath)
		{
			return Tools.Xml.Reading.CreateXmlReader(xmlBuffer, ignoreComments, ignoreWhiteSpace, ignoreProcessingInstruction, absolutSchemaPath);
		}

		/// <summary>
		/// Creates a reader on an XML buffer, validated when the files manager's data folder is not zipped.
		/// </summary>
		public static XmlReader CreateXmlReader(IFilesManager filesManager, string xmlBuffer, bool ignoreComments, bool ignoreWhiteSpace, bool ignoreProcessingInstruction, params string[] absolutSchemaPath)
		{
			return Tools.Xml.Reading.CreateXmlReader(filesManager, xmlBuffer, ignoreComments, ignoreWhiteSpace, ignoreProcessingInstruction, absolutSchemaPath);
		}

		/// <summary>
		/// Creates a writer filling the given buffer, without XML declaration.
		/// </summary>
		public static XmlWriter CreateXmlWriter(bool indent, StringBuilder output)
		{
			return Tools.Xml.Writing.CreateXmlWriter(indent, true, output);
		}

		/// <summary>
		/// Starts a document with its root element and namespace declarations.
		/// </summary>
		public static void StartBuffer(XmlWriter writer, string rootName, string documentNameSpace, params KeyValuePair<string, string>[] namespaces)
		{
			Tools.Xml.Writing.StartBuffer(writer, rootName, documentNameSpace, namespaces);
		}

		/// <summary>
		/// Closes the root element and the document.
		/// </summary>
		public static void CloseBuffer(XmlWriter writer)
		{
			Tools.Xml.Writing.CloseBuffer(writer);
		}
	}
}
