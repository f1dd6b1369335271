/*
 * Lists what a screen or GUI manager needs from a panel: its placement, whether it may close and
 * warns first, the owner it asks to unload it, layout build and teardown, unloading, culture
 * change, and two kinds of string-keyed values, panel properties and presenter properties.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace GUILibraryInterfaces.BaseClassContainer
{
    /// <summary>
    /// A panel as its screen and the GUI manager see it
    /// </summary>
    public interface IPanelContainer
    {
        bool Visible { get; set; }

        DockStyle Dock { get; set; }

        Point Location { get; set; }

        bool CanBeClosed { get; set; }

        bool DisplayWarningBeforeClosing { get; set; }

        IPanelContainerOwner PanelContainerOwner { get; set; }

        void BuildLayout(string context);

        void DestroyLayout();

        void Unload();

        /// <summary>
        /// Answers whether the panel may close now; PanelContainer answers with CanBeClosed.
        /// </summary>
        bool BeforeClosing();

        void ChangeUICulture(CultureInfo newCulture);

        void SetPropertyValue(string propertyName, object propertyValue);

        void SetPresenterProperty(string propertyName, string propertyValue);

        void OnPresenterPropertyChanged(string propertyName, string propertyValue);
    }
}
