using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ProductDatabaseAccess
{
	/// <summary>
	/// Access to the PS3 product database: a tree of properties addressed by paths such as
	/// "Components\Dtms\&lt;appId&gt;\Languages\1033\Help", each holding a string value.
	/// The database is one text file, DatabaseFilePath, holding a line "path=value" for each property;
	/// the .ps3db files the loader adds or removes have the same form (lines starting with '#' and empty lines are skipped).
	/// </summary>
	public class ProductDataBaseAccess
	{
		private const char PATH_SEPARATOR = '\\';

		/// <summary>
		/// The database file: &lt;user application data&gt;\Zallanex Electric\PS3\ProductDatabase.txt
		/// </summary>
		private static string DatabaseFilePath
		{
			get {
				return Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zallanex Electric"), "PS3"), "ProductDatabase.txt");
			}
		}

		/// <summary>
		/// True when the operating system is 64 bits
		/// </summary>
		public static bool Is64Bit()
		{
			return Environment.Is64BitOperatingSystem;
		}

		/// <summary>
		/// Add (or replace) in the database the properties stored in a properties file
		/// </summary>
		/// <param name="propertiesFileName"></param>
		public void AddPropertiesFromFile(string propertiesFileName)
		{
			Dictionary<string, string> properties = load();
			foreach (KeyValuePair<string, string> property in readProperties(propertiesFileName)) {
				properties[property.Key] = property.Value;
			}
			save(properties);
		}

		/// <summary>
		/// Remove from the database the properties named in a properties file
		/// </summary>
		/// <param name="propertiesFileName"></param>
		public void RemovePropertiesFromFile(string propertiesFileName)
		{
			Dictionary<string, string> properties = load();
			foreach (KeyValuePair<string, string> property in readProperties(propertiesFileName)) {
				properties.Remove(property.Key);
			}
			save(properties);
		}

		/// <summary>
		/// Read the value of a property
		/// </summary>
		/// <returns>False if the property is not in the database</returns>
		public bool ReadPropertyValue(string path, ref string value)
		{
			string found;
			if (!load().TryGetValue(path, out found)) {
				return false;
			}
			value = found;
			return true;
		}

		/// <summary>
		/// Write the value of a property
		/// </summary>
		/// <returns>False if the database could not be written</returns>
		public bool WritePropertyValue(string path, string value)
		{
			Dictionary<string, string> properties = load();
			properties[path] = value;
			try {
				save(properties);
			} catch (IOException) {
				return false;
			} catch (UnauthorizedAccessException) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Properties (path and value) directly under a property
		/// </summary>
		/// <returns>Empty dictionary if no sub property found</returns>
		public Dictionary<string, string> GetSubProperties(string path)
		{
			Dictionary<string, string> subProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string prefix = path + PATH_SEPARATOR;
			foreach (KeyValuePair<string, string> property in load()) {
				if (property.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && property.Key.IndexOf(PATH_SEPARATOR, prefix.Length) < 0) {
					subProperties[property.Key] = property.Value;
				}
			}
			return subProperties;
		}

		/// <summary>
		/// Paths of the keys directly under a property (the properties holding sub properties)
		/// </summary>
		/// <returns>Empty list if no sub key found</returns>
		public List<string> GetSubPropertiesKeys(string path)
		{
			List<string> keys = new List<string>();
			string prefix = path + PATH_SEPARATOR;
			foreach (string propertyPath in load().Keys) {
				if (!propertyPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
					continue;
				}
				int end = propertyPath.IndexOf(PATH_SEPARATOR, prefix.Length);
				if (end < 0) {
					continue;
				}
				string key = propertyPath.Substring(0, end);
				if (!keys.Exists(k => string.Equals(k, key, StringComparison.OrdinalIgnoreCase))) {
					keys.Add(key);
				}
			}
			return keys;
		}

		private static Dictionary<string, string> load()
		{
			if (!File.Exists(DatabaseFilePath)) {
				return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			}
			return readProperties(DatabaseFilePath);
		}

		private static void save(Dictionary<string, string> properties)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(DatabaseFilePath));
			StringBuilder content = new StringBuilder();
			foreach (KeyValuePair<string, string> property in properties) {
				content.Append(property.Key).Append('=').Append(property.Value).AppendLine();
			}
			File.WriteAllText(DatabaseFilePath, content.ToString());
		}

		/// <summary>
		/// Read a properties file: one "path=value" a line
		/// </summary>
		private static Dictionary<string, string> readProperties(string fileName)
		{
			Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string[] lines = File.ReadAllLines(fileName);
			for (int i = 0; i < lines.Length; i++) {
				string line = lines[i].Trim();
				if (line.Length == 0 || line.StartsWith("#")) {
					continue;
				}
				int equal = line.IndexOf('=');
				if (equal <= 0) {
					throw new FormatException(fileName + " line " + (i + 1) + " : 'path=value' expected");
				}
				properties[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Trim();
			}
			return properties;
		}
	}
}
