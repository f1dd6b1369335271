// Plain stand-in for an FDT frame application: the frame's store of a DTM instance (one text file).
using System.Collections.Generic;
using System.IO;
using Jigfdt.COMInterop;

namespace FdtFrame
{
	/// <summary>
	/// The property bag the frame hands to the DTM's Load and Save, kept in a file: one "name=value" pair, the value
	/// being the rest of the file.
	/// </summary>
	public class FilePropertyBag : UCOMIPropertyBag
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static FilePropertyBag FromFile(string path)
		{
			FilePropertyBag bag = new FilePropertyBag();
			string content = File.ReadAllText(path);
			int separator = content.IndexOf('=');
			bag.values[content.Substring(0, separator)] = content.Substring(separator + 1);
			return bag;
		}

		public void ToFile(string path)
		{
			foreach (KeyValuePair<string, object> pair in this.values)
			{
				File.WriteAllText(path, pair.Key + "=" + pair.Value);
			}
		}

		public void Read(string pszPropName, out object pVar, UCOMIErrorLog pErrorLog)
		{
			this.values.TryGetValue(pszPropName, out pVar);
		}

		public void Write(string pszPropName, ref object pVar)
		{
			this.values[pszPropName] = pVar;
		}
	}
}
