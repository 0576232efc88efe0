namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 workflow node that branches on an expression.
    /// </summary>
    public class WorkFlowConditionConstruct : WorkFlowItemConstruct
    {
        public string Expression { get; set; }
    }
}
