using ArchitectureLayer.Architecture.ElementsProvider;
using System.Collections.Generic;

namespace ArchitectureLayer.Languages
{
    /// <summary>
    /// Interface that must be implemented to create a new translations supplier architecture element
    /// </summary>
    public interface ILanguagesManager: IAccessible
    {
        IEnumerable<int> GetSupportedLanguages();

        /// <summary>
        /// This method allows the LanguagesManager's owner to change the current language
        /// A LanguagesManager shall ensure that it is synchronized with the other LanguagesManager that may exist in the same process
        /// </summary>
        /// <param name="languageId">New current language identifier</param>
        void SetCurrentLanguage(int languageId);

        /// <summary>
        /// This method allows the LanguagesManager's owner to add new translation rules from a files containing xml translation rules
        /// </summary>
        /// <param name="ownerId">Identifier of the Architecture's element which owns the rules</param>
        /// <param name="rulesPath">Path of the files from which the rules must be retrieved</param>
        void AddTranslationsFromFiles(string ownerId, string[] rulesPath);

        /// <summary>
        /// This method allows the LanguagesManager's owner to add new translation rules from a buffer containing translation rules
        /// </summary>
        /// <param name="languageId">Language id concerned by the rules</param>
        /// <param name="rulesBuffer">File buffer containg translations</param>
        /// <param name="ownerId">Identifier of the Architecture's element which owns the rules</param>
        void AddTranslationsFromBuffer(int languageId, string rulesBuffer, string ownerId);

        /// <summary>
        /// This method allows the LanguagesManager's owner to remove translation rules according to a specified owner
        /// </summary>
        /// <param name="ownerId">Identifier of the Architecture's element which owns the rules</param>
        void RemoveTranslation(string ownerId);

        /// <summary>
        /// This method allows the LanguagesManager's owner to retrieve the current language
        /// </summary>
        /// <returns>The identifier of the current language</returns>
        string GetCurrentLanguageId();

        void Activate();
    }
}
