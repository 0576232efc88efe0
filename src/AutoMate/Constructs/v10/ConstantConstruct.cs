namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A named value (Name, Value) used as a constant or as a SQL connection.
    /// </summary>
    public class ConstantConstruct : ObjectConstruct
    {
        public ConstantConstruct()
        {
            Type = ConstructType.Constant;
        }

        public string Comment { get; set; }

        public ConstantUsageType ConstantUsage { get; set; }

        public bool Enabled { get; set; }

        public bool Encrypted { get; set; }

        public string Value { get; set; }
    }
}
