namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 named value (Name, Value) used as a constant or as a SQL connection.
    /// </summary>
    public class ConstantConstruct : ObjectConstruct
    {
        public ConstantConstruct()
        {
            Type = v10.ConstructType.Constant;
            // The 9 to 10 conversion reads Value without a null
            // check, so a new record starts with empty text.
            Value = string.Empty;
        }

        public string Comment { get; set; }

        public v10.ConstantUsageType ConstantUsage { get; set; }

        public bool Enabled { get; set; }

        public bool Encrypted { get; set; }

        public string Value { get; set; }
    }
}
