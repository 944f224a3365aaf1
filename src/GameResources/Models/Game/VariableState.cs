/*
 * Named true/false flags. A name that was never set reads as false, and setting a name again
 * overwrites it. The dictionary is public, so it is saved.
 */
using System.Collections.Generic;

namespace GameResources.Models.Game
{
    public class VariableState
    {
        public IDictionary<string, bool> Variables { get; set; }

        public VariableState()
        {
            Variables = new Dictionary<string, bool>();
        }

        public bool GetVariable(string name)
        {
            return Variables.ContainsKey(name) && Variables[name];
        }

        public void SetVariable(string name, bool value)
        {
            Variables[name] = value;
        }
    }
}
