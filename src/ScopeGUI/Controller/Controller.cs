#region Using Directives

using System.Globalization;

using ArchitectureLayer.Architecture;

using GUILibraryInterfaces.UIPresenter;

using KernelInterfaces;

using ParametersManager;

using ScopeCommon;

using ScopeGUI.Architecture;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.IView;
using ScopeGUI.ScopeData;
using ScopeGUI.Services;

using UIMessagesLibrary.UISpecificMessages;

#endregion

namespace ScopeGUI.Controller
{
     /// <summary>
     /// Scope ViewController
     /// </summary>
     /// <typeparam name="T">Generic View type</typeparam>
     public abstract class Controller<T>
     {
          #region Fields

          private T view;
          protected ScopeGUIBrick scopeGUIBrick;
          protected ServiceManager servicesManager;
          private ScopeBusinessPresenter businessPresenter;
          protected IKernel kernel;
          protected string funcModelId;

          #endregion

          #region Properties

          /// <summary>
          /// Gets or set the View. Bind events after setting
          /// </summary>
          public T View
          {
               get
               {
                    return view;
               }
               set
               {
                    Loading = true;
                    view = value;
                    OnViewSet();
                    Loading = false;
               }
          }

          /// <summary>
          /// Gets or sets a value indicating whether it is loading or not. Should be set to true when setting the view, so that event
          /// handlers can be properly figureed. Avoid certain unwanted changes which must be down when the user is changing the control
          /// not when, e.g setting the view initially.
          /// </summary>
          /// <value><c>true</c> if loading; otherwise, <c>false</c>.</value>
          internal bool Loading { get; set; }

          #endregion

          #region Constructors

          protected virtual void OnViewSet()
          {               
          }

          protected Controller(ServiceManager serviceManager)
          {
               servicesManager = serviceManager;
          }

          #endregion

          public void SetKernel(IKernel kernel1)
          {
               kernel = kernel1;
          }
          #region Utility

          protected void ConfigureScopeService()
          {
               if (Loading)
                    return;

               servicesManager.GetService<IScopeServices>().ConfigureScope();
          }

          /// <summary>
          /// Remove leaf parameter which as et no device model associated to it
          /// </summary>
          /// <param name="rootNode">root node, in case we download parameter from device</param>
          protected void RemoveEmtyConfigNode(ParameterTreeInfo rootNode)
          {
               var deleted = new System.Collections.Generic.Dictionary<ParameterTreeInfo, ParameterTreeInfo>();
               foreach (var node in rootNode.ChildParameters)
               {
                    foreach (var node1 in node.ChildParameters)
                    {
                         foreach (var node2 in node1.ChildParameters)
                         {
                              if (node2.ChildParameters == null)
                              {
                                   if (!deleted.ContainsKey(node2))
                                        deleted.Add(node2, node1);
                              }
                         }
                    }
               }

               foreach (var kvp in deleted)
                    kvp.Value.RemoveChild(kvp.Key);
          }

          #endregion

          #region IScopeModelListener Members

          public virtual void SetBusinessPresenter(ScopeBusinessPresenter presenter)
          {
               businessPresenter = presenter;
          }

          public void SendInfoToHMI(string infoId, object newValue)
          {
               if (businessPresenter != null)
               {
                    var enventInfo = new EventInfo(businessPresenter.PanelId){InfoId = infoId, Value = newValue};

                    businessPresenter.NotifyHMIEventOccured(new[] {enventInfo}, false);
               }
          }

          public void SendInfoToHMIAsync(string infoId, object newValue)
          {
               if (businessPresenter != null)
               {
                    var enventInfo = new EventInfo(businessPresenter.PanelId){InfoId = infoId, Value = newValue};

                    businessPresenter.NotifyHMIEventOccured(new[] {enventInfo}, true);
               }
          }

          #endregion

          internal void SetMenuCheckedState(string functionId, bool state)
          {
               scopeGUIBrick.functionManager.ChangeFunctionState(funcModelId, functionId, "Status.checked", state.ToString(CultureInfo.InvariantCulture));
          }
     }
}
