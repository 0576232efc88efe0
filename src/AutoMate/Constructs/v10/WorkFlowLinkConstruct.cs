namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// An arrow between two workflow nodes (SourceID to DestinationID), followed on the given
    /// result.
    /// </summary>
    public class WorkFlowLinkConstruct : ObjectConstruct
    {
        public WorkFlowLinkConstruct()
        {
            Type = ConstructType.WorkflowLink;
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
