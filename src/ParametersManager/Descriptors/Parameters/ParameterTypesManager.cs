using System;
using System.Collections.Generic;
using System.Reflection;
using Tools.Collection;
using Tools.Reflection;
using Tools.Xml;
using ParametersManager.Valorizations.Parameters;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;

namespace ParametersManager.Descriptors.Parameters
{
    /// <summary>Manage the loading of custom parameter type definitions.</summary>
    public class ParameterTypesManager
    {
        protected Object lockObject = new Object();

        #region Instance variables

        /// <summary>The definitions of the custom parameters found when <see cref="Initialize"/> method is called.</summary>
        private DoubleDictionnary<string, Type, Assembly> customParameterTypeDefinitions;

        #endregion

        #region Construction and initialization

        /// <summary>Initializes a new instance of the <see cref="ParameterTypesManager"/> class.
        /// </summary>
        public ParameterTypesManager()
        {
            lock (this.lockObject)
            {
                this.customParameterTypeDefinitions        = new DoubleDictionnary<string, Type, Assembly>();
            }
        }

        /// <summary>Initializes the <see cref="ParameterTypesManager"/>'s <see cref="customParameterTypeDefinitions"/> dictionnary.
        /// </summary>
        /// <param name="templatesConfigurationFile">The templates configuration file.</param>
        /// <param name="kernel">A <see cref="IKernel"/>.</param>
        public void Initialize(string templatesConfigurationFile, IKernel kernel)
        {
            lock (this.lockObject)
            {
                using (System.Xml.XmlReader scanner = Reading.CreateXmlReaderFromFile(templatesConfigurationFile, true, true))
                {
                    while (scanner.Read())
                    {
                        if (scanner.IsStartElement("Template"))
                        {
                            // Get Template element attributes.
                            string parameterTypeId = scanner.GetAttribute("id");
                            string parameterTypeClassName = scanner.GetAttribute("className");
                            string parameterTypeAssemblyPath = scanner.GetAttribute("assemblyPath");
                            // It is Important to concatenate the assembly path to support space.
                            parameterTypeAssemblyPath = kernel.GetFullAbsoluteBinPath(parameterTypeAssemblyPath);

                            // Load custom parameter assembly.
                            Assembly assemblyName = global::Tools.Reflection.Load.LoadAssembly(parameterTypeAssemblyPath);
                            // Get parameter type.
                            Type parameterType = ((assemblyName != null) && (parameterTypeClassName != null)) ? assemblyName.GetType(parameterTypeClassName) : null;

                            if ((parameterTypeId != null) && (parameterType != null) && (assemblyName != null) && (this.customParameterTypeDefinitions.ContainsFirstKey(parameterTypeId) == false))
                            {
                                this.customParameterTypeDefinitions.Add(parameterTypeId, parameterType, assemblyName);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Access

        /// <summary>Gets an instance of a custom parameter class from a descriptor.
        /// </summary>
        /// <param name="parameterDescriptor">The <see cref="IParameterDescriptor"/> to wich the parameter is related.</param>
        /// <param name="servicesManager">A <see cref="IServicesManager"/>.</param>
        /// <returns>A <see cref="ICustomParameter"/>.</returns>
        public ICustomParameter GetParameterInstance(IParameterDescriptor parameterDescriptor, IServicesManager servicesManager)
        {
            ICustomParameter parameterInstance = null;

            if (this.customParameterTypeDefinitions != null && parameterDescriptor != null)
            {
                string parameterTypeId = parameterDescriptor.GetTemplateId();

                if (!string.IsNullOrEmpty(parameterTypeId) && this.customParameterTypeDefinitions.ContainsFirstKey(parameterTypeId))
                {
                    Dictionary<Type, Assembly> theParameterTypeList = this.customParameterTypeDefinitions.GetValue(parameterTypeId);

                    if (theParameterTypeList != null && theParameterTypeList.Count != 0)
                    {
                        foreach (KeyValuePair<Type, Assembly> item in theParameterTypeList)
                        {
                            Type type = item.Key;
                            // Don't store reference to ICustomParameter instance!!!
                            parameterInstance = item.Value.CreateInstance(type.FullName, false, BindingFlags.CreateInstance, null, new object[] { parameterDescriptor, servicesManager }, System.Globalization.CultureInfo.InvariantCulture, null) as ICustomParameter;
                            break;
                        }
                    }
                }
            }
            return parameterInstance;
        }
        #endregion

        #region Deconstruction and disposal

        /// <summary>Disposes this instance.</summary>
        public void Dispose()
        {
            if (this.customParameterTypeDefinitions != null)
            {
                this.customParameterTypeDefinitions.Clear();
                this.customParameterTypeDefinitions = null;
            }
        }
        #endregion
    }
}
