namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// A version 7 workflow node that waits for the links into it.
    /// </summary>
    public class WorkFlowWaitConstruct : WorkFlowItemConstruct
    {
    }
}
