namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// A version 7 workflow node that starts the workflow when its condition fires.
    /// </summary>
    public class WorkFlowTriggerConstruct : WorkFlowItemConstruct
    {
        public v10.TriggerType TriggerType { get; set; }
    }
}
