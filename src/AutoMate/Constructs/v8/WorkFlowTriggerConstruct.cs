namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// A version 8 workflow node that starts the workflow when its condition fires.
    /// </summary>
    public class WorkFlowTriggerConstruct : WorkFlowItemConstruct
    {
        public v10.TriggerType TriggerType { get; set; }
    }
}
