/*
 * Holds a group of agents as a list of agent ID strings. The constructor creates the list empty,
 * so a new group has no members rather than null.
 */
using System.Collections.Generic;

namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 group of agents.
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
