/*
 * Finds and opens the help for a device tag, either as a CHM topic through WinForms Help or as a
 * PDF location through PdfHelper. Each ShowHelp variant runs the same chain: it checks the tag,
 * checks the cached show-help flag, pulls the HHID value out of the tag, and turns that value into
 * a HelpContext through the HMI manager. It then branches on MIME type and navigation type.
 * SetHMIManager has to run before any of these calls, because the flag lookup and the help-data
 * lookup both go through hmiManager. The PdfHelper and the show-help flag are both created on
 * first use and then kept for the life of the instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CommonDomain.HelpManager.Common;
using UIMessagesLibrary.UISpecificMessages;

namespace HMIManager.HelpManager
{
    /// <summary>
    /// Main class for Help Manager. 
    /// This is the class used by Framework classes to call help.
    /// </summary>
    public class HMIHelpManager : GUILibraryInterfaces.Architecture.IHelpManager
    {
        /// <summary>
        /// Assigned only by SetHMIManager; until then ShowContextHelp and GetHelpContext would
        /// dereference null and throw.
        /// </summary>
        private HMIManager.Manager.HMIManager hmiManager;
        /// <summary>
        /// Created on the first PDF request by any ShowHelp variant and reused for every later one.
        /// </summary>
        PdfHelper pdfHelper;
        
        /// <summary>
        /// Null means the HMI manager has not been asked yet; ShowContextHelp fills it once, and
        /// nothing here resets it.
        /// </summary>
        private bool? showHelp;

        /// <summary>
        /// Sets the HMI manager used to retrieve help data.
        /// </summary>
        /// <param name="manager"></param>
        public void SetHMIManager(HMIManager.Manager.HMIManager manager)
        {
            hmiManager = manager;
        }

        /// <summary>
        /// Help file path from SCO file.
        /// </summary>
        public string HelpFilePath { get; set; }

        /// <summary>
        /// This is the function which is called by CWI when F1 is pressed. 
        /// It takes this deviceID and sends it to CL to get the help information for this deviceID.
        /// </summary>
        /// <param name="deviceID">CWI device ID</param>
        public void ShowHelp(string deviceID)
        {
            // An empty tag ends the call before the show-help flag is ever fetched.
            if (string.IsNullOrEmpty(deviceID))
            {
                return;
            }

            // When help is turned off, the tag is never parsed and nothing opens.
            if (!ShowContextHelp())
            {
                return;
            }

            // Yields the HHID value from the tag, or null when no pair carries the prefix.
            string displayHelpParams = SetDisplayHelpParams(deviceID);
            if (string.IsNullOrEmpty(displayHelpParams))
                return;

            // A lookup that finds nothing still returns a HelpContext, but its Context is left
            // unset, so the next check stops here.
            HelpContext help = GetHelpContext(displayHelpParams);
            if (string.IsNullOrEmpty(help.Context))
            {
                return;
            }

            // Both sides are lowercased, so the MIME type matches without regard to case; a type
            // that is neither CHM nor PDF opens nothing.
            if (help.MimeType.ToLower() == Constants._FILE_TYPE_CHM.ToLower())
            {
                // A CHM entry whose navigation type is neither topic ID nor topic is silently
                // ignored.
                if (help.NavigationType == Constants._NAVIGATION_TYPE_TOPICID)
                {
                    // Passes null as the parent, and Context is handed over as the topic ID
                    // parameter.
                    Help.ShowHelp(null, help.FilePath, HelpNavigator.TopicId, help.Context);
                }
                else if (help.NavigationType == Constants._NAVIGATION_TYPE_TOPIC)
                {
                    // Uses the overload whose third argument is a keyword, so Context is looked up
                    // as a keyword.
                    Help.ShowHelp(null, help.FilePath, help.Context);
                }
            }
            else if (help.MimeType.ToLower() == Constants._FILE_TYPE_PDF.ToLower())
            {
                if (pdfHelper == null)
                {
                    pdfHelper = new PdfHelper();
                }

                // Only the PDF path is wrapped, so a failure to launch PDF help is traced and
                // swallowed, while CHM errors reach the caller.
                try
                {
                    if (help.NavigationType == Constants._NAVIGATION_TYPE_PAGENO)
                    {
                        pdfHelper.OpenPageNo(help.FilePath, help.Context);
                    }
                    else if (help.NavigationType == Constants._NAVIGATION_TYPE_NAMEDDEST)
                    {
                        pdfHelper.OpenNamedDest(help.FilePath, help.Context);
                    }
                }
                catch (Exception e)
                {
                    // Logs only the message, with no stack trace, and the call returns normally.
                    Trace.WriteLine("Help:: Error launching pdf help. Message=" + e.Message);
                }
            }
        }

        /// <summary>
        /// This is the function which is called by CWI when F1 is pressed. 
        /// It takes this deviceID and sends it to CL to get the help information for this deviceID.
        /// </summary>
        /// <param name="control">Parent control of the help</param>
        /// <param name="deviceID">CWI device ID</param>
        public void ShowHelp(Control control, string deviceID)
        {
            // Same flow as the parameterless-parent overload, except that the control is passed to
            // Help.ShowHelp as the parent of the help window.
            if (string.IsNullOrEmpty(deviceID))
            {
                return;
            }

            if (!ShowContextHelp())
            {
                return;
            }

            string displayHelpParams = SetDisplayHelpParams(deviceID);
            if (string.IsNullOrEmpty(displayHelpParams))
                return;

            HelpContext help = GetHelpContext(displayHelpParams);
            if (string.IsNullOrEmpty(help.Context))
            {
                return;
            }

            if (help.MimeType.ToLower() == Constants._FILE_TYPE_CHM.ToLower())
            {
                if (help.NavigationType == Constants._NAVIGATION_TYPE_TOPICID)
                {
                    Help.ShowHelp(control, help.FilePath, HelpNavigator.TopicId, help.Context);
                }
                else if (help.NavigationType == Constants._NAVIGATION_TYPE_TOPIC)
                {
                    Help.ShowHelp(control, help.FilePath, help.Context);
                }
            }
            else if (help.MimeType.ToLower() == Constants._FILE_TYPE_PDF.ToLower())
            {
                if (pdfHelper == null)
                {
                    pdfHelper = new PdfHelper();
                }

                try
                {
                    if (help.NavigationType == Constants._NAVIGATION_TYPE_PAGENO)
                    {
                        pdfHelper.OpenPageNo(help.FilePath, help.Context);
                    }
                    else if (help.NavigationType == Constants._NAVIGATION_TYPE_NAMEDDEST)
                    {
                        pdfHelper.OpenNamedDest(help.FilePath, help.Context);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Help:: Error launching pdf help. Message=" + e.Message);
                }
            }
        }

        /// <summary>
        /// Show help.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="deviceID"></param>
        public bool ShowHelp2(Control control, string deviceID)
        {
            // Each early exit returns false; any call that gets past the context check returns
            // true.
            if (string.IsNullOrEmpty(deviceID))
            {
                return false;
            }

            if (!ShowContextHelp())
            {
                return false;
            }

            string displayHelpParams = SetDisplayHelpParams(deviceID);
            if (string.IsNullOrEmpty(displayHelpParams))
                return false;

            HelpContext help = GetHelpContext(displayHelpParams);
            if (string.IsNullOrEmpty(help.Context))
            {
                return false;
            }

            if (help.MimeType.ToLower() == Constants._FILE_TYPE_CHM.ToLower())
            {
                if (help.NavigationType == Constants._NAVIGATION_TYPE_TOPICID)
                {
                    Help.ShowHelp(control, help.FilePath, HelpNavigator.TopicId, help.Context);
                }
                else if (help.NavigationType == Constants._NAVIGATION_TYPE_TOPIC)
                {
                    Help.ShowHelp(control, help.FilePath, help.Context);
                }
            }
            else if (help.MimeType.ToLower() == Constants._FILE_TYPE_PDF.ToLower())
            {
                if (pdfHelper == null)
                {
                    pdfHelper = new PdfHelper();
                }

                try
                {
                    if (help.NavigationType == Constants._NAVIGATION_TYPE_PAGENO)
                    {
                        pdfHelper.OpenPageNo(help.FilePath, help.Context);
                    }
                    else if (help.NavigationType == Constants._NAVIGATION_TYPE_NAMEDDEST)
                    {
                        pdfHelper.OpenNamedDest(help.FilePath, help.Context);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Help:: Error launching pdf help. Message=" + e.Message);
                }
            }

            // True even when no MIME or navigation branch matched, or when launching the PDF threw
            // and the error was traced.
            return true;
        }

        /// <summary>
        /// Show help. 
        /// </summary>
        /// <param name="control"></param>
        /// <param name="deviceID"></param>
        /// <param name="result">0 on success, -1 if the help file is missing, -2 if no help is available</param>
        public bool ShowHelp3(Control control, string deviceID, out int result)
        {
            // Starts at 0 (success), and 0 stays if the call ends without matching any MIME or
            // navigation branch.
            result = 0;
            if (string.IsNullOrEmpty(deviceID))
            {
                // Every failure before a context is found reports -2, which means no help is
                // available.
                result = -2;
                return false;
            }

            if (!ShowContextHelp())
            {
                result = -2;
                return false;
            }

            string displayHelpParams = SetDisplayHelpParams(deviceID);
            if (string.IsNullOrEmpty(displayHelpParams))
            {
                result = -2;
                return false;
            }

            HelpContext help = GetHelpContext(displayHelpParams);
            if (string.IsNullOrEmpty(help.Context))
            {
                result = -2;
                return false;
            }

            // Stored before the file check, so after a -1 result the caller can read which path
            // was missing.
            HelpFilePath = help.FilePath;

            if (help.MimeType.ToLower() == Constants._FILE_TYPE_CHM.ToLower())
            {
                // A missing CHM sets -1 but still falls through to return true, so callers need to
                // check result and not only the return value.
                if (!File.Exists(help.FilePath))
                {
                    result = -1;
                }
                else if (help.NavigationType == Constants._NAVIGATION_TYPE_TOPICID)
                {
                    Help.ShowHelp(control, help.FilePath, HelpNavigator.TopicId, help.Context);
                }
                else if (help.NavigationType == Constants._NAVIGATION_TYPE_TOPIC)
                {
                    Help.ShowHelp(control, help.FilePath, help.Context);
                }
            }
            else if (help.MimeType.ToLower() == Constants._FILE_TYPE_PDF.ToLower())
            {
                if (pdfHelper == null)
                {
                    pdfHelper = new PdfHelper();
                }

                try
                {
                    // The existence check sits inside the try, so an exception it raises is traced
                    // rather than thrown to the caller.
                    if (!File.Exists(help.FilePath))
                    {
                        result = -1;
                    }
                    else if (help.NavigationType == Constants._NAVIGATION_TYPE_PAGENO)
                    {
                        pdfHelper.OpenPageNo(help.FilePath, help.Context);
                    }
                    else if (help.NavigationType == Constants._NAVIGATION_TYPE_NAMEDDEST)
                    {
                        pdfHelper.OpenNamedDest(help.FilePath, help.Context);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Help:: Error launching pdf help. Message=" + e.Message);
                }
            }

            // Returns true with result 0 or -1; only the -2 cases return false.
            return true;
        }

        /// <summary>
        /// This function retrieves the "tag" field and separates the value after it seeing "HHID" pattern.
        /// </summary>
        /// <param name="TagValue">"tag" field</param>
        /// <returns>HHID; empty if nothing found</returns>
        private string SetDisplayHelpParams(string TagValue)
        {
            // Pairs are separated by semicolons; empty pairs, such as those between two adjacent
            // semicolons, simply fail the prefix test.
            string[] splitValues = TagValue.Split(';');
            foreach (string onePair in splitValues)
            {
                // The prefix test is ordinal and case-sensitive, and the first pair that matches
                // wins, so later HHID pairs are ignored.
                if (onePair.Contains(Constants._HHID) &&
                    onePair.StartsWith(Constants._HHID, StringComparison.Ordinal))
                {
                    // Always drops exactly five leading characters whatever the length of
                    // Constants._HHID; for example, a nine-character pair yields its last four
                    // characters.
                    return onePair.Remove(0, 5);
                }
            }

            // Returns null rather than an empty string; the callers use IsNullOrEmpty, so they
            // treat both cases the same way.
            return null;
        }

        /// <summary>
        /// Get help context for deviceId.
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        private HelpContext GetHelpContext(string deviceID)
        {
            // Its fields stay at their defaults when the manager has no data for the ID.
            HelpContext help = new HelpContext();

            //To Retreive Data
            object[] results = hmiManager.RetreiveHelpData(deviceID);

            if (results != null)
            {
                // The result array is positional: 0 is the file path, 1 the navigation type, 2 the
                // context and 3 the MIME type.
                string filePath = results[0].ToString();

                help.FilePath = filePath;

                int navType;
                // A value that does not parse leaves navType at 0, which is stored as the
                // navigation type.
                int.TryParse(results[1].ToString(), out navType);
                help.NavigationType = navType;

                // ToString on these elements means a non-null entry always yields a string, so the
                // caller's empty check depends on what the manager put in slot 2.
                help.Context = results[2].ToString();
                help.MimeType = results[3].ToString();
            }

            return help;
        }

        /// <summary>
        /// Get from extra data PM.
        /// </summary>
        /// <param name="attributeFullPath"></param>
        /// <returns></returns>
        public object GetFromExtraDataPM(string attributeFullPath)
        {
            // Passes straight through to the HMI manager, so it also needs SetHMIManager to have
            // been called first.
            return hmiManager.GetFromExtraDataPM(attributeFullPath);
        }

        /// <summary>
        /// Determine if show context help.
        /// </summary>
        /// <returns></returns>
        public bool ShowContextHelp()
        {
            // Only the first call asks the HMI manager; every later call reuses the cached answer,
            // so a change in that setting is not seen by this instance.
            if (showHelp == null)
            {
                showHelp = hmiManager.GetShowHelp();
            }

            return showHelp.Value;
        }
    }
}
