using System;
using System.Collections.Generic;
using ArchitectureLayer.Informations;
using ArchitectureLayer.Services;
using CommonTools.IO;
using KernelInterfaces.Architecture;
using KernelInterfaces.Techno;

namespace ArchitectureLayer.Architecture
{
    /// <summary>
    /// Interface of the kernel
    /// </summary>
    public interface IKernel
    {
        #region Public properties

        /// <summary>
        /// Gets the module manager
        /// </summary>
        IModulesManager ModulesManager
        {
			get;
        }
		
        /// <summary>
        /// Gets the information manager
        /// </summary>
        IInformationsManager InformationsManager
        {
            get;
        }

        /// <summary>
        /// gets the services manager
        /// </summary>
        IServicesManager ServicesManager
        {
            get;
        }

        /// <summary>
        /// Gets the states manager
        /// </summary>
        States.IStatesManager StatesManager
        {
            get;
        }

        /// <summary>
        /// Gets the file manager
        /// </summary>
        IFilesManager FilesManager
        {
            get;
        }

        /// <summary>
        /// Gets the message executor
        /// </summary>
        IMessageExecutor MessageExecutor
        {
            get;
        }

        /// <summary>
        /// Gets the domain id
        /// </summary>
        string DomainId
        {
            get;
        }

        /// <summary>
        /// Global provider of elements by families or by instance identifier
        /// </summary>
        ElementsProvider.ElementsProvider ElementsProvider
        {
            get;
        }
        #endregion Public properties

        #region Public functions

        /// <summary>
        /// get the full absolute data path
        /// </summary>
        /// <param name="archiElement">architecture element requiring the relative path</param>
        /// <param name="dataRelativePath">relative path</param>
        /// <returns>return the full absolute data path</returns>
        string GetFullAbsoluteDataPath(IArchitectureElement archiElement, string dataRelativePath);

        /// <summary>
        /// Gets the full bitmaps absolute path folder
        /// </summary>
        /// <param name="bitmapRelativePath">Relative path of the bitmap</param>
        /// <returns>return the full bitmap path folder</returns>
        string GetFullAbsoluteBitmapsPath(string bitmapRelativePath);

        /// <summary>
        /// Gets the full Bin absolute path folder
        /// </summary>
        /// <param name="binRelativePath">Relative path of the bin folder</param>
        /// <returns>return the full bin path folder</returns>
        string GetFullAbsoluteBinPath(string binRelativePath);

        /// <summary>
        /// Gets the data folder absolute path
        /// </summary>
        /// <param name="relativePath">Relative path from the 'datas' folder</param>
        /// <returns>return the full program data folder path</returns>
        string GetProgramDataFolderPath(string relativePath);

        /// <summary>
        /// Reads a value into PS3 DataBase
        /// </summary>
        /// <param name="relativePath">Relative path (from the current domain) to the requested value</param>
        /// <returns>Value read in the DB</returns>
        string ReadPS3DBValue(string relativePath);

        /// <summary>
        /// Reads a value into PS3 DataBase
        /// </summary>
        /// <param name="path">Complete path</param>
        /// <returns>Value read in the DB</returns>
        string ReadPS3DBValueFromRoot(string path);

        /// <summary>
        /// Writes a value into PS3 DataBase
        /// </summary>
        /// <param name="relativePath">Relative path (from the current domain) to the value</param>
        /// <param name="propertyValue">Value to be writen in the DB</param>
        /// <returns>True: okay, False: not okay (or not writable)</returns>
        bool WritePS3DBValue(string relativePath, string propertyValue);

        /// <summary>
        /// Get the subProperties of the given property
        /// </summary>
        /// <param name="propertyName">Name of the root property</param>
        /// <returns>Dictionary of sub properties of the given property. Empty dictionary if no property found</returns>
        Dictionary<string, string> GetPS3DBSubProperties(string propertyName);

        /// <summary>
        /// Get the name of the subkeys of the given property
        /// </summary>
        /// <param name="propertyName">Path of the root property</param>
        /// <returns>List of all the given property's subkeys. Returns an empty list if no sub property found</returns>
        List<string> GetPS3DBSubPropertiesKeys(string propertyName);

        /// <summary>
        /// Notifies that the domain architecture has been modified.
        /// </summary>
        void NotifyArchitectureUpdated();

        /// <summary>
        /// Raised when the domain architecture has been modified.
        /// </summary>
        event ArchitectureUpdatedHandler ArchitectureUpdated;

        #endregion

        #region On fly settings page

        /// <summary>
        /// Gets the system tag from the "frames" propertie in the FirstLevel.xml file
        /// </summary>
        string SystemTag
        {
            get;
        }

        /// <summary>
        /// Gets or sets the user level using the dtm (user, supervisor, admin)
        /// </summary>
        UserLevel UserLevel
        {
            get; set;
        }

        /// <summary>
        /// Alows backoffices to allow the dataset modification in respect to supervisor and admin access
        /// </summary>
        bool AllowModification
        {
            get; set;
        }

        /// <summary>
        /// Gets the information about update of ModuleIdUpdateRequired property
        /// </summary>
        bool? ModuleIdUpdateRequired
        {
            get;
        }

        /// <summary>
        /// Sets dtm mode between runtime and configuration
        /// </summary>
        DtmMode DtmMode
        {
            get; set;
        }

        #endregion

        #region On technoDataBase management

        /// <summary>
        /// Gets the validation status from backoffices
        /// </summary>
        /// <param name="typeOfDatasetChange">Type of modification done on the dataset</param>
        /// <returns>True if dataset is validated</returns>
        bool ValidateModification(TypeOfDatasetChange typeOfDatasetChange);

        #endregion

        #region Frame management

        /// <summary>
        /// It is true when the instantiated frame pas implement IControlInterface.
        /// This parameter is set by frame bom
        /// </summary>
        bool IsControlInterface
        {
            get; set;
        }

        /// <summary>
        /// It is true when the instantiated frame implement IControlInterfacePlus.
        /// This parameter is set by frame bom
        /// </summary>
        bool IsControlInterfacePlus
        {
            get; set;
        }

        /// <summary>
        /// It is true when the instantiated frame is a cetlocalFrame or cetframe.
        /// This parameter is set by frame bom
        /// </summary>
        bool IsCetFrame
        {
            get; set;
        }
        #endregion
    }
}
