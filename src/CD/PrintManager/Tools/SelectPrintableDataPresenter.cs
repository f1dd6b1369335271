/*
 * Looks up the system device under the kernel's domain id and publishes its print manager's
 * context manager as a property of the dialog. Every request is first handled by the base
 * presenter. When a request sets the dialog result to OK, a save-file dialog is shown and the
 * print manager prints to the chosen file. External requests are ignored.
 */
using GUILibraryInterfaces.DialogBox;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using RENLAVO.SysDev.Architecture;
using UIMessagesLibrary.UISpecificMessages;

namespace CD.PrintManager.Tools
{
    /// <summary>
    /// Presenter of the print dialog (function SelectPrintableData, 039 PrintManagerScreen): hands the screen the system
    /// device's printable datas (its print manager's context manager); on OK, prints the selected ones to the file the
    /// user names.
    /// </summary>
    public class SelectPrintableDataPresenter : PSDialogBoxGenericPresenter
    {
        private const string _SystemDevicePath = "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
        private const string _ContextManagerProperty = "PrintableDataSetContextManager";
        private const string _DialogResultInfoId = "DialogResult";

        private DeviceBrick systemDevice;

        public override bool InitializePresenter(string id)
        {
            // Stored for TreatCurrentRequest, so InitializePresenter must run before any request
            // is treated.
            this.systemDevice = this.kernel.ElementsProvider.GetElement<DeviceBrick>(this.kernel.DomainId + _SystemDevicePath);
            this.SetPropertyValue(id, _ContextManagerProperty, this.systemDevice.PrintManager.ContextManager);
            return base.InitializePresenter(id);
        }

        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            // The base response is returned unchanged, whether or not printing follows.
            UiResponseMessage response = base.TreatCurrentRequest(request);
            SetInfoRqst setInfo = request as SetInfoRqst;
            // Value must be an object array whose first element is the dialog result.
            if (setInfo != null && setInfo.InfoId == _DialogResultInfoId && DialogBoxResult.Ok.Equals(((object[])setInfo.Value)[0]))
            {
                object[] answer = this.systemDevice.FunctionManager.DisplayFileDialogBox(
                    new FileDialogSettings("SaveFileDialog", null, "PrintedData.xml", "XML files (*.xml)|*.xml"));
                // answer[0] holds the file dialog's result and answer[1] its settings with the
                // chosen file, so a cancelled file dialog prints nothing.
                if (DialogBoxResult.FILEDLG_OK.Equals(answer[0]))
                {
                    this.systemDevice.PrintManager.Print(((FileDialogSettings)answer[1]).SelectedFile);
                }
            }
            return response;
        }

        public override UiResponseMessage TreatCurrentExternalRequest(UiRequestMessage request)
        {
            return null;
        }
    }
}
