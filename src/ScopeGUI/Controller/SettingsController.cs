/*
 * Builds a tree of configurable device parameters for the settings widget and lets the user add,
 * replace or remove parameters through a selection dialog, writing each change into the active
 * scope's settings data. GetParameterList walks the device model hierarchy recursively, turning
 * each parameter's pipe-separated path into model, config and parameter nodes and attaching
 * control info: the control kind (enum or numeric), any enum items and the current value. Add,
 * modify and remove change iScopeConfiguration.ActiveScope.SettingsData and then call
 * ConfigureScopeService; add and remove first call UpdateTraceDataParameterSettings.
 * NotificationLinkedDataHasChanged parses '$'-separated linker ids to update a parameter's value
 * or modified flag and passes the result to SendInfoToHMIAsync.
 */
#region using

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ArchitectureLayer.Architecture;

using ParametersManager.Valorizations.Attributes;

using ScopeCommon;

using ScopeGUI.Architecture;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.IView;
using ScopeGUI.ScopeData;
using ScopeGUI.Services;

#endregion

namespace ScopeGUI.Controller
{
     public class SettingsController : Controller<ISettingsView>
     {
          #region Contants

          /// <summary>
          /// Path segments are matched with Contains, so a prefix anywhere in a segment counts, but
          /// stripping always removes the prefix's length from the segment's start. CFGMAIN must be
          /// tested before CFG because "CFG#Main" also contains "CFG#".
          /// </summary>
          private const string CFG = "CFG#";
          private const string CFGMAIN = "CFG#Main";
          private const string MDL = "MDL#";
          private const string PRM = "PRM#";
          private const char Splitter = '|';

          #endregion

          #region Fields

          private readonly IDeviceParameterService iDeviceParameterService;
          private readonly IScopeConfiguration iScopeConfiguration;
          private readonly SettingsData settingsData;
          /// <summary>
          /// Used by GetControlType to read an attribute's possible enum values and its display
          /// value.
          /// </summary>
          private ScopeParameterManagerService parameterManagerService;

          #endregion

          #region Constructor

          /// <summary>
          /// Resolves the device parameter, scope configuration and parameter manager services once
          /// from the service manager; later calls assume they were found.
          /// </summary>
          public SettingsController(SettingsData settingsData, ServiceManager servicesManager)
               : base(servicesManager)
          {
               this.settingsData = settingsData;
               iDeviceParameterService = servicesManager.GetService<IDeviceParameterService>();
               iScopeConfiguration = servicesManager.GetService<IScopeConfiguration>();
               parameterManagerService = servicesManager.GetService<ScopeParameterManagerService>();
          }

          #endregion

          #region Parameters

          /// <summary>
          /// Builds a new tree on every call, so each dialog gets a fresh snapshot of the device
          /// parameters.
          /// </summary>
          public ParameterTreeInfo GetParameterList()
          {
               return GetParameterListFromDevice();
          }

          private ParameterTreeInfo GetParameterListFromDevice()
          {
               var paramListOut = new ParameterTreeInfo();
               LoadSupportedParameters(iDeviceParameterService.RootDeviceModel, paramListOut);
               return paramListOut;
          }

          /// <summary>
          /// Fills parent with the model's label, one config node of grouped parameters, and one
          /// subtree per child model. Example: path "MDL#Drive|CFG#Main|CFG#Speed|PRM#x" names the
          /// config node "Drive", skips "CFG#Main", finds or creates the "Speed" group under it and
          /// adds the parameter to "Speed".
          /// </summary>
          private void LoadSupportedParameters(IDeviceModel iDeviceModel, ParameterTreeInfo parent)
          {
               parent.Label = iDeviceModel.DeviceLabel;
               ParameterTreeInfo configNode = new ParameterTreeInfo();

               foreach (SettingParameterInfo paramInfo in iDeviceModel.ActiveScopeSettings.ConfigurableParameters)
               {
                    // Until a CFG segment is seen, subMenuNode is a fresh node not linked into the
                    // tree, so a PRM segment before any CFG segment adds the parameter to a node
                    // that never reaches the result.
                    ParameterTreeInfo subMenuNode = new ParameterTreeInfo();

                    foreach (string s in paramInfo.Path.Split(Splitter))
                    {
                         // The config node's label is taken from the last MDL segment met across
                         // all parameters of this model.
                         if (s.Contains(MDL))
                              configNode.Label = s.Substring(MDL.Length, s.Length - MDL.Length);
                         else
                         {
                              if (s.Contains(CFGMAIN))
                                   continue; //hides first config element, it is not displayed

                              if (s.Contains(CFG))
                              {
                                   //check if exist
                                   subMenuNode = AddConfig(configNode, s.Substring(CFG.Length, s.Length - CFG.Length));
                              }
                              else
                              {
                                   if (s.Contains(PRM))
                                   {
                                        string paramName = paramInfo.ParameterCaption(0);
                                        // Captions 0 and 1 are joined with " : ", e.g. "Speed" and
                                        // "rpm" give "Speed : rpm"; an empty second caption gives
                                        // just "Speed".
                                        paramName += string.IsNullOrEmpty(paramInfo.ParameterCaption(1)) ? "" : " : " + paramInfo.ParameterCaption(1);

                                        // addButton doesn't appéear if no parameter name is specified

                                        if (!string.IsNullOrEmpty(paramName))
                                        {
                                             var condigNodeParam = new ParameterTreeInfo(paramInfo.Id, paramName);

                                             var param = new SettingParamControlInfo
                                                              {
                                                                   Code = paramInfo.Id, 
                                                                   LongLabel = paramName, 
                                                                   DeviceName = paramInfo.DeviceName, 
                                                                   Path = paramInfo.Path, 
                                                                   Tooltip = Utility.GetToolTip(paramInfo)
                                                              };

                                             // Sets the control kind, enum items and current value
                                             // on param before it is attached as the node's Tag.
                                             GetControlType(paramInfo, param);

                                             condigNodeParam.Tag = param;

                                             subMenuNode.AddChild(condigNodeParam);
                                        }
                                   }
                              }
                         }
                    }
               }

               // The config node is only attached when at least one CFG group was created, so
               // models without grouped parameters add no empty node.
               if (configNode.ChildParameters != null && configNode.ChildParameters.Count > 0)
                    parent.AddChild(configNode);

               // Child model nodes are attached before recursing, and are kept even if the child
               // has no parameters.
               foreach (IDeviceModel model in iDeviceModel.DeviceModels)
               {
                    var subNode = new ParameterTreeInfo(model.Id, model.DeviceLabel);
                    parent.AddChild(subNode);
                    LoadSupportedParameters(model, subNode);
               }
          }

          /// <summary>
          /// Reads the attribute named by the scope mapping's edit-parameter name; when its data
          /// type is null, controlInfo is left unchanged.
          /// </summary>
          private void GetControlType(SettingParameterInfo parameter, SettingParamControlInfo controlInfo)
          {
               // get Edit parameter of this lice
               IExtendedAttribute attribute = parameter.Parameter.GetAttribute(parameter.ScopeMapping.EditParamAttribName);

               ParametersManager.Descriptors.DataTypes.IDataType dt = attribute.DataType;

               if (dt != null)
               {
                    Type dataBaseType = dt.GetType().BaseType;
                    // The enum case is chosen by the data type's base class name starting with
                    // "Enum"; any other type, or no base type, is treated as numeric.
                    if (dataBaseType != null && dataBaseType.Name.StartsWith("Enum"))
                    {
                         controlInfo.ValueControlType = ValueControlType.Enum;
                         var values = new System.Collections.ObjectModel.Collection<string>(parameterManagerService.GetPossibleValues(attribute));

                         // EnumItems is only replaced when the item lists differ.
                         if (!ScopeCommon.Utilities.AreEnumItemsEqual(controlInfo.EnumItems, values))   // smart update
                              controlInfo.EnumItems = values;
                    }
                    else
                         controlInfo.ValueControlType = ValueControlType.Numeric;

                    string value = parameterManagerService.GetDisplayModeValue(attribute);

                    // An empty or null display value keeps whatever Value controlInfo already
                    // held.
                    if (!string.IsNullOrEmpty(value))
                         controlInfo.Value = value;
               }
          }

          /// <summary>
          /// Returns the existing direct child whose label equals nodeName exactly, or creates and
          /// attaches a new one, so parameters sharing a config segment end up under one group
          /// node.
          /// </summary>
          private ParameterTreeInfo AddConfig(ParameterTreeInfo deviceParameterNode, string nodeName)
          {
               if (deviceParameterNode.ChildParameters != null)
                    foreach (ParameterTreeInfo node in deviceParameterNode.ChildParameters)
                         if (node.Label.Equals(nodeName))
                              return node;

               var configNode = new ParameterTreeInfo {Label = nodeName};
               deviceParameterNode.AddChild(configNode);
               return configNode;
          }

          private bool AddParameter(SettingParamControlInfo parameterInfo)
          {
               if (parameterInfo == null)
                    throw new ArgumentNullException("parameterInfo");

               // Throws on null; otherwise the bool comes straight from the active scope's
               // settings data.
               return iScopeConfiguration.ActiveScope.SettingsData.AddParameter(parameterInfo);
          }

          /// <summary>
          /// Returns null when the dialog is cancelled; on OK it returns the non-null selected
          /// entries, which may be an empty list. The per-parameter results are ignored, and the
          /// trace data refresh and ConfigureScopeService run once after the loop even if nothing
          /// was selected.
          /// </summary>
          public List<SettingParamControlInfo> AddParameter(int maxParamToAdd)
          {
               ParameterTreeInfo allParameterList = GetParameterList();

               List<ParamControlInfo> currentParameterList = GetCurrentParameters();
               List<SettingParamControlInfo> selectedParamList = null;

               // The dialog is disposed by the using block after ShowDialog returns, so
               // SelectedNodes must be read inside it.
               using (var selectParameterDialog = new SelectParameter(allParameterList, currentParameterList, WidgetType.Setting, kernel))
               {
                    selectParameterDialog.MaxParameterAllowed = maxParamToAdd;
                    if (selectParameterDialog.ShowDialog() == DialogResult.OK)
                    {
                         selectedParamList = new List<SettingParamControlInfo>(selectParameterDialog.SelectedNodes.Count);

                         foreach (SettingParamControlInfo selectedNode in selectParameterDialog.SelectedNodes)
                         {
                              if (selectedNode != null)
                              {
                                   selectedParamList.Add(selectedNode);
                                   AddParameter(selectedNode);
                              }
                         }

                         iScopeConfiguration.UpdateTraceDataParameterSettings();
                         ConfigureScopeService();
                    }
               }

               return selectedParamList;
          }

          /// <summary>
          /// Produces lightweight entries with only Code, Path and DeviceName set, giving the
          /// dialog the parameters already in the active scope; null entries in the settings list
          /// are skipped.
          /// </summary>
          private List<ParamControlInfo> GetCurrentParameters()
          {
               var parameterInfoOutList = new List<ParamControlInfo>();
               IList<ParameterInfo> parameterList = iScopeConfiguration.ActiveScope.SettingsData.ParameterList;

               foreach (ParameterInfo parameterInfo in parameterList)
               {
                    if (parameterInfo != null)
                    {
                         var param = new SettingParamControlInfo
                                          {
                                               Code = parameterInfo.Id, 
                                               Path = parameterInfo.Path, 
                                               DeviceName = parameterInfo.DeviceName
                                          };

                         parameterInfoOutList.Add(param);
                    }
               }

               return parameterInfoOutList;
          }

          /// <summary>
          /// Trace data settings and ConfigureScopeService are refreshed whether or not the removal
          /// reported success.
          /// </summary>
          public bool RemoveParameter(SettingParamControlInfo parameterInfo)
          {
               if (parameterInfo == null)
                    throw new ArgumentNullException("parameterInfo");

               bool status = iScopeConfiguration.ActiveScope.SettingsData.RemoveParameter(parameterInfo);
               iScopeConfiguration.UpdateTraceDataParameterSettings();
               ConfigureScopeService();
               return status;
          }

          public bool ModifyParameter(SettingParamControlInfo oldParameter, SettingParamControlInfo newParameter)
          {
               // Both arguments are checked with the non-short-circuit |, and a null in either one
               // raises the exception named "oldParameter".
               if (oldParameter == null | newParameter == null)
                    throw new ArgumentNullException("oldParameter");

               bool status = iScopeConfiguration.ActiveScope.SettingsData.ModifyParameter(oldParameter, newParameter);
               ConfigureScopeService();
               return status;
          }

          /// <summary>
          /// Limits the dialog to one selection and returns the chosen parameter, or null if the
          /// dialog is cancelled or does not yield exactly one node. The value is returned even
          /// when the replacement reports failure.
          /// </summary>
          public SettingParamControlInfo ModifyParameter(SettingParamControlInfo oldParameter)
          {
               if (oldParameter == null)
                    throw new ArgumentNullException("oldParameter");

               ParameterTreeInfo allParameterList = GetParameterList();
               List<ParamControlInfo> currentParameterList = GetCurrentParameters();
               SettingParamControlInfo newParameter = null;

               using (var selectParameterDialog = new SelectParameter(allParameterList, currentParameterList, WidgetType.Setting, kernel))
               {
                    selectParameterDialog.MaxParameterAllowed = 1;
                    if (selectParameterDialog.ShowDialog() == DialogResult.OK)
                    {
                         if (selectParameterDialog.SelectedNodes != null && selectParameterDialog.SelectedNodes.Count == 1)
                         {
                              // A selected node that is not a SettingParamControlInfo becomes null
                              // here, and the two-argument overload then throws
                              // ArgumentNullException.
                              newParameter = selectParameterDialog.SelectedNodes[0] as SettingParamControlInfo;

                              // The two-argument overload already calls ConfigureScopeService, so
                              // on success it runs twice.
                              if (ModifyParameter(oldParameter, newParameter))
                                   ConfigureScopeService();
                         }
                    }
               }

               return newParameter;
          }

          #endregion

          #region Notification

          /// <summary>
          /// Expects linkerId as three '$'-separated parts, e.g. "SETTINGS_VALUE$a$b" calls
          /// UpdateParameterValue("a", "b", newValue). Ids with any other part count, unknown first
          /// parts, an empty id or a null value are ignored.
          /// </summary>
          public void NotificationLinkedDataHasChanged(string linkerId, object newValue)
          {
               if (string.IsNullOrEmpty(linkerId) || newValue == null)
                    return;

               string[] action = linkerId.Split('$');
               if (action.Length == 3)
               {
                    switch (action[0])
                    {
                         case "SETTINGS_VALUE":
                              SettingParamControlInfo parameter = iScopeConfiguration.ActiveScope.SettingsData.UpdateParameterValue(action[1],
                                                                                                                                       action[2], newValue);
                              // Nothing is sent when the settings data finds no matching
                              // parameter.
                              if (parameter != null)
                                   SendInfoToHMIAsync("SetControlValue", parameter);

                              break;

                         case "SETTINGS_MOD":
                              SettingParamControlInfo settingParameter = iScopeConfiguration.ActiveScope.SettingsData.GetParameterControlInfo(
                                   action[1], action[2]);
                              if (settingParameter != null)
                              {
                                   // newValue is unboxed to bool, so any non-bool value throws
                                   // InvalidCastException.
                                   settingParameter.Modified = (bool) newValue;
                                   SendInfoToHMIAsync("SetControlModifiedState", settingParameter);
                              }

                              break;
                    }
               }
          }

          #endregion
     }
}
