using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using GUIManager.Architecture;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using CommonDomain.HelpManager.Architecture;
using GUIManager.Common;

namespace GUIManager.Architecture
{
    public interface IGUICulturePort : IFunctionalPort
    {
        void SupendUI();
        void ResumeUI();
        void ChangeUICulture(CultureInfo newCulture);
    }


    public interface IGUIManagerPort : IFunctionalPort
    {
        IAKUIMessaging GetBusinessUiMessaging();
        bool LoadGraphicalViews(OwnerUI uiOwner, String xmlViewsBuffer);

        /// <summary>
        /// Load the graphical views for the archtecture element owner given in parameter
        /// </summary>
        /// <param name="moduleId">The module in charge of managing the owner of the view (businesspresenter for example)</param>
        /// <param name="uiOwner">The owner of the views</param>
        /// <param name="xmlViewsBufferFilePath">The UI xml file path</param>
        bool LoadGraphicalViews(string moduleId, OwnerUI uiOwner, string xmlViewsBufferFilePath);

        bool UnLoadGraphicalViews(OwnerUI uiOwner);

        void SetFunctionalProperty(OwnerUI ownerUI, String panelId, String propertyName, object propertyValue);

        void SetFunctionalProperty(String panelId, String propertyName, object propertyValue);

        void SetFunctionalProperty(String propertyName, object propertyValue);

        void ChangePanelVisibility(String panelId, bool visible);

        void ChangePanelEnableState(String panelId, bool enable);

        void ChangeAllPanelsState(bool enable);

        void ChangeAllPanelsModificationState(bool allowModification);

        void DisablePanelsLoading();

        Object[] GetDialogBoxResult(String panelId);

        String GetDialogBoxTitle(String panelId);

        bool IsDialogBox(string panelId);

        void ChangeCanBeClosedStatus(string panelId, bool canBeClosed);

        bool GetCanBeClosedStatus(string panelId);


        void ChangeDisplayWarningBeforeClosingStatus(string panelId, bool displayWarningBeforeClosing);

        bool GetDisplayWarningBeforeClosingStatus(string panelId);

        /// <summary>
        /// Get the list of dialog boxes which invoked
        /// </summary>
        /// <param name="ownerUI"></param>
        /// <returns>
        /// List of panel Ids
        /// </returns>
        List<string> GetDialogBoxList(OwnerUI ownerUI);

        void SetUserDataToDialogBox(string dialogBoxId, Object[] userData);

        PanelData GetPanelData(string panelId);

        Object[] GetHelpData(string deviceID);
        void SetHelpManagerPort(IHelpManagerPort helpManagerPort);

        void SetExtraDataParametersManager(IParametersManagerPort extraDataPM);
    }
}
