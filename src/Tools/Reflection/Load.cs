using System;
using System.IO;
using System.Reflection;

namespace Tools.Reflection
{
    /// <summary>Loads assemblies and creates instances of the types they hold, by path.</summary>
    public static class Load
    {
        /// <summary>Loads the assembly found at the given path.</summary>
        public static Assembly LoadAssembly(string assemblyPath)
        {
            return Assembly.LoadFrom(Path.GetFullPath(assemblyPath));
        }

        /// <summary>Creates an instance of the type named by its full name, from the assembly at the given path.</summary>
        public static object InstanciateByReflection(string assemblyPath, string fullTypeName)
        {
            Assembly assembly = LoadAssembly(assemblyPath);
            Type type = assembly.GetType(fullTypeName, true);
            return Activator.CreateInstance(type);
        }

        /// <summary>Creates an instance of the first concrete type of the assembly at the given path that derives from the given base type.</summary>
        public static object InstanciateByReflectionFromAbstract(string assemblyPath, Type baseType)
        {
            Assembly assembly = LoadAssembly(assemblyPath);
            foreach (Type type in assembly.GetTypes())
            {
                if (!type.IsAbstract && baseType.IsAssignableFrom(type))
                {
                    return Activator.CreateInstance(type);
                }
            }

            return null;
        }
    }
}
