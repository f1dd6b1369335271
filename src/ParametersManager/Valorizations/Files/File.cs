using System;
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using KernelInterfaces.Techno;
using ParametersManager.Descriptors;

namespace ParametersManager.Valorizations.Files
{
    /// <summary>
    /// This class defines a file object.
    /// </summary>
    internal sealed class File : IFile, IFileContent
    {
        #region Private Attributes

        /// <summary>
        /// Name of the file.
        /// </summary>
        private readonly string fileName;

        /// <summary>
        /// File version
        /// </summary>
        private readonly string version;

        /// <summary>
        /// File contents of the file.
        /// </summary>
        private readonly List<FileContentElement> contents;

        /// <summary>
        /// File encoder to decode File
        /// </summary>
        private FileEncoder encoder;
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a File object with given parameters.
        /// </summary>
        /// <param name="name">Name of the file. Default = NULL</param>
        /// <param name="version">Version of the file. Default = NULL</param>
        public File(string name, string version)
        {
            this.fileName = name;
            this.version = version;
            this.contents = new List<FileContentElement>();
        }

        #endregion

        #region File logic

        /// <summary>
        /// Set file content with already read data.
        /// This method is to be used after loading file of its type
        /// so as to set it content before using it as parameters source
        /// or simply to update its content.
        /// (If Loading File Content is not featured for this fileType, need only to implement SetFileContent)
        /// </summary>
        /// <param name="content">File raw data read from configuration</param>
        /// <returns>True if content has been set else false</returns>
        public bool SetFileContent(byte[] content)
        {
            bool returnValue = this.encoder.CanWriteData(this, content);
            if (returnValue)
                this.encoder.WriteInFile(this, content);
            
            return returnValue;
        }

		/// <summary>
        /// Set file content with already read data and writes configured file.
        /// (If Loading File Content is not featured for this fileType, need only to implement SetFileContent)
		/// </summary>
		/// <param name="content">File raw data read from configuration</param>
		/// <param name="configName">Configured name of the file</param>
		/// <returns>True if content has been set else false</returns>
		public bool SetFileContent(byte[] content, string configName)
        {
            bool returnValue = this.encoder.CanWriteData(this, content);
            if (returnValue)
                this.encoder.WriteInFile(this, content, configName);
			
            return returnValue;
		}

        /// <summary>
        /// Set file content with already read data and writes configured file based on config name and usecase.
        /// (If Loading File Content is not featured for this fileType, need only to implement SetFileContent)
        /// </summary>
        /// <param name="content">File raw data read from configuration</param>
        /// <param name="configName">Configured name of the file</param>
        /// <param name="currentUsecase">Confugured usecase of the file</param>
        /// <returns>True if content has been set else false</returns>
        public bool SetFileContent(byte[] content, string configName, string currentUsecase)
        {
            bool returnValue = this.encoder.CanWriteData(this, content);
            if (returnValue)
                this.encoder.WriteInFile(this, content, configName, currentUsecase);

            return returnValue;
        }

        /// <summary>
        /// Sets the file content with already read data.
        /// This method is to be used after loading file of its type
        /// so as to set it content before using it as parameters source
        /// or simply to update its content.
        /// (If Loading File Content is not featured for this fileType, need only to implement SetFileContent)
        /// </summary>
        /// <param name="content">File raw data read from configuration</param>
        /// <returns>True if content has been set else false</returns>
        public bool SetFileContent(object content)
        {
            bool returnValue = this.encoder.CanWriteData(this, content);
            if (returnValue)
                this.encoder.WriteInFile(this, content);
            
            return returnValue;
        }

        /// <summary>
        /// Sets the file content with already read data and writes configured file.
        /// (If Loading File Content is not featured for this fileType, need only to implement SetFileContent)
        /// This method is called when the VWT calls the method to execute the configuration file
        /// </summary>
        /// <param name="content">File raw data read from configuration</param>
        /// <param name="configName">Configured name of the file</param>
        /// <returns>True if content has been set else false</returns>
        public bool SetFileContent(object content, string configName)
        {
            bool returnValue = this.encoder.CanWriteData(this, content);
            if (returnValue)
                this.encoder.WriteInFile(this, content, configName);
            
            return returnValue;
        }

        /// <summary>
        /// Sets the file content with already read data and writes configured file based on config name and usecase.
        /// (If Loading File Content is not featured for this fileType, need only to implement SetFileContent)
        /// </summary>
        /// <param name="content">File raw data read from configuration</param>
        /// <param name="configName">Configured name of the file</param>
        /// <param name="currentUsecase">Confugured usecase of the file</param>
        /// <returns>True if content has been set else false</returns>
        public bool SetFileContent(object content, string configName, string currentUsecase)
        {
            bool returnValue = this.encoder.CanWriteData(this, content);
            if (returnValue)
                this.encoder.WriteInFile(this, content, configName, currentUsecase);

            return returnValue;
        }

        /// <summary>
        /// Called by configurationManager to know if a specific configuration name : usecase combination can write the raw file, based on content data dif.
        /// </summary>
        /// <param name="content">Raw file data to validate</param>
        /// <param name="configName">Configuration Name of that file</param>
        /// <returns>
        /// A type of change in the file
        /// </returns>
        public TypeOfDatasetChange ValidateFileContent(byte[] content, string configName)
        {
            TypeOfDatasetChange fileEncoderValidationResult = TypeOfDatasetChange._Unknown;

            if (this.encoder.CanWriteData(this, content))
            {
                fileEncoderValidationResult = this.encoder.ValidateFileContent(this, content, configName);
            }

            return fileEncoderValidationResult;
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <returns>return the name of the file</returns>
        public string GetName()
        {
            return this.fileName;
        }

        /// <summary>
        /// Gets the version of the file.
        /// </summary>
        /// <returns>the version of the file</returns>
        public string GetVersion()
        {
            return this.version;
        }

        /// <summary>
        /// Gets the content of the file.
        /// </summary>
        /// <returns>return the content of the file</returns>
        public IList<FileContentElement> GetContent()
        {
            return this.contents;
        }

        public void AddContentElement(FileContentElement elementToAdd)
        {
            this.contents.Add(elementToAdd);
        }

        public void AddContentElements(IEnumerable<FileContentElement> elements)
        {
            this.contents.AddRange(elements);
        }

        public void SetFileEncoder(FileEncoder fileEncoder)
        {
            this.encoder = fileEncoder;
        }
        
        #endregion

        public byte[] EncodeFileContent()
        {
            return this.encoder.EncodeContent(this);
        }

        public byte[] EncodeFileContent(string confName)
        {
            return this.encoder.EncodeContent(this, confName);
        }

        public byte[] EncodeFileContent(string confName, object[] arguments)
        {
            return this.encoder.EncodeContent(this, confName, arguments);
        }

        public object EncodeFileContentAsObject()
        {
            return this.encoder.EncodeContentAsObject(this);
        }

        public object EncodeFileContentAsObject(string confName)
        {
            return this.encoder.EncodeContentAsObject(this, confName);
        }

        public object EncodeFileContentAsObject(string confName, object[] arguments)
        {
            return this.encoder.EncodeContentAsObject(this, confName, arguments);
        }
    }     
}
