/*
 * Groups agents by listing their IDs as strings, not as agent records.
 */
using System.Collections.Generic;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A group of agents.
    /// </summary>
    public class AgentGroupConstruct : AutomationConstruct
    {
        public AgentGroupConstruct()
        {
            Type = ConstructType.AgentGroup;
            // A new group starts with an empty list, not null.
            AgentIDs = new List<string>();
        }

        public List<string> AgentIDs { get; set; }
    }
}
