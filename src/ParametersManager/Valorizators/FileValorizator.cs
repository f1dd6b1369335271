/*
 * Builds a File from a file descriptor. It takes the descriptor's name and version, adds the
 * content elements that each reference description creates against the context's model, and then
 * attaches the encoder that the context's FileConverterManager returns for that same name and
 * version pair.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.File;
using ParametersManager.Valorizations.Files;
using ParametersManager.Descriptors.Loaders.File;

namespace ParametersManager.Valorizators
{
    internal sealed class FileValorizator : AttributeSetValorizator
    {
        #region Constructeur

        public FileValorizator(IValorizationContext myValorizationContext, Valorizator rootValorizator)
            : base(myValorizationContext, rootValorizator)
        {
        }

        #endregion

        /// <summary>
        /// Returns a new File on every call; it does not check for duplicates, and the caller
        /// decides whether the file is added.
        /// </summary>
        public File Valorize(IFileDescriptor fileDescriptor)
        {
            string fileName = fileDescriptor.GetName();
            string fileVersion = fileDescriptor.GetVersion();

            File file = new File(fileName, fileVersion);
            IEnumerable<FileContentElement> fileContentElements;

            foreach (ReferenceDescription fileContentElement in fileDescriptor.GetContent())
            {
                // Each reference can yield any number of elements, and they are appended in the
                // descriptor's content order.
                fileContentElements = fileContentElement.CreateNew(Context.Model);
                file.AddContentElements(fileContentElements);
            }

            // The encoder is chosen by the name and version pair, so two files with equal name and
            // version get the encoder for the same key.
            FileEncoder fileEncoder = Context.FileConverterManager.GetEncoder(fileName, fileVersion);

            file.SetFileEncoder( fileEncoder);

            return file;
        }
    }
}
