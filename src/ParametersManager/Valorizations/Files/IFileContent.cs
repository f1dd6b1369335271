/*
 * Gives a file's content as an indexed list of content elements.
 */
using System.Collections.Generic;

namespace ParametersManager.Valorizations.Files
{
    public interface IFileContent
    {
        IList<FileContentElement> GetContent();
    }
}
