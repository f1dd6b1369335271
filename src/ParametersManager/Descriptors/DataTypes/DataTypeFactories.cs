/*
 * Keeps the registry of data-type factories keyed by Id. It fills the registry with the built-in
 * factories plus any DataTypeFactory subclasses found in the DLLs of a folder. Initialize
 * registers the built-ins first and the folder factories after them. _GetFactoriesFromFolder scans
 * each *.dll and keeps the first factory seen per Id. _GetDataTypeFactories reuses an
 * already-loaded assembly with the same path, or loads and signature-checks it, and then
 * instantiates every concrete DataTypeFactory type. Registry access goes through lock(this).
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using ArchitectureLayer.Architecture.Shared;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes.Ranges;
using ParametersManager.Descriptors.DataTypes.Mixed;


namespace ParametersManager.Descriptors.DataTypes
{
	public sealed class DataTypeFactoriesManager
	{
		public IDataTypeFactory this[string id]
		{
			get
			{
				lock (this)
				{
					// An unknown id gives null rather than an exception.
					IDataTypeFactory factory = null;
					this.dataTypeFactories.TryGetValue(id, out factory);
					return factory;
				}
			}
			// The index argument is not used and the factory goes under its own Id, so
			// manager["x"] = f with f.Id equal to "UInt16" replaces the "UInt16" entry.
			set
			{
				lock (this)
				{
					this.dataTypeFactories[value.Id] = value;
				}
			}
		}

		public IDictionary<string, IDataTypeFactory> DataTypeFactories
		{
			get
			{
				lock (this)
				{
					// Returns the dictionary itself, not a copy; the lock covers only reading the
					// reference.
					return this.dataTypeFactories;
				}
			}
		}

		public bool HasFactory(string typeName)
		{
			lock (this)
			{
				return this.dataTypeFactories.ContainsKey(typeName);
			}
		}

		public void Initialize(string folder)
		{
			lock (this)
			{
				dataTypeFactories.Add(new BooleanTypeFactory());
				dataTypeFactories.Add(new Int16TypeFactory());
				dataTypeFactories.Add(new UInt16TypeFactory());
				dataTypeFactories.Add(new Int32TypeFactory());
				dataTypeFactories.Add(new UInt32TypeFactory());
				dataTypeFactories.Add(new DoubleTypeFactory());
				dataTypeFactories.Add(new StringTypeFactory());
				dataTypeFactories.Add(new PairDoubleTypeFactory());
				dataTypeFactories.Add(new ListTypeFactory());
				dataTypeFactories.Add(new EnumTypeFactory());
				dataTypeFactories.Add(new CircularQueueTypeFactory());
				// TypeDataTypeFactory is the one built-in that receives this manager.
				dataTypeFactories.Add(new TypeDataTypeFactory(this));
				dataTypeFactories.Add(new RegisterTypeFactory());
				dataTypeFactories.Add(new MixedTypeFactory());
				// Factories from the folder are added after all fourteen built-ins.
				Dictionary<string, IDataTypeFactory> loadedFactories = _GetFactoriesFromFolder(folder);
				foreach (IDataTypeFactory factory in loadedFactories.Values)
				{
					dataTypeFactories.Add(factory);
				}
			}
		}

		public static Dictionary<string, IDataTypeFactory> _GetFactoriesFromFolder(string folder)
		{
			Dictionary<string, IDataTypeFactory> result = new Dictionary<string, IDataTypeFactory>();
			// A folder that does not exist yields an empty dictionary rather than an error.
			if (System.IO.Directory.Exists(folder))
			{
				System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(folder);
				System.IO.FileInfo[] fileInfo = directoryInfo.GetFiles("*.dll");
				foreach (System.IO.FileInfo file in fileInfo)
				{
					IList<DataTypeFactory> loadedFactories = _GetDataTypeFactories(file.FullName);
					foreach (DataTypeFactory factory in loadedFactories)
					{
						// Across the DLLs of the folder, the first factory found for an Id wins,
						// in the order GetFiles enumerates the files.
						if (!result.ContainsKey(factory.Id))
						{
							result.Add(factory.Id, factory);
						}
					}
				}
			}

			return result;
		}

		public static IList<DataTypeFactory> _GetDataTypeFactories(string assemblyPath)
		{
			List<DataTypeFactory> result = new List<DataTypeFactory>();
			Assembly assembly = null;
			// Reuses an assembly already loaded from exactly this path, so the same DLL is not
			// loaded a second time.
			foreach (Assembly assemblyToTest in AppDomain.CurrentDomain.GetAssemblies())
			{
				try
				{
					if (assemblyToTest.Location.Equals(assemblyPath))
					{
						assembly = assemblyToTest;
						break;
					}
				}
				catch //Location accessor may fail on dynamically built assemblies.
				{
				}
			}

			// A freshly loaded assembly that fails CsUtils.CheckAssemblySignature contributes no
			// factories; an assembly found already loaded goes straight to type scanning.
			if (assembly == null)
			{
				assembly = Assembly.LoadFrom(assemblyPath);
				if (!CsUtils.CheckAssemblySignature(assembly))
				{
					return result;
				}
			}

			Type[] typesInAssembly;
			try
			{
				// GetTypes can throw, for example ReflectionTypeLoadException when a dependency
				// cannot be resolved; the error is rethrown as FactoryException carrying the
				// assembly name and path.
				typesInAssembly = assembly.GetTypes();
			}
			catch (Exception e)
			{
				throw new FactoryException(assembly.ToString(), assemblyPath, e);
			}

			foreach (Type type in typesInAssembly)
			{
				if (typeof(DataTypeFactory).IsAssignableFrom(type))
				{
					if (!type.IsAbstract)
					{
						// CreateInstance by full name uses the public parameterless constructor,
						// so each factory type needs one.
						object createdInstance = assembly.CreateInstance(type.FullName);
						result.Add(createdInstance as DataTypeFactory);
					}
				}
			}

			return result;
		}

		private readonly IdentifiableDictionary<IDataTypeFactory> dataTypeFactories = new IdentifiableDictionary<IDataTypeFactory>();
		private object lockObject = new object();
	}

	public abstract class DataTypeFactory
		: Identifiable, IDataTypeFactory
	{
		protected DataTypeFactory(string myId)
		: base(myId)
		{
		}

		public abstract IDataType InstantiateDataType(string dataTypeId);
	}
}
