/*
 * Defines a version 7 agent group that holds its member agents as a list of ID strings.
 */
using System.Collections.Generic;

namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// A version 7 group of agents.
    /// </summary>
    public class AgentGroupConstruct : AutomationConstruct
    {
        public AgentGroupConstruct()
        {
            Type = v10.ConstructType.AgentGroup;
            // Starts empty so a new group has no members; duplicate IDs are not prevented.
            AgentIDs = new List<string>();
        }

        public List<string> AgentIDs { get; set; }
    }
}
