using System.Collections.Generic;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A workflow: its triggers, items, the links between them and its variables.
    /// </summary>
    public class WorkFlowConstruct : AutomationConstruct
    {
        public WorkFlowConstruct()
        {
            Type = ConstructType.Workflow;
            Triggers = new List<WorkFlowTriggerConstruct>();
            Items = new List<WorkFlowItemConstruct>();
            Links = new List<WorkFlowLinkConstruct>();
            Variables = new List<VariableConstruct>();
        }

        public double ZoomFactor { get; set; }

        public LinkLayouts LinkType { get; set; }

        public List<WorkFlowTriggerConstruct> Triggers { get; set; }

        /// <summary>
        /// Plain items, waits and conditions.
        /// </summary>
        public List<WorkFlowItemConstruct> Items { get; set; }

        public List<WorkFlowLinkConstruct> Links { get; set; }

        public List<VariableConstruct> Variables { get; set; }
    }
}
