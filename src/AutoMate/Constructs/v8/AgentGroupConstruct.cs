/*
 * Lists member agents by ID only. The list starts empty, and nothing here removes duplicates or
 * checks that the IDs exist.
 */
using System.Collections.Generic;

namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// A version 8 group of agents.
    /// </summary>
    public class AgentGroupConstruct : AutomationConstruct
    {
        public AgentGroupConstruct()
        {
            Type = v10.ConstructType.AgentGroup;
            AgentIDs = new List<string>();
        }

        public List<string> AgentIDs { get; set; }
    }
}
