using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ArchitectureLayer.Properties;

namespace ArchitectureLayer.Architecture.Shared
{
    /// <summary>
    /// Useful .Net methods.
    /// </summary>
    public class CsUtils
    {
        /// <summary>
        /// const string _EXCEPTION_ASSEMBLYDOESNOTEXIST : "ModulesManager : 
        /// assemblyPath (%1) does not refer to an existing file."
        /// </summary>
        private const string _EXCEPTION_ASSEMBLYDOESNOTEXIST = 
            "ModulesManager : assemblyPath (%1) does not refer to an existing file.";

        /// <summary>
        /// const string _EXCEPTION_ASSEMBLYGETTYPES : "Exception while trying to get 
        /// types from assembly '%1' from file '%2' (%3)"
        /// </summary>
        private const string _EXCEPTION_ASSEMBLYGETTYPES = 
            "Exception while trying to get types from assembly '%1' from file '%2' (%3)";

        /// <summary>
        /// <p>InstanciateByReflection :</p>
        /// 
        /// <p>This method is here to instanciate the selected object.</p>
        /// 
        /// <p>The argument of the method is :</p>
        /// 
        /// <p>1. assemblyFileName : the name of the assembly path. In the 
        /// assembly path, we can have appPath, systemPath or currentDirectoryPath.</p>
        /// </summary>
        /// <param name="assemblyPath">The path of the assembly to load.</param>
        /// <param name="fullNameTypeToLoad">The full name of the type to load
        /// in the new or existing DLL.</param>
        /// <returns>The object instanciated.</returns>
        public static object InstanciateByReflection(string assemblyPath, string fullNameTypeToLoad)
        {
            string assemblyLocation = string.Empty;
            
            // Check if the assemblyPath is referring to an existing file
            if (!File.Exists(assemblyPath))
            {
                throw new FileNotFoundException(_EXCEPTION_ASSEMBLYDOESNOTEXIST.Replace("%1", assemblyPath));
            }

            // Using CurrentDomain, find out if the assembly is already 
            // loaded in the application domain
            Assembly moduleAssembly = null;
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly loadedAssembly in loadedAssemblies)
            {
                try
                {
                    assemblyLocation = loadedAssembly.Location;
                }
                catch (Exception)
                {
                    assemblyLocation = string.Empty;
                }

                if (assemblyLocation == Path.GetFullPath(assemblyPath))
                {
                    moduleAssembly = loadedAssembly;
                    break;
                }
            }

            // if the assembly is not already loaded into the application, 
            // load it (if already loaded, I assumed that its signature has 
            // already been checked)
            if (moduleAssembly == null)
            {
                moduleAssembly = Assembly.LoadFrom(assemblyPath);
                if (!CheckAssemblySignature(moduleAssembly))
                {
                    return null;
                }
            }

            Type[] assemblyTypes;
            try
            {
                assemblyTypes = moduleAssembly.GetTypes();
            }
            catch (Exception exception)
            {
                throw new Exception(_EXCEPTION_ASSEMBLYGETTYPES.Replace("%1", moduleAssembly.ToString()).Replace(
                            "%2", assemblyPath).Replace(
                            "%3", exception.Message));
            }

            object instanceAssembly = null;
            foreach (Type type in assemblyTypes)
            {
                if (type.FullName.Equals(fullNameTypeToLoad) && !type.IsAbstract)
                {
                    instanceAssembly = moduleAssembly.CreateInstance(type.FullName);
                    break;
                }
            }

            return instanceAssembly;
        }

        /// <summary>Validates the signature of a given assembly. If the 
        /// assembly it is not self-signed, it returns false.
        /// The method returns false too if the self certification fails.
        /// </summary>
        /// <param name="assembly">The assembly that is to be validated.</param>
        /// <returns>True if the assembly signature is valid, false otherwise.</returns>
        public static bool CheckAssemblySignature(Assembly assembly)
        {
            byte[] assemblyPublicKeyToken = assembly.GetName().GetPublicKey();
            byte[] architectureLayerPublicKeyToken = Assembly.GetExecutingAssembly().GetName().GetPublicKey();

            if (architectureLayerPublicKeyToken != null
                && architectureLayerPublicKeyToken.Length > 0
                && assemblyPublicKeyToken != null
                && assemblyPublicKeyToken.Length > 0
                && CsUtils.SequenceEqual(architectureLayerPublicKeyToken, assemblyPublicKeyToken, null))
            {
                return true;
            }

            string loadFailureMessage = Resources.CYBERSECURITY_ERROR 
                + " : " + assembly.GetName().FullName; 
            return false;
        }

        /// <summary>Checks if sequences are equal.
        /// This method will be removed when Enterprise Library will be .Net 4.
        /// </summary>
        /// <param name="first">The first sequence.</param>
        /// <param name="second">The second sequence.</param>
        /// <param name="comparer">The comparer used to check equality.</param>
        /// <returns>True if the sequences are equal.</returns>
        public static bool SequenceEqual(
            IEnumerable<byte> first, 
            IEnumerable<byte> second, 
            IEqualityComparer<byte> comparer)
        {
            if (comparer == null)
            {
                comparer = EqualityComparer<byte>.Default;
            }

            if (first != null && second != null)
            {
                using (IEnumerator<byte> e1 = first.GetEnumerator())
                using (IEnumerator<byte> e2 = second.GetEnumerator())
                {
                    while (e1.MoveNext())
                    {
                        if (!(e2.MoveNext() && comparer.Equals(e1.Current, e2.Current)))
                        {
                            return false;
                        }
                    }

                    if (e2.MoveNext())
                    {
                        return false;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
