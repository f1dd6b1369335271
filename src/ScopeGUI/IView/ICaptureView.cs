/*
 * Declares what a capture-data view exposes: a readable and settable controller reference, item
 * add/delete/edit commands, visibility, and data loading.
 */
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.ScopeData;
using CaptureData = ScopeGUI.ScopeData.CaptureData;

namespace ScopeGUI.IView
{
    public interface ICaptureView
    {
        CaptureDataController Presenter
        {
            get;
            set;
        }

        void AddItem();
        void DeleteItem();
        void EditItem();

        bool IsVisible { get; set; }

        /// <summary>
        /// Takes the capture data together with the scope configuration in a single call.
        /// </summary>
        void LoadData(CaptureData captureData, IScopeConfiguration iScopeConfiguration);
    }
}
