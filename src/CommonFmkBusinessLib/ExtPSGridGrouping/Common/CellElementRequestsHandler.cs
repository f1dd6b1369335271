using System;
using System.Collections.Specialized;
using System.Globalization;

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;

using ParametersManager.Services;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Model;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Common
{
    public class CellElementRequestsHandler
    {
        #region Private members
        
        IKernel iKernel;
        IModel dataSourcePM;

        #endregion
         
        #region Constructors and destructor

        public CellElementRequestsHandler(IKernel iKernel
            , IModel dataSourcePM)
        {
            this.iKernel = iKernel;
            this.dataSourcePM = dataSourcePM;

            object[] executeResult = null;
            if (iKernel.ServicesManager.SynchronousServiceRegistered(CellElementRequestsHandler.PARAMETERS_MANAGER_SERVICES_ID))
            {
                // call the service of the parameters manager
                executeResult = iKernel.ServicesManager.ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, PMServicesType.GetParametersManagerServices);
                if (executeResult != null && executeResult.Length > 0)
                {
                    this.parametersManagerServices = executeResult[0] as ParametersManagerServices;
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// ParametersManagerServices instance.
        /// </summary>
        public ParametersManagerServices ParametersManagerServicesInstance
        {
            get
            {
                return parametersManagerServices;
            }
        }

        #endregion

        #region Public methods
        
        /// <summary>
        /// Returns a collection of valid values for this attribute.
        /// </summary>
        /// <param name="parameter">Parameter to pass to the service.</param>
        /// <param name="attributeName">Name of the attribute we are interested in.
        /// </param>
        /// <returns>A collection containing valid values for this
        /// attribute, null otherwise.</returns>
        public StringCollection GetPossibleValuesOfEditionAttribute(
            IParameter parameter, string attributeName) 
        {
            object[] executeResult = null;

            if (iKernel.ServicesManager.SynchronousServiceRegistered(CellElementRequestsHandler.PARAMETERS_MANAGER_SERVICES_ID))
            {
                executeResult = iKernel.ServicesManager.ExecuteInternalService(
                    PARAMETERS_MANAGER_SERVICES_ID
                    , PMServicesType.GetEditionAttributeValues
                    , parameter
                    , attributeName
                    );
            }

            if (executeResult != null && executeResult[0] is StringCollection)
            {
                return executeResult[0] as StringCollection;
            }

            return null;
        }

        /// <summary>
        /// Returns the value of the EditMode attribute.
        /// </summary>
        /// <param name="parameter">The parameter to check.</param>
        /// <param name="attributeName">The name of the attribute.</param>
        /// <returns>The attribute's value.</returns>
        public string GetEditModeValueOfEditionAttribute(
            IParameter parameter, string attributeName)
        {
            string attributeValue = string.Empty;
            object[] executeResult = null;

            if (iKernel.ServicesManager.SynchronousServiceRegistered(CellElementRequestsHandler.PARAMETERS_MANAGER_SERVICES_ID))
            {
                executeResult = iKernel.ServicesManager.ExecuteInternalService(
                    PARAMETERS_MANAGER_SERVICES_ID
                    , PMServicesType.GetEditionAttributeEditModeValue
                    , parameter
                    , attributeName
                    );
            }

            if (executeResult != null)
            {
                attributeValue = executeResult[0] as string;
            }
            return attributeValue;
        }

        /// <summary>
        /// Returns the value of the DisplayMode attribute.
        /// </summary>
        /// <param name="parameter">The parameter to check.</param>
        /// <param name="attributeName">The name of the attribute.</param>
        /// <returns>The attribute's value.</returns>
        public string GetDisplayModeValueOfEditionAttribute(
            IParameter parameter, string attributeName)
        {
            string attributeValue = string.Empty;
            object[] executeResult = null;

            if (iKernel.ServicesManager.SynchronousServiceRegistered(CellElementRequestsHandler.PARAMETERS_MANAGER_SERVICES_ID))
            {
                executeResult = iKernel.ServicesManager.ExecuteInternalService(
                    PARAMETERS_MANAGER_SERVICES_ID
                    , PMServicesType.GetEditionAttributeDisplayModeValue
                    , parameter
                    , attributeName
                    );
            }

            if (executeResult != null)
            {
                attributeValue = executeResult[0] as string;
            }
            return attributeValue;
        }

        /// <summary>
        /// Returns the value of the DisplayMode attribute.
        /// </summary>
        /// <param name="attribute">The attribute to check.</param>
        /// <returns>The attribute's value.</returns>
        public string GetDisplayModeValueOfEditionAttribute(IAttribute attribute)
        {
            string attributeValue = string.Empty;
            object[] executeResult = null;

            if (iKernel.ServicesManager.SynchronousServiceRegistered(CellElementRequestsHandler.PARAMETERS_MANAGER_SERVICES_ID))
            {
                executeResult = iKernel.ServicesManager.ExecuteInternalService(
                    PARAMETERS_MANAGER_SERVICES_ID
                    , PMServicesType.GetEditionAttributeDisplayModeValue
                    , attribute
                    );
            }

            if (executeResult != null)
            {
                attributeValue = executeResult[0] as string;
            }
            return attributeValue;
        }

        /// <summary>
        /// Returns the value of the DisplayMode attribute.
        /// </summary>
        /// <param name="parameter">The parameter to check.</param>
        /// <param name="attributeName">The name of the attribute.</param>
        /// <returns>The attribute's value.</returns>
        public string GetDisplayModeValueOfDisplayAttribute(
            IParameter parameter, string attributeName)
        {
            string attributeValue = string.Empty;
            object[] executeResult = null;

            if (iKernel.ServicesManager.SynchronousServiceRegistered(CellElementRequestsHandler.PARAMETERS_MANAGER_SERVICES_ID))
            {
                executeResult = iKernel.ServicesManager.ExecuteInternalService(
                    PARAMETERS_MANAGER_SERVICES_ID
                    , PMServicesType.GetEditionAttributeDisplayModeValue
                    , parameter
                    , attributeName
                    );
            }

            if (executeResult != null)
            {
                attributeValue = executeResult[0] as string;
            }
            return attributeValue;
        }
  
        /// <summary>
        /// Returns the incremented value regarding to step and coeff.
        /// </summary>
        /// <param name="parameter">Parameter to pass to the service.</param>
        /// <param name="attributeName">Name of the attribute we are interested in.
        /// </param>
        /// <param name="oldValue">The old value.</param>
        /// <returns>The incremented value.</returns>
        public string GetEditModeIncrementedValueOfEditionAttribute(
            IParameter parameter, string attributeName, string oldValue)
        {
            string attributeValue = string.Empty;
            object[] executeResult = null;

            if (iKernel.ServicesManager.SynchronousServiceRegistered(PARAMETERS_MANAGER_SERVICES_ID))
            {
                if (parameter != null)
                {
                    IExtendedAttribute attribute = parameter.GetAttribute(attributeName);
                    if (attribute != null)
                    {
                        executeResult = iKernel.ServicesManager.ExecuteInternalService(
                            PARAMETERS_MANAGER_SERVICES_ID
                            , PMServicesType.GetEditionAttributeEditModeIncrementedValue
                            , attribute
                            , oldValue
                            );
                    }
                }
                if (executeResult != null)
                {
                    attributeValue = executeResult[0] as string;
                }
            }
            else
            {
                double oldValueDouble = 0;
                if (Double.TryParse(oldValue, out oldValueDouble))
                {
                    attributeValue = (oldValueDouble + 1).ToString(CultureInfo.InvariantCulture);
                }
            }
            return attributeValue;
        }
        
        /// <summary>
        /// Returns the decremented value regarding to step and coeff.
        /// </summary>
        /// <param name="parameter">Parameter to pass to the service.</param>
        /// <param name="attributeName">Name of the attribute we are interested in.
        /// </param>
        /// <param name="oldValue">The old value.</param>
        /// <returns>The decremented value.</returns>
        public string GetEditModeDecrementedValueOfEditionAttribute(
            IParameter parameter, string attributeName, string oldValue)
        {
            string attributeValue = string.Empty;
            object[] executeResult = null;

            if (iKernel.ServicesManager.SynchronousServiceRegistered(PARAMETERS_MANAGER_SERVICES_ID))
            {
                if (parameter != null)
                {
                    IExtendedAttribute attribute = parameter.GetAttribute(attributeName);
                    
                    if (attribute != null)
                    {
                        executeResult = iKernel.ServicesManager.ExecuteInternalService(
                            PARAMETERS_MANAGER_SERVICES_ID
                            , PMServicesType.GetEditionAttributeEditModeDecrementedValue
                            , attribute
                            , oldValue
                            );
                    }
                }

                if (executeResult != null)
                {  
                    attributeValue = executeResult[0] as string;
                }
            }
            else
            {
                double oldValueDouble = 0;
                if (Double.TryParse(oldValue, out oldValueDouble))
                {
                    attributeValue = (oldValueDouble - 1).ToString(CultureInfo.InvariantCulture);
                }
            }
            return attributeValue;
        }

        /// <summary>
        /// Checks that the value is in range.
        /// </summary>
        /// <param name="parameter">The parameter to check.</param>
        /// <param name="attributeName">The name of the attribute.</param>
        /// <param name="value">The new value.</param>
        /// <returns>true of the value is in range, false otherwise</returns>
        public bool IsValueInRangeOfEditionAttribute(
            IParameter parameter, string attributeName, string value)
        {
            bool isValid = false;
            object[] executeResult = null;

            if (iKernel.ServicesManager.SynchronousServiceRegistered(PARAMETERS_MANAGER_SERVICES_ID))
            {
                if (parameter != null)
                {
                    IExtendedAttribute attribute = parameter.GetAttribute(attributeName);
                    
                    if (attribute != null)
                    {
                        executeResult = iKernel.ServicesManager.ExecuteInternalService(
                            PARAMETERS_MANAGER_SERVICES_ID
                            , PMServicesType.IsEditionAttributeValueInRange
                            , attribute
                            , value
                            );
                    }
                }
                if (executeResult != null && executeResult.Length > 0)
                {
                    isValid = (bool)executeResult[0];
                }
            }
            return isValid;
        }
        
        /// <summary>
        /// Writes the value of the EditMode attribute.
        /// </summary>
        /// <param name="parameter">Parameter to pass to the service.</param>
        /// <param name="attributeName">Name of the attribute we are interested in.
        /// </param>
        /// <param name="newValue">The new value to write.</param>
        /// <returns>true if ok, false otherwise.</returns>
        public bool WriteEditModeValueOfEditionAttribute(
            IParameter parameter, string attributeName, string newValue)
        {
            bool bSuccess = false;
            object[] executeResult = null;

            if (iKernel.ServicesManager.SynchronousServiceRegistered(PARAMETERS_MANAGER_SERVICES_ID))
            {
                if (parameter != null)
                {
                    IExtendedAttribute attribute = parameter.GetAttribute(attributeName);
                    if (attribute != null)
                    {
                        executeResult = iKernel.ServicesManager.ExecuteInternalService(
                            PARAMETERS_MANAGER_SERVICES_ID
                            , PMServicesType.WriteEditionAttributeEditModeValue
                            , attribute
                            , newValue
                            );
                    }
                }
                if (executeResult != null && executeResult[0] is bool)
                {
                    bSuccess = (bool)executeResult[0];
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Set the edited state.
        /// Default implementation returns true.
        /// </summary>
        /// <param name="parameter">The parameter concerned</param>
        /// <param name="attributeName">The attribute name concerned</param>
        /// <param name="editedState">The editing state</param>
        /// <returns>True if success, false otherwise</returns>
        public virtual bool SetEditedState(IParameter parameter, string attributeName
            , bool editedState)
        {
            //Do nothing
            return true;
        }

        internal void SetEditingAttribute(IAttribute attribute, bool editingValue)
        {
            if (attribute != null 
                && attribute.Parent is IParameter)
            {
                IExtendedAttribute editingAttribute = (attribute.Parent as IParameter).GetAttribute("editing");
                if (editingAttribute != null)
                {
                    editingAttribute.ChangeFrom(this, editingValue);
                }
            }
        }
        
        #endregion

        #region Constants

        /// <summary>
        /// ParametersManagerServices service id.
        /// </summary>
        public const string PARAMETERS_MANAGER_SERVICES_ID = "ParametersManagerServices";
        
        #endregion

        #region Member for ParametersManagerServices

        private ParametersManagerServices parametersManagerServices;
        
        #endregion

    }
}
