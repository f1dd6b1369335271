using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ScopeGUI.Services;
using ScopeCommon;
using RENLAVO.FM;
using ScopeGUI.Properties;

namespace ScopeGUI
{
    /// <summary>
    /// this class to select a parameter for the scope
    /// </summary>
    public class SelectParameter : IDisposable
    {
        /// <summary>
        /// type of the widget the parameters are selected for
        /// </summary>
        private readonly ScopeCommon.WidgetType widgetType;
        private int maxParameterAllowed;
        private readonly IKernel kernel;
        /// <summary>
        /// the selected parameter
        /// </summary>
        private ParameterTreeInfo parameterList;

        private List<ParamControlInfo> existingParameters;
        private List<ParamControlInfo> selectedParameters;

        /// <summary>
        /// Constructor of SelectParameter control
        /// </summary>
        public SelectParameter(ParameterTreeInfo parameterList, List<ParamControlInfo> existingParameters, WidgetType widgetType, IKernel kernel)
        {
            this.kernel = kernel;
            this.parameterList = parameterList;
            this.existingParameters = existingParameters;            
            this.widgetType = widgetType;
        }

        /// <summary>
        /// Show dialog 
        /// </summary>
        /// <returns></returns>
        public DialogResult ShowDialog()
        {
            //First found if this parameter is already exist in existing parameter list,
            //if yes then that particular parameter can be unselectable            
            object[] result = DialogService.ShowDialog("SelectScopeParameter", kernel, new object[] 
                                                { parameterList,existingParameters, widgetType, maxParameterAllowed});
            if (result == null)
            {
                DialogService.SetResource(kernel);
                List<string> exceptionList = new List<string>();
                exceptionList.Add(string.Format(Resources.Exception_DialogPanelNotDefined, "SelectScopeParameter"));
                DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Modal, MsgBt.Ok, Resources.Message_Title_Error), kernel, exceptionList);
                return DialogResult.Cancel;
            }
            object[] selectedResult = result[0] as object[];
            if (selectedResult == null)
            {
                return DialogResult.Cancel;
            }
            if (selectedResult.Length <= 0 || !(selectedResult[0] as string).Equals("OK"))
            {
                return DialogResult.Cancel;
            }
            selectedParameters = selectedResult[1] as List<ParamControlInfo>;
            return DialogResult.OK;
        }

        /// <summary>
        /// Gets or sets the maximum number of parameters allowed.
        /// </summary>
        /// <value>The maximum number of parameters allowed.</value>
        public int MaxParameterAllowed
        {
            get { return maxParameterAllowed; }
            set { maxParameterAllowed = value; }
        }

        /// <summary>
        /// get the selected parameter
        /// </summary>
        public List<ParamControlInfo> SelectedNodes
        {
            get { return selectedParameters; }
            set { selectedParameters = value; }
        }

        /// <summary>
        /// dispose of the representaion
        /// </summary>
        public void Dispose()
        {
            parameterList = null;
            existingParameters = null;
            selectedParameters = null;
        }
    }
}
