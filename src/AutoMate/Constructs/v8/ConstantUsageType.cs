namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// The version 8 names of the constant usages. Each is the shared version 10 value.
    /// </summary>
    public static class ConstantUsageType
    {
        public const v10.ConstantUsageType BuildConstant = v10.ConstantUsageType.SystemConstant;
        public const v10.ConstantUsageType SQLConnectionConstant = v10.ConstantUsageType.SqlConnection;
    }
}
