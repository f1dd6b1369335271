using System.Globalization;

namespace GUILibraryInterfaces.Architecture
{
    /// <summary>
    /// A user interface element that can be translated when the culture changes
    /// </summary>
    public interface IUICulture
    {
        void ChangeUICulture(CultureInfo newCulture);

        void SuspendUI();

        void ResumeUI();
    }
}
