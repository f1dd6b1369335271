/*
 * Plain settable holder for an environment name, a string-to-string map and a list of protocol
 * names.
 */
using System.Collections.Generic;

namespace AladdinDrivePanels
{
    public class AutomationEnvConfig
    {
        public string AutomationEnvironment { get; set; }

        public Dictionary<string, string> CommericalReference { get; set; }

        public List<string> FieldbusProtocols { get; set; }
    }
}
