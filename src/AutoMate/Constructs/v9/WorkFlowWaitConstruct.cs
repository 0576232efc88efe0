namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 workflow node that waits for the links into it.
    /// </summary>
    public class WorkFlowWaitConstruct : WorkFlowItemConstruct
    {
    }
}
