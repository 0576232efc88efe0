namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// A version 8 workflow node that waits for the links into it.
    /// </summary>
    public class WorkFlowWaitConstruct : WorkFlowItemConstruct
    {
    }
}
