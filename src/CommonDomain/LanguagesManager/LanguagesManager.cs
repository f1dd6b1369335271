/*
 * Tracks the current UI language as a numeric LCID held in a parameter attribute, and loads or
 * unloads translation rule files in the dependencies engine to match it. Initialize must run
 * first, since nearly every method reads the attribute it fetches; nothing is loaded until
 * Activate sets the started flag. AddTranslationsFromFiles parses each file name into language,
 * provider and model, and stores a Rule under those three keys. ApplyTranslations loads the rules
 * whose model is present now, and the ModelLoaded handler loads those whose model appears later.
 * SetCurrentLanguage picks the closest supported culture, swaps the rule sets and changes the UI
 * culture, or, while paused, keeps the request until Pause(false).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.ElementsProvider;
using ParametersManager.Valorizations.Attributes;
using System.Globalization;
using DependenciesEngine;
using ArchitectureLayer.Languages;
using ParametersManager.Architecture;
using GUIManager.Architecture;
using System.IO;
using ParametersManager.Valorizations.Model;

namespace CommonDomain.LanguagesManager
{
    public class LanguagesManager : FunctionalPort, ILanguagesManager, IAccessible
    {
        /// <summary>
        /// Path of the attribute in the translations parameters manager whose string value is the
        /// current LCID, such as "1036".
        /// </summary>
        private const string CURRENT_CULTURE_ATT_PATH = "MDL#LanguagesConfig|CFG#config|PRM#currentCulture|ATB#val";

        /// <summary>
        /// Gates every load: ApplyTranslations, AddTranslationsFromBuffer and OnModelLoaded do
        /// nothing until Activate sets it, and Pause(true) clears it again.
        /// </summary>
        private bool isStarted = false;
        /// <summary>
        /// < lcid, number of hits, >
        /// </summary>
        private readonly Dictionary<int, int> supportedLanguages;
        private IAttribute currentLanguage;
        private IDependenciesEngine dependenciesEngine;
        private IGUICulturePort guiCulturePort;

        private bool isPaused = false;
        /// <summary>
        /// LCID requested while paused; 0 means no change is waiting.
        /// </summary>
        private int pendingLanguageChange;
        private IKernel kernel;

        private int iterNumberOfPendingTranslations;

        private Dictionary<int, PendingTranslation> pendingTranslations = new  Dictionary<int,PendingTranslation>();
            
        private Dictionary<string, IParametersManagerPort> parameterManagerPortMap;

        /// <summary>
        /// Language string (the first four characters of a rule file name) to provider (a
        /// parameters manager PMId) to model id to the Rule for that file.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, Rule>>> dependenciesFilesByLangByProviderByModel;
        
        #region construction-initialization


        public LanguagesManager(IArchitectureElement portOwner, IKernel kernel)
            : base(portOwner)
        {
            supportedLanguages = new Dictionary<int, int>();

            this.kernel = kernel;
            isPaused = false;
            iterNumberOfPendingTranslations = 0;
            parameterManagerPortMap = new Dictionary<string,IParametersManagerPort>();
            dependenciesFilesByLangByProviderByModel = new Dictionary<string, Dictionary<string, Dictionary<string, Rule>>>();
        }

        #endregion

        public void Initialize(IParametersManagerPort translationsPm, IDependenciesEngine dependenciesEngine, string currentLanguageId, IGUICulturePort guiCulturePort)
        {
            this.dependenciesEngine = dependenciesEngine;
            this.guiCulturePort = guiCulturePort;
            // The stored attribute is kept and then overwritten below when a language id is
            // supplied.
            this.currentLanguage = translationsPm.GetAttribute(CURRENT_CULTURE_ATT_PATH);
                        
            if(currentLanguageId != null)
            {
                currentLanguage.ChangeFromString(this, currentLanguageId);
            }

            // The attribute must hold an integer string here, or int.Parse throws.
            supportedLanguages.Add(int.Parse(currentLanguage.AsString()), 1);
        }

        /// <summary>
        /// Loads the current language's rule file for a model once the parameters manager that owns
        /// it has loaded that model, which covers rules that ApplyTranslations skipped because the
        /// model was missing.
        /// </summary>
        private void OnModelLoaded(IParametersManagerPort sender, IModel loadedModel)
        {
            string lang = currentLanguage.AsString();
            if (!string.IsNullOrEmpty(lang))
            { 
                Dictionary<string, Dictionary<string, Rule>> ruleFilesByModelByProvider = null;
                if (dependenciesFilesByLangByProviderByModel.TryGetValue(lang, out ruleFilesByModelByProvider))
                {
                    Dictionary<string, Rule> ruleFilesByModel = null;
                    Rule rule;
                    if (ruleFilesByModelByProvider.TryGetValue(sender.PMId, out ruleFilesByModel))
                    {
                        if (ruleFilesByModel.TryGetValue(loadedModel.Id, out rule))
                        {
                            if (this.isStarted && !rule.isLoaded)
                            {
                                dependenciesEngine.LoadDependenciesFile(rule.fileName, true);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Pause(true) also stops loading until Activate runs again; Pause(false) replays the last
        /// language change requested while paused.
        /// </summary>
        public void Pause(bool newState)
        {
            if(newState == true)
            {
                isStarted = false;
            }
            if(isPaused && !newState)
            {
                // Cleared before the replay so that SetCurrentLanguage applies the change instead
                // of storing it again.
                isPaused = false;
                if (pendingLanguageChange != 0)
                {
                    SetCurrentLanguage(pendingLanguageChange);
                    pendingLanguageChange = 0;
                }
            }
            isPaused = newState;
        }

        protected override void DoRelease()
        {
            this.currentLanguage = null;
            this.dependenciesEngine = null;
            this.currentLanguage = null;
            supportedLanguages.Clear();
        }

        public IEnumerable<int> GetSupportedLanguages()
        {
            return ReadSupportedLangFromDB();
        }

        /// <summary>
        /// Lit la liste des langues supportées à partir de la PS3DB
        /// </summary>
        /// <returns></returns>
        private IList<int> ReadSupportedLangFromDB()
        {
            // Each key's last path segment is read as an LCID, so "Languages/1036" gives 1036;
            // segments that are not numbers are skipped.
            List<string> subPropList = kernel.GetPS3DBSubPropertiesKeys("Languages");

            List<int> subPropListInt = new List<int>();
            foreach(string subProperty in subPropList)
            {
                string[] splitedSubPropName = subProperty.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                int propertyId;
                if (Int32.TryParse(splitedSubPropName[splitedSubPropName.Length - 1], out propertyId))
                {
                    subPropListInt.Add(propertyId);
                }
            }

            return subPropListInt;
        }

        /// <summary>
        /// Adds only PMIds not seen yet, so each port is subscribed to ModelLoaded once even when
        /// this runs repeatedly.
        /// </summary>
        private void RefreshParameterManagerPortMap()
        {
            IEnumerable<ParametersManagerBrick> parameterManagers = kernel.ElementsProvider.GetElements<ParametersManagerBrick>();
            foreach (ParametersManagerBrick parameterManager in parameterManagers)
            { 
                if(!parameterManagerPortMap.ContainsKey(parameterManager.parameterManagerPort.PMId))
                {
                    parameterManagerPortMap.Add(parameterManager.parameterManagerPort.PMId, parameterManager.parameterManagerPort);
                    parameterManager.parameterManagerPort.ModelLoaded += OnModelLoaded;
                }
            }
        }

        /// <summary>
        /// When not paused, the language resolves to a supported one; while paused, only the raw id
        /// is kept for later.
        /// </summary>
        public void SetCurrentLanguage(int languageId)
        {
            if (isPaused == false)
            {
                bool languageFound;
                languageId = GetSupportedLanguageToUse(languageId, out languageFound);

                guiCulturePort.SupendUI();
                    // Must run before the attribute changes, because ApplyTranslations reads the
                    // attribute to find the old language whose groups it unloads.
                    ApplyTranslations(languageId.ToString(CultureInfo.InvariantCulture));
                    currentLanguage.ChangeFromString(this.Owner, languageId.ToString(CultureInfo.InvariantCulture));
                CultureInfo ci = CultureInfo.GetCultureInfo(languageId);
                // When only the fallback language was chosen, the GUI culture stays as it was, but
                // the services culture still changes.
                if(languageFound)
                {
                    guiCulturePort.ChangeUICulture(ci);
                }
                kernel.ServicesManager.ChangeUICulture(ci);
                guiCulturePort.ResumeUI();
            }
            else
            {
                pendingLanguageChange = languageId;
            }
        }

        /// <summary>
        /// Takes the first supported culture matching the request by exact LCID, by being its
        /// child, or by sharing a non-invariant parent. Example: a request for 2057 (en-GB) with
        /// {1033, 1036} supported fails the first two tests for 1033, but both have parent 9, so
        /// 1033 is returned and languageFound is true. With no match it falls back to 1033 if
        /// supported, else 9, and languageFound stays false.
        /// </summary>
        private int GetSupportedLanguageToUse(int newLanguageId, out bool languageFound)
        {
            int languageIf = 1033;
            IList<int> supportedLang = GetSupportedLanguages().ToList();

            // CultureInfo.GetCultureInfo throws for an LCID that the platform does not know.
            CultureInfo newCulture = CultureInfo.GetCultureInfo(newLanguageId);

            languageFound = false;
            foreach (int supportedLanguage in supportedLang)
            {
                CultureInfo supportedCulture = CultureInfo.GetCultureInfo(supportedLanguage);
                if((supportedCulture.LCID == newCulture.LCID) ||
                   (supportedCulture.Parent.LCID == newCulture.LCID))
                {
                    languageIf = supportedCulture.LCID;
                    languageFound = true;
                    break;
                }
                else if (supportedCulture.Parent.LCID == newCulture.Parent.LCID
                         && supportedCulture.Parent.LCID != CultureInfo.InvariantCulture.LCID)
                {
                    languageIf = supportedCulture.LCID;
                    languageFound = true;
                    break;
                }
            }
            if (languageFound == false)
            {
                if (supportedLang.Contains(1033))
                {
                    languageIf = 1033;
                }
                else
                {
                    languageIf = 9; // previous default language was set to en-US : 1033
                }
            }

            return languageIf;
        }

        /// <summary>
        /// Post-increment: the ids run 0, 1, 2, and so on.
        /// </summary>
        private int GetNewPendingId()
        { 
            return iterNumberOfPendingTranslations++;
        }

        /// <summary>
        /// A name such as "1036_Prov#X#MDL_Main" gives language "1036", provider "Prov#X" and model
        /// "Main". Names without "#MDL" after the start, or without a numeric first four
        /// characters, are skipped.
        /// </summary>
        public void AddTranslationsFromFiles(string ownerId, string[] rulesPath)
        {
            
            string mdlId = "#MDL";
            if (rulesPath != null)
            {
                foreach (string rulePath in rulesPath)
                {
                    //set filename to xltsignal file
                    string fileName = Path.GetFileNameWithoutExtension(rulePath);
                    //set language from begining of filename
                    string language = fileName.Substring(0, 4);
                    int langId = 0;
                    int indexOfMdl = fileName.IndexOf(mdlId);
                    if (indexOfMdl > 0 && int.TryParse(language, out langId))
                    {
                        //set provider from filename between "CFG__" and "#MDL"
                        string provider = fileName.Substring(5, indexOfMdl - mdlId.Length - 1);
                        //set model from fiename after "#MDL"
                        string model = fileName.Substring(indexOfMdl + mdlId.Length + 1);
                        
                        StoreRules(language, provider, new Rule(rulePath, model));
                    }
                }
                //refresh ParamMgr map ( in case new Paramgr are not instanciated yet)
                RefreshParameterManagerPortMap();
                //apply translations
                this.ApplyTranslations(currentLanguage.AsString());
            }
        }

        /// <summary>
        /// Creates the missing levels as needed; a second rule for the same language, provider and
        /// model is ignored, so the first file wins.
        /// </summary>
        private void StoreRules(string languageId, string provider, Rule rule)
        {
            if (!dependenciesFilesByLangByProviderByModel.ContainsKey(languageId))
            {
                dependenciesFilesByLangByProviderByModel.Add(languageId, new Dictionary<string, Dictionary<string, Rule>>());
            }
            if (!dependenciesFilesByLangByProviderByModel[languageId].ContainsKey(provider))
            {
                dependenciesFilesByLangByProviderByModel[languageId].Add(provider, new Dictionary<string, Rule>());
            }
            if (!dependenciesFilesByLangByProviderByModel[languageId][provider].ContainsKey(rule.modelName))
            {
                dependenciesFilesByLangByProviderByModel[languageId][provider].Add(rule.modelName, rule);
            }
        }

        /// <summary>
        /// Does nothing unless started and rules exist for the new language; in that case the old
        /// language's rules also stay loaded.
        /// </summary>
        private void ApplyTranslations(string newLanguage)
        {
            if (isStarted && dependenciesFilesByLangByProviderByModel.ContainsKey(newLanguage))
            {
                guiCulturePort.SupendUI();
                //unload all translations for old language
                if (currentLanguage.AsString() != newLanguage)
                {
                    string oldLanguage = currentLanguage.AsString();
                    if (dependenciesFilesByLangByProviderByModel.ContainsKey(oldLanguage))
                    {
                        foreach (KeyValuePair<string, Dictionary<string, Rule>> provider in dependenciesFilesByLangByProviderByModel[oldLanguage])
                        {
                            // The group name is the language plus the provider up to its last '#';
                            // "Prov#X" under "1036" gives "1036_Prov".
                            string groupName = oldLanguage + "_" + provider.Key.Substring(0, provider.Key.LastIndexOf("#"));
                            dependenciesEngine.UnloadDependenciesFromGroup(groupName);
                            foreach(KeyValuePair<string, Rule> modele in provider.Value)
                            {
                                // Reset so that switching back to this language loads its files
                                // again.
                                modele.Value.isLoaded = false;
                            }
                        }
                    }
                }

                //load all translation for new language
                foreach (KeyValuePair<string, Dictionary<string, Rule>> provider in dependenciesFilesByLangByProviderByModel[newLanguage])
                {
                    foreach(KeyValuePair<string, Rule> model in provider.Value)
                    {
                        // A rule loads only if its provider is known and currently holds the
                        // model; other rules wait for OnModelLoaded. isLoaded keeps repeated calls
                        // from loading a file twice.
                        if(parameterManagerPortMap.ContainsKey(provider.Key) 
                            && !model.Value.isLoaded
                            && parameterManagerPortMap[provider.Key].GetModel(model.Value.modelName) != null)
                        {
                            dependenciesEngine.LoadDependenciesFile(model.Value.fileName, true);
                            model.Value.isLoaded = true;
                        }
                    }
                }
                guiCulturePort.ResumeUI();
            }
        }

        /// <summary>
        /// Rule text for any language other than the current one, or sent before Activate, is
        /// dropped rather than queued.
        /// </summary>
        public void AddTranslationsFromBuffer(int languageId, string rulesBuffer, string ownerId)
        {
            if (isStarted && currentLanguage.AsString() == languageId.ToString())
            {
                guiCulturePort.SupendUI();
                dependenciesEngine.LoadDependencies(rulesBuffer, true, ownerId);
                guiCulturePort.ResumeUI();
            }
        }

        public void RemoveTranslation(string rulesGroupId)
        {
            
            // dependenciesEngine is null after DoRelease, so the unload is skipped then.
            if (dependenciesEngine != null)
            {
                dependenciesEngine.UnloadDependenciesFromGroup(rulesGroupId);
            }
            // Unsubscribes and rebuilds the map, so it holds only the parameters managers that
            // still exist, each subscribed once.
            foreach (IParametersManagerPort port in parameterManagerPortMap.Values)
            {
                port.ModelLoaded -= OnModelLoaded;
            }
            parameterManagerPortMap.Clear();
            RefreshParameterManagerPortMap();

            foreach (KeyValuePair<string, Dictionary<string, Dictionary<string, Rule>>> langProv in dependenciesFilesByLangByProviderByModel)
            {
                foreach(KeyValuePair<string, Dictionary<string, Rule>> providerModel in langProv.Value)
                { 
                    if(!parameterManagerPortMap.ContainsKey(providerModel.Key))
                    {
                        // Only the innermost dictionary is cleared: the provider key stays with no
                        // rules, and the dictionaries being enumerated are not modified.
                        dependenciesFilesByLangByProviderByModel[langProv.Key][providerModel.Key].Clear();
                    }
                }
            }
        }

        public string GetCurrentLanguageId()
        {
            return currentLanguage.AsString();
        }

        public void Activate()
        {
            isStarted = true;
            if (currentLanguage != null)
            {
                this.ApplyTranslations(currentLanguage.AsString());
            }
        }

    }

    #region utilites
    /// <summary>
    /// Holds an owner id, a rules string, a flag telling whether that string is a buffer, and a
    /// language id.
    /// </summary>
    struct PendingTranslation
    {
        public string ownerId;
        public string rules;
        public bool isBuffer;
        public int langId;

        public PendingTranslation(string ownerId, string rules, bool isBuffer, int langId)
        {
            this.isBuffer = isBuffer;
            this.ownerId = ownerId;
            this.langId = langId;
            this.rules = rules;
        }
    }
    /// <summary>
    /// One translation rule file: fileName is passed to LoadDependenciesFile, and modelName is its
    /// key under the provider. isLoaded is set by ApplyTranslations and reset when that language is
    /// unloaded.
    /// </summary>
    class Rule
    {
        public string fileName = null;
        public string modelName = null;
        public bool isLoaded = false;

        public Rule(string fileName, string modelName)
        {
            this.fileName = fileName;
            this.modelName = modelName;
            this.isLoaded = false;
        }
    }
    #endregion
}
