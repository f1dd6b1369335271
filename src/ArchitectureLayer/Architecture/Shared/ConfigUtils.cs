/*
 * Reads key/value settings from the .config file that belongs to an assembly, and looks up single
 * values with a fallback. GetAssemblySettings finds the config file's path through
 * ConfigurationManager, loads that file as raw XML and collects the add and setting entries found
 * under appSettings and userSettings into one collection. GetAssemblySettingOrDefault puts a
 * default value on top of that collection. GetDTMThreadingModel finds a loaded RuntimeFrame.dll
 * and reads its DTMThreadingModel key through the same path.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace ArchitectureLayer.Architecture.Shared
{
    /// <summary>
    /// Provides helpers to manage settings from a .config file.
    /// </summary>
    public class ConfigUtils
    {
        /// <summary>Obtains the assembly settings from the .config file associated to an assembly.
        /// The .config can be located in any folder that is in the path environment of the PC.
        /// </summary>
        /// <param name="assemblyPath">The path of the assembly.</param>
        /// <returns>The key-value pairs in the assembly file.</returns>
        public static KeyValueConfigurationCollection GetAssemblySettings(string assemblyPath)
        {
            XmlDocument appConfig = new XmlDocument();
            // With no resolver, external resources such as DTDs or entities referenced by the file
            // are not fetched while it loads.
            appConfig.XmlResolver = null;
            try
            {
                // The configuration object is used only to get the file path; the file itself is
                // then parsed as plain XML, so any section layout can be read. An XmlException
                // from malformed XML is not caught and reaches the caller.
                System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(assemblyPath);
                appConfig.Load(configuration.FilePath);
            }
            catch (ConfigurationErrorsException)
            {
                // Null, not an empty collection, tells callers the file could not be opened, so
                // GetAssemblySettingOrDefault falls back to its default.
                return null;
            }
            catch (FileNotFoundException)
            {
                return null;
            }

            KeyValueConfigurationCollection keyValueCollection = new KeyValueConfigurationCollection();
            foreach (string assemblyType in new string[] { "appSettings", "userSettings" })
            {
                // The descendant search returns the first matching element anywhere below
                // configuration. For userSettings this is the section wrapper, whose children are
                // per-class groups, so its entries are reached through the grandchild branch
                // below.
                XmlNode assemblyTypeNode = appConfig.SelectSingleNode("//configuration//" + assemblyType);
                if (assemblyTypeNode != null && assemblyTypeNode.HasChildNodes)
                {
                    foreach (XmlNode assemblyTypeChildNode in assemblyTypeNode.ChildNodes)
                    {
                        // Key and value are taken by attribute position, not by attribute name.
                        // For example, add key="A" value="1" gives A=1, but add value="1" key="A"
                        // gives the key "1". The element name is compared without regard to case.
                        if (string.Compare(assemblyTypeChildNode.Name, "add", true) == 0 && assemblyTypeChildNode.Attributes.Count > 1)
                        {
                            keyValueCollection.Add(
                                assemblyTypeChildNode.Attributes[0].Value,
                                assemblyTypeChildNode.Attributes[1].Value);
                        }
                        else if (assemblyTypeChildNode.HasChildNodes)
                        {
                            foreach (XmlNode assemblyTypeGrandChild in assemblyTypeChildNode.ChildNodes)
                            {
                                if (assemblyTypeGrandChild != null)
                                {
                                    // For a setting with name="X" and a child value element
                                    // holding y, the key is the first attribute and the value is
                                    // the element's inner text, "y".
                                    if (string.Compare(assemblyTypeGrandChild.Name, "setting", true) == 0)
                                    {
                                        if (assemblyTypeGrandChild.Attributes.Count > 0)
                                        {
                                            keyValueCollection.Add(
                                                assemblyTypeGrandChild.Attributes[0].Value,
                                                assemblyTypeGrandChild.InnerText);
                                        }
                                    }
                                    else if (string.Compare(assemblyTypeGrandChild.Name, "add", true) == 0 && assemblyTypeGrandChild.Attributes.Count > 1)
                                    {
                                        keyValueCollection.Add(
                                            assemblyTypeGrandChild.Attributes[0].Value,
                                            assemblyTypeGrandChild.Attributes[1].Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return keyValueCollection;
        }

        /// <summary>Obtains the assembly setting value.
        /// </summary>
        /// <param name="assemblyPath">The path of the assembly.</param>
        /// <param name="assemblySettingKey">The name of the assembly setting.</param>
        /// <param name="assemblySettingDefaultValue">The default value of the assembly setting.</param>
        /// <returns>The value of the assembly setting.</returns>
        public static string GetAssemblySettingOrDefault(
            string assemblyPath,
            string assemblySettingKey,
            string assemblySettingDefaultValue)
        {
            string value = assemblySettingDefaultValue;

            KeyValueConfigurationCollection keyValueCollection =
                ConfigUtils.GetAssemblySettings(assemblyPath);

            if (keyValueCollection != null)
            {
                // The indexer gives null for an absent key, which leaves the default in place.
                KeyValueConfigurationElement keyValue = keyValueCollection[assemblySettingKey];
                if (keyValue != null)
                {
                    value = keyValue.Value;
                }
            }

            return value;
        }

        /// <summary>Obtains the DTM threading model value.
        /// </summary>
        /// <returns>The value of the DTM threading model configuration.</returns>
        public static string GetDTMThreadingModel()
        {
            // This default is returned when no RuntimeFrame.dll is loaded or when its config file
            // has no DTMThreadingModel key.
            string threadingModel = "sharedThread";

            string runtimeFrameAssemblyLocation = string.Empty;
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly loadedAssembly in loadedAssemblies)
            {
                try
                {
                    // The file name is matched at the end of the full path, without regard to
                    // case, using the invariant culture.
                    if (loadedAssembly.Location.EndsWith("RuntimeFrame.dll", true, CultureInfo.InvariantCulture))
                    {
                        runtimeFrameAssemblyLocation = loadedAssembly.Location;
                        break;
                    }
                }
                catch
                {
                    // If reading Location throws for an assembly, that assembly is skipped instead
                    // of ending the search.
                    continue;
                }
            }

            // An empty location means no matching assembly was found, so the config lookup is
            // skipped.
            if (!string.IsNullOrEmpty(runtimeFrameAssemblyLocation))
            {
                threadingModel = ConfigUtils.GetAssemblySettingOrDefault(
                    runtimeFrameAssemblyLocation,
                    "DTMThreadingModel",
                    "sharedThread");
            }

            return threadingModel;
        }
    }
}
