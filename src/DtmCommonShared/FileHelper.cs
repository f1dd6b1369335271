using System;
using System.IO;

namespace DtmCommonShared
{
    /// <summary>
    /// Helper class to track the path where user last save or load a file 
    /// so that we can open this from that directory .
    /// </summary>
    public class FileDialogHelper
    {
        /// <summary>
        /// method to get the directory path where the file
        /// has to be saved or opened
        /// </summary>
        /// <returns>folder path</returns>
        public static string GetFolderPath()
        {
            string folderPath = Properties.Settings.Default.FILE_PATH;

            if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
            {
                folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }

            return folderPath;
        }

        /// <summary>
        /// method to set the path. 
        /// </summary>
        /// <param name="filePath">path .full path of the file</param>
        public static void SetFolderPath(string filePath)
        {
            try
            {
                string folderPath = Path.GetDirectoryName(filePath);

                //set only if the path is valid
                if (Directory.Exists(folderPath) && !string.Equals(Properties.Settings.Default.FILE_PATH, folderPath))
                {
                    Properties.Settings.Default.FILE_PATH = folderPath;
                    Properties.Settings.Default.Save();
                }
            }
            catch (Exception)
            {
                //Nothing or Ignore
            }
        }
    }
}
