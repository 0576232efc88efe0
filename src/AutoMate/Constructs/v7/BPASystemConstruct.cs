namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// The system record of a version 7 store; SchemaVersion is the store's version.
    /// </summary>
    public class BPASystemConstruct : ObjectConstruct
    {
        public BPASystemConstruct()
        {
            Type = v10.ConstructType.BPASystem;
        }

        public int SchemaVersion { get; set; }
    }
}
