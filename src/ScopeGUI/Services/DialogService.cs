/*
 * Forwards dialog requests to the first FunctionsManagerBrick that the kernel's elements provider
 * returns, and copies the kernel's UI culture onto the resource strings. The kernel is passed in
 * on each call, so no link to it is kept here.
 */
using System.Collections.Generic;
using System.Globalization;
using ArchitectureLayer.Architecture;
using RENLAVO.FM;
using ScopeGUI.Properties;

namespace ScopeGUI.Services
{
    public static class DialogService
    {
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="panelId">The panel id.</param>
        /// <param name="userData">The user data.</param>
        /// <returns>Object[]</returns>
        public static object[] ShowDialog(string panelId, IKernel kernel, params object[] userData)
        {
            // Both dialog methods use only the first FunctionsManagerBrick the provider returns.
            return kernel.ElementsProvider.GetElements<RENLAVO.FM.Architecture.FunctionsManagerBrick>()[0].DisplayComplexDialogBox(panelId, userData);
        }

        /// <summary>
        /// Display a message dialog box.
        /// </summary>
        /// <param name="settings"></param>
        public static RENLAVO.FM.MsgBt DisplayMessageDialogBox(MsgConf settings, IKernel kernel, List<string> textLinesList)
        {
            // Returns the button the user pressed, as the brick reports it.
            return kernel.ElementsProvider.GetElements<RENLAVO.FM.Architecture.FunctionsManagerBrick>()[0].DisplayMessageDialogBox(settings, textLinesList);
        }

        public static void SetResource(IKernel kernel)
        {
            CultureInfo culture = kernel.ServicesManager.GetUICulture();
            // A null culture leaves Resources.Culture unchanged.
            if (culture != null)
            {
                Resources.Culture = culture;
            }
        }
    }
}
