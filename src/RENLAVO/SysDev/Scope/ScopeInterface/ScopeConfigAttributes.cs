/*
 * Reads which scope is selected and builds one sub-configuration wrapper per scope name, keyed by
 * the name that also identifies its model configuration.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// The selected scope (configuration "ScopeConfig") and the configuration of each scope ("Slow", "Fast").
    /// </summary>
    public class ScopeConfigAttributes
    {
        /// <summary>
        /// Each name is both the dictionary key and the configuration id; for "Slow",
        /// ScopeSubConfigAttributes also looks up "SlowChannels" and "SlowTriggers".
        /// </summary>
        private static readonly string[] ScopeNames = { "Slow", "Fast" };

        public ScopeConfigAttributes(IModel model)
        {
            this.SelectedScopeAttr = model.GetConfiguration("ScopeConfig").GetAttribute("SelectedScopeType");
            this.ScopeSubConfigDic = new Dictionary<string, ScopeSubConfigAttributes>();
            foreach (string scopeName in ScopeNames)
            {
                this.ScopeSubConfigDic[scopeName] = new ScopeSubConfigAttributes(model.GetConfiguration(scopeName), scopeName);
            }
        }

        public IExtendedAttribute SelectedScopeAttr { get; private set; }

        public Dictionary<string, ScopeSubConfigAttributes> ScopeSubConfigDic { get; private set; }
    }
}
