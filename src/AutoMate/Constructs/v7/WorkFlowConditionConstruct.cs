namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// A version 7 workflow node that branches on an expression.
    /// </summary>
    public class WorkFlowConditionConstruct : WorkFlowItemConstruct
    {
        public string Expression { get; set; }
    }
}
