using System;
using System.Linq;
using ArchitectureLayer.Architecture;
using KernelInterfaces.Techno;
using ParametersManager.Descriptors;

namespace ParametersManager.Valorizations.Files
{
    /// <summary>
    /// This class defines the base for managing file decoding.
    /// </summary>
    public abstract class FileEncoder
    {

        #region Protected Attribute

        protected IKernel kernel = null;

        #endregion

        public ArchitectureLayer.Architecture.IKernel Kernel
        {
            set { this.kernel = value; }
        }


        #region File Logic


        /// <summary>
        /// Encode file content to raw data
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <returns>File content after decoding</returns>
        public virtual byte[] EncodeContent(IFileContent fileToEncode)
        {
            return null;
        }

        /// <summary>
        /// Encode file content to raw data
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="confName">Configuration defined name of this file</param>
        /// <returns>File content after decoding</returns>
        public virtual byte[] EncodeContent(IFileContent fileToEncode, string confName)
        {
            return null;
        }

        /// <summary>
        /// Encode file content to raw data
        /// This method is called when the VWT calls the method to execute the configuration file
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="confName">Configuration defined name of this file</param>
        /// <param name="arguments">Additional arguments of execute method</param>
        /// <returns>File content after decoding</returns>
        public virtual byte[] EncodeContent(IFileContent fileToEncode, string confName, params object[] arguments)
        {
            return null;
        }

        /// <summary>
        /// Encode file content to object
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <returns>File content after decoding</returns>
        public virtual object EncodeContentAsObject(IFileContent fileToEncode)
        {
            return null;
        }

        /// <summary>
        /// Encode file content to object
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="confName">Configuration defined name of this file</param>
        /// <returns>File content after decoding</returns>
        public virtual object EncodeContentAsObject(IFileContent fileToEncode, string confName)
        {
            return null;
        }

        /// <summary>
        /// Encode file content to object
        /// This method is called when the VWT calls the method to execute the configuration file
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="confName">Configuration defined name of this file</param>
        /// <param name="arguments">Additional arguments of execute method</param>
        /// <returns>File content after decoding</returns>
        public virtual object EncodeContentAsObject(IFileContent fileToEncode, string confName, params object[] arguments)
        {
            return null;
        }

        /// <summary>
        /// Decode a raw data to write it in file using encoder(the encoder can change the current datas).
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="fileData">The raw data of file.</param>
        public virtual void WriteInFile(IFileContent fileToEncode, byte[] fileData)
        {
        }

        /// <summary>
        /// Decode a raw data to write it in file using encoder(the encoder can change the current datas).
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="fileData">The raw data of file.</param>
        /// <param name="configName">Configured name of the file</param>
        public virtual void WriteInFile(IFileContent fileToEncode, byte[] fileData, string configName)
        {
        }

        /// <summary>
        /// Decode a raw data to write it in file using encoder(the encoder can change the current datas).
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="fileData">The raw data of file.</param>
        /// <param name="configName">Configured name of the file</param>
        /// <param name="currentUsecase">Configured usecase of the file</param>
        public virtual void WriteInFile(IFileContent fileToEncode, byte[] fileData, string configName, string currentUsecase)
        {
        }

        /// <summary>
        /// Decode a raw data to write it in file using encoder(the encoder can change the current datas).
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="fileData">The raw data of file.</param>
        public virtual void WriteInFile(IFileContent fileToEncode, object fileData)
        {
        }

        /// <summary>
        /// Decode a raw data to write it in file using encoder(the encoder can change the current datas).
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="fileData">The raw data of file.</param>
        /// <param name="configName">Configured name of the file</param>
        public virtual void WriteInFile(IFileContent fileToEncode, object fileData, string configName)
        {
        }

        /// <summary>
        /// Decode a raw data to write it in file using encoder(the encoder can change the current datas).
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="fileData">The raw data of file.</param>
        /// <param name="configName">Configured name of the file</param>
        /// <param name="currentUsecase">Configured usecase of the file</param>
        public virtual void WriteInFile(IFileContent fileToEncode, object fileData, string configName, string currentUsecase)
        {
        }

        /// <summary>
        /// Called by configurationManager to know if a specific configuration name : usecase combination can write the raw file, based on content data difference
        /// </summary>
        /// <param name="fileToEncode">File object from ParametersManager which content has to be encoded</param>
        /// <param name="fileData">Raw file data to validate</param>
        /// <param name="configName">Configuration Name of that file</param>
        /// <returns>
        /// True if content can be set, this type of change is unknown
        /// </returns>
        public virtual TypeOfDatasetChange ValidateFileContent(IFileContent fileToEncode, byte[] fileData, string configName)
        {
            return TypeOfDatasetChange._Unknown;
        }

        /// <summary>
        /// Called by configurationManager to know if a specific configuration name : usecase combination can write the raw file, based on content data validity 
        /// </summary>
        /// <param name="fileToWriteOn">File object from ParametersManager to write on</param>
        /// <param name="fileData">Raw data of the file</param>
        /// <returns>True if the content can be written on the file that use this encoder</returns>
        public abstract bool CanWriteData(IFileContent fileToWriteOn, byte[] fileData);

        /// <summary>
        /// Called by configurationManager to know if a specific configuration name : usecase combination can write the raw file, based on content data validity 
        /// </summary>
        /// <param name="fileToWriteOn">File object from ParametersManager to write on</param>
        /// <param name="fileData">Raw data of the file</param>
        /// <returns>True if the content can be written on the file that use this encoder</returns>
        public abstract bool CanWriteData(IFileContent fileToWriteOn, object fileData); 

        #endregion
    }
}
