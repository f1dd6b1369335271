/*
 * Declares the contract for the main scope window, which shows, hides and fetches widgets by
 * WidgetType and reacts to scope-type changes and reloads.
 */
using ScopeCommon;

namespace ScopeGUI.IView
{
    public interface IScopeView
    {
        void ToggleWidget(WidgetType widgetType, bool show);
        void ShowTraceFull(bool show);

        /// <summary>
        /// The caller names the expected type T of the widget registered under widgetType.
        /// </summary>
        T GetWidget<T>(WidgetType widgetType);

        
        void ScopeTypeChanged(ScopeType scopeType);
        void ReloadData();

        int SettingPanelWidth
        {
            get;
            set;
        }

        void ClearTraceHMI();

        /// <summary>
        /// Commands for comments, images, FFT settings, configuration files, trace export and
        /// import, and fast or slow scope selection.
        /// </summary>
        void AddTraceComment();
        void SaveCopyTraceImage();
        void GetFftConfiguration();

        void OpenScopeConfiguration();
        void SaveScopeConfiguration();

        void ExportScopeTrace();
        void ImportScopeTrace();

        void SelectSlowScope();
        void SelectFastScope();
    }
}
