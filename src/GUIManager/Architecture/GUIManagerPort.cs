/*
 * Publishes the GUI manager's operations to other architecture elements as a functional port.
 * These cover loading and unloading graphical views, setting functional properties, reading dialog
 * box results and panel data, changing panel visibility, enable, modification and closing states,
 * and wiring the help and extra-data parameter ports. Each method passes its arguments unchanged
 * to the GUIManagerBrick captured at construction and returns its result as is. The port holds no
 * state beyond that reference, so any rule on argument validity or call order belongs to the
 * brick.
 */
using System;
using KernelInterfaces.Techno;
using GUIManager.Common;
using ArchitectureLayer.Architecture;
using System.Collections.Generic;
using CommonDomain.HelpManager.Architecture;
using ParametersManager.Architecture;

namespace GUIManager.Architecture
{
    public class GUIManagerPort : FunctionalPort, IGUIManagerPort
    {
        public GUIManagerPort(IArchitectureElement owner)
            : base(owner)
        {
            // Construction fails with InvalidCastException unless the owner is a GUIManagerBrick,
            // so every port instance is bound to one.
            guiManagerBrick = (GUIManagerBrick)owner;
        }
        /// <summary>
        /// Nothing to release: the port owns no resources, and the brick it refers to is its own
        /// owner.
        /// </summary>
        protected override void DoRelease()
        {
        }

        #region IFunctionalPort Membres

        /// <summary>
        /// Overload taking the views XML as an in-memory string, not a path; the boolean success
        /// result comes from the brick.
        /// </summary>
        public bool LoadGraphicalViews(OwnerUI uiOwner, string xmlViewsBuffer)
        {
            return guiManagerBrick.LoadGraphicalViews(uiOwner, xmlViewsBuffer);
        }

        /// <summary>
        /// Overload that reads the views from a file path and associates them with a module
        /// identifier.
        /// </summary>
        public bool LoadGraphicalViews(string moduleId, OwnerUI uiOwner, string xmlViewsFilePath)
        {
            return guiManagerBrick.LoadGraphicalViews(moduleId, uiOwner, xmlViewsFilePath);
        }
        /// <summary>
        /// Unloads the views for the owner given here, mirroring the owner passed when loading.
        /// </summary>
        public bool UnLoadGraphicalViews(OwnerUI uiOwner)
        {
            return guiManagerBrick.UnLoadGraphicalViews(uiOwner);
        }

        /// <summary>
        /// Obsolete, so callers compile with a warning; the ownerUI argument is still forwarded to
        /// the brick.
        /// </summary>
        [Obsolete]
        public void SetFunctionalProperty(OwnerUI ownerUI, string panelId, string propertyName, object propertyValue)
        {
            guiManagerBrick.SetFunctionalProperty(ownerUI, panelId, propertyName, propertyValue);
        }

        /// <summary>
        /// Targets one panel by id; the overload below omits the panel and passes only the property
        /// name and value.
        /// </summary>
        public void SetFunctionalProperty(string panelId, string propertyName, object propertyValue)
        {
            guiManagerBrick.SetFunctionalProperty(panelId, propertyName, propertyValue);            
        }

        public void SetFunctionalProperty(string propertyName, object propertyValue)
        {
            guiManagerBrick.SetFunctionalProperty(propertyName, propertyValue);
        }

        public object[] GetDialogBoxResult(string panelId)
        {
            return guiManagerBrick.GetDialogBoxResult(panelId);
        }

        public void SetUserDataToDialogBox(string dialogBoxId, object[] userData)
        {
            guiManagerBrick.SetUserDataToDialogBox(dialogBoxId, userData);
        }

        /// <summary>
        /// Obsolete as well, but still returns whatever title the brick reports.
        /// </summary>
        [Obsolete]
        public string GetDialogBoxTitle(string panelId)
        {
            return guiManagerBrick.GetDialogBoxTitle(panelId);
        }

        public void ChangePanelVisibility(string panelId, bool visible)
        {
            guiManagerBrick.ChangePanelVisibility(panelId, visible);
        }
        public void ChangePanelEnableState(string panelId, bool enable)
        {
            guiManagerBrick.ChangePanelEnableState(panelId, enable);
        }

        /// <summary>
        /// One flag applied to all panels, unlike ChangePanelEnableState, which targets a single
        /// panel id.
        /// </summary>
        public void ChangeAllPanelsState(bool enable)
        {
            guiManagerBrick.ChangeAllPanelsState(enable);
        }

        public void ChangeAllPanelsModificationState(bool allowModification)
        {
            guiManagerBrick.ChangeAllPanelsModificationState(allowModification);
        }

        public void DisablePanelsLoading()
        {
            guiManagerBrick.DisablePanelsLoading();
        }

        public void ChangeCanBeClosedStatus(string panelId, bool canBeClosed)
        {
            guiManagerBrick.ChangeCanBeClosedStatus(panelId, canBeClosed);
        }

        public bool GetCanBeClosedStatus(string panelId)
        {
            return guiManagerBrick.GetCanBeClosedStatus(panelId);
        }

        public void ChangeDisplayWarningBeforeClosingStatus(string panelId, bool displayWarningBeforeClosing)
        {
            guiManagerBrick.ChangeDisplayWarningBeforeClosingStatus(panelId,displayWarningBeforeClosing);
        }

        public bool GetDisplayWarningBeforeClosingStatus(string panelId)
        {
            return guiManagerBrick.GetDisplayWarningBeforeClosingStatus(panelId);
        }
        public bool IsDialogBox(string panelId)
        {
            return guiManagerBrick.IsDialogBox(panelId);
        }
        public List<string> GetDialogBoxList(OwnerUI ownerUI)
        {
            return guiManagerBrick.GetDialogBoxList(ownerUI);
        }

        public IAKUIMessaging GetBusinessUiMessaging()
        {
            return guiManagerBrick.GetBusinessUiMessaging();
        }

        public PanelData GetPanelData(string panelId)
        {
            return guiManagerBrick.GetPanelData(panelId);
        }

        public object[] GetHelpData(string deviceID)
        {
            return guiManagerBrick.GetHelpData(deviceID);
        }

        /// <summary>
        /// The help port is handed over after construction through this setter, and the extra-data
        /// parameters port through the next one.
        /// </summary>
        public void SetHelpManagerPort(IHelpManagerPort helpManagerPort)
        {
            guiManagerBrick.SetHelpManagerPort(helpManagerPort);
        }

        public void SetExtraDataParametersManager(IParametersManagerPort extraDataPM)
        {
            guiManagerBrick.SetExtraDataParametersManager(extraDataPM);
        }
        #endregion

        /// <summary>
        /// Readonly, so the port stays tied to the same brick for its whole lifetime.
        /// </summary>
        private readonly GUIManagerBrick guiManagerBrick;
    }
}
