using System.Xml.Serialization;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A node on a workflow's canvas. ConstructID and ConstructType name what it runs (a task, a
    /// process, another workflow, ...); AgentID where it runs.
    /// </summary>
    [XmlInclude(typeof(WorkFlowTriggerConstruct))]
    [XmlInclude(typeof(WorkFlowWaitConstruct))]
    [XmlInclude(typeof(WorkFlowConditionConstruct))]
    public class WorkFlowItemConstruct : ObjectConstruct
    {
        public WorkFlowItemConstruct()
        {
            Type = ConstructType.WorkflowItem;
            // Import looks up every node's agent and construct; nodes that run neither (waits,
            // conditions) have empty ones, not null.
            AgentID = string.Empty;
            ConstructID = string.Empty;
        }

        public string WorkflowID { get; set; }

        public string ConstructID { get; set; }

        public ConstructType ConstructType { get; set; }

        public string AgentID { get; set; }

        public bool Enabled { get; set; }

        public bool UseLabel { get; set; }

        public string Label { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }

    /// <summary>
    /// A workflow node that starts the workflow when its condition fires.
    /// </summary>
    public class WorkFlowTriggerConstruct : WorkFlowItemConstruct
    {
        public TriggerType TriggerType { get; set; }
    }

    /// <summary>
    /// A workflow node that waits for the links into it.
    /// </summary>
    public class WorkFlowWaitConstruct : WorkFlowItemConstruct
    {
    }

    /// <summary>
    /// A workflow node that branches on an expression.
    /// </summary>
    public class WorkFlowConditionConstruct : WorkFlowItemConstruct
    {
        public string Expression { get; set; }
    }
}
