namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// A version 8 workflow node that branches on an expression.
    /// </summary>
    public class WorkFlowConditionConstruct : WorkFlowItemConstruct
    {
        public string Expression { get; set; }
    }
}
