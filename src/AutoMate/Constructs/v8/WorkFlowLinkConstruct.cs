namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// An arrow between two version 8 workflow nodes (SourceID to DestinationID), followed on the
    /// given result.
    /// </summary>
    public class WorkFlowLinkConstruct : ObjectConstruct
    {
        public WorkFlowLinkConstruct()
        {
            Type = v10.ConstructType.WorkflowLink;
        }

        public string WorkflowID { get; set; }

        public string SourceID { get; set; }

        public string DestinationID { get; set; }

        public int SourcePoint { get; set; }

        public int DestinationPoint { get; set; }

        public int LinkType { get; set; }

        public int ResultType { get; set; }

        public string Value { get; set; }
    }
}
