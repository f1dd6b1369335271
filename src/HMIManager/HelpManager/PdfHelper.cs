using System;
using System.Diagnostics;
using CommonDomain.HelpManager.Common;
using CommonTools.Application;

namespace HMIManager.HelpManager
{
    /// <summary>
    /// Helper class to launch PDF Help
    /// </summary>
    public sealed class PdfHelper
    {
        private NDde.Client.DdeClient ddeClient;

        /// <summary>
        /// This constructor starts a DDE conversation after setting up DdeClient with 
        /// Service ="AcroView" and TopicID="Control"
        /// </summary>
        public PdfHelper()
        {
            string applicationId = string.Empty;
            string topicId = string.Empty;
            GetApplicationId(out applicationId, out topicId);

            if (string.IsNullOrEmpty(applicationId) && string.IsNullOrEmpty(topicId))
            {
                ddeClient = new NDde.Client.DdeClient("Acroview", "Control");
            }
            else
            {
                ddeClient = new NDde.Client.DdeClient(applicationId, topicId);
            }
        }

        private void GetApplicationId(out string application, out string topic)
        {
            application = string.Empty;
            topic = string.Empty;
            try
            {
                object objAdobeApp = Microsoft.Win32.Registry.GetValue(@"HKEY_CLASSES_ROOT\acrobat\shell\open\ddeexec\application", "", null);
                object objAdobeTopic = Microsoft.Win32.Registry.GetValue(@"HKEY_CLASSES_ROOT\acrobat\shell\open\ddeexec\topic", "", null);
                if (objAdobeApp == null && objAdobeTopic == null)
                {
                    objAdobeApp = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Classes\acrobat\shell\open\ddeexec\application", "", null);
                    objAdobeTopic = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Classes\acrobat\shell\open\ddeexec\topic", "", null);    
                }

                int adobeInstalledVer;
                int.TryParse(GetAdobeInstalledVersion(), out adobeInstalledVer);

                if(objAdobeApp != null & objAdobeTopic != null)
                {
                    application = adobeInstalledVer >= 10 ? "AcroviewR" + adobeInstalledVer : objAdobeApp.ToString();
                    topic = objAdobeTopic.ToString();
                }
            }
            catch (Exception)
            {           
            }
        }

        private string GetAdobeInstalledVersion()
        {
            string adobeVersion = string.Empty;
            try
            {
                Microsoft.Win32.RegistryKey regAdobe = null;

                string softwareReg = ProductDatabaseAccess.ProductDataBaseAccess.Is64Bit() ? "SOFTWARE\\Wow6432Node" : "SOFTWARE\\";
                Microsoft.Win32.RegistryKey regSoftware = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(softwareReg);

                if (regSoftware != null)
                {
                    regAdobe = regSoftware.OpenSubKey("Adobe");
                }

                if (regAdobe != null)
                {
                    Microsoft.Win32.RegistryKey regAcro = regAdobe.OpenSubKey("Acrobat Reader");
                    foreach (string acrobatKeyName in regAcro.GetSubKeyNames())
                    {
                        if ("DC".Equals(acrobatKeyName))
                        {
                            object objAcrobat = Microsoft.Win32.Registry.GetValue(@"HKEY_CLASSES_ROOT\acrobat\DefaultIcon\", "", null);
                            if (objAcrobat != null)
                            {
                                adobeVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(objAcrobat.ToString()).FileMajorPart.ToString();   
                            }    
                        }
                        else
                        {
                            adobeVersion = acrobatKeyName.Substring(0, acrobatKeyName.IndexOf('.'));    
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return adobeVersion;
        }

        /// <summary>
        /// This function tries to establish a DDE conversation and starts the pdf application
        /// once in case it wasn't started from another process.
        /// </summary>
        /// <returns>True if connected, false if not.</returns>
        public bool Connect()
        {
            bool bKeepGoing = false;
            bool bForceConnect = false;
            bool bForced = false;

            // continue trying to connect until success or fail
            while (((!bKeepGoing) || bForceConnect))
            {
                try
                {
                    ddeClient.Connect();
                    bKeepGoing = true;
                    bForceConnect = false;
                }
                catch (NDde.DdeException)
                {
                    if (!bForced)
                    {
                        Process p = new Process(){StartInfo = {FileName = Constants._ACROBAT_EXE}};
                        p.Start();
                        p.WaitForInputIdle();

                        bForceConnect = true;
                        bForced = true;
                    }
                    else
                    {
                        //there's something wrong
                        break;
                    }
                }
            }

            return ddeClient.IsConnected;
        }

        /// <summary>
        /// This function tries to open a pdf file via DDE. If PDF isn't connected it tries to connect first.
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <returns>True if file open succeeded, false otherwise</returns>
        public bool OpenDocument(string fileName)
        {
            try
            {
                if (ddeClient.IsConnected == false)
                {
                    Connect();
                }

                if (ddeClient.IsConnected)
                {
                    ddeClient.Execute(String.Format(Constants.CMD_DOC_OPEN, fileName.Replace("\\", "\\\\")), 50000);
                }
                else
                {
                    return false;
                }
            }
            catch (NDde.DdeException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This function tries to open a pdf file and navigate to namedDest via DDE. 
        /// If PDF isn't connected it tries to connect first.
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="namedDest"> destination parameter</param>
        /// <returns>True if open and navigation succeeded, false otherwise</returns>
        public bool OpenNamedDest(string fileName, string namedDest)
        {
            try
            {
                if (ddeClient.IsConnected == false)
                {
                    Connect();
                }

                if (ddeClient.IsConnected)
                {
                    ddeClient.Execute(String.Format(Constants.CMD_DOC_OPEN, fileName.Replace("\\", "\\\\")), 50000);
                    string tempStr = String.Format(Constants.CMD_GOTO_NAMEDDEST, fileName.Replace("\\", "\\\\"), namedDest);
                    ddeClient.Execute(tempStr, 50000);
                }
                else
                {
                    return false;
                }
            }
            catch (NDde.DdeException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This function tries to open a pdf file and navigate to pageNo via DDE. 
        /// If PDF isn't connected it tries to connect first.
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="pageNo">destination page number</param>
        /// <returns>True if open and navigation succeeded, false otherwise</returns>
        public bool OpenPageNo(string fileName, string pageNo)
        {
            try
            {
                if (ddeClient.IsConnected == false)
                {
                    Connect();
                }

                if (ddeClient.IsConnected)
                {
                    ddeClient.Execute(String.Format(Constants.CMD_DOC_OPEN, fileName.Replace("\\", "\\\\")), 50000);
                    string tempStr = String.Format(Constants.CMD_GOTO_PAGENO, fileName.Replace("\\", "\\\\"), pageNo);
                    ddeClient.Execute(tempStr, 50000);
                }
                else
                {
                    return false;
                }
            }
            catch (NDde.DdeException)
            {
                return false;
            }

            return true;
        }
    }
}
