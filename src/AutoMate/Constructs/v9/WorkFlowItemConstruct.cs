using System.Xml.Serialization;

namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A node on a version 9 workflow's canvas. ConstructID and ConstructType name what it runs;
    /// AgentID where it runs.
    /// </summary>
    [XmlInclude(typeof(WorkFlowTriggerConstruct))]
    [XmlInclude(typeof(WorkFlowWaitConstruct))]
    [XmlInclude(typeof(WorkFlowConditionConstruct))]
    public class WorkFlowItemConstruct : ObjectConstruct
    {
        public WorkFlowItemConstruct()
        {
            Type = v10.ConstructType.WorkflowItem;
            // Import looks up every node's agent and construct; nodes that run neither (waits,
            // conditions) have empty ones, not null.
            AgentID = string.Empty;
            ConstructID = string.Empty;
        }

        public string WorkflowID { get; set; }

        public string ConstructID { get; set; }

        public v10.ConstructType ConstructType { get; set; }

        public string AgentID { get; set; }

        public bool Enabled { get; set; }

        public bool UseLabel { get; set; }

        public string Label { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
