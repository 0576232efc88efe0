namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// Pending change carried by a record.
    /// </summary>
    public enum ConstructActionType
    {
        None,
    }

    /// <summary>
    /// The database products a datastore can live in.
    /// </summary>
    public enum DataStoreType
    {
        SqlServer,
        MySQL,
        Oracle,
        Microsoft_Access,
        OleDb,
        VistaDb,
    }

    /// <summary>
    /// What a trigger (condition) watches.
    /// </summary>
    public enum TriggerType
    {
        EventLog,
        File,
        Idle,
        Key,
        Performance,
        Process,
        Schedule,
        Service,
        SNMP,
        Startup,
        Window,
        WMI,
    }

    /// <summary>
    /// Where a constant is used: as a system constant or as a SQL connection.
    /// </summary>
    public enum ConstantUsageType
    {
        SystemConstant,
        SqlConnection,
    }

    /// <summary>
    /// The operations checked against a user's item permissions.
    /// </summary>
    public enum ItemPermissionType
    {
        READ,
        CREATE,
        DELETE,
    }

    /// <summary>
    /// The result of comparing an imported object with what the store already holds.
    /// </summary>
    public enum ImportConflictType
    {
        NO_CONFLICT,
        ID_CONFLICT,
        NAME_CONFLICT,
        NAME_AND_ID_CONFLICT,
        EXCEPTION_OCCURRED,
    }

    /// <summary>
    /// How the user chose to settle an import conflict.
    /// </summary>
    public enum ConflictResolutionType
    {
        OVERWRITE,
        UPDATE,
        RENAME,
        ASSIGNNEWID,
        QUIETSKIP,
        STATESKIP,
    }

    /// <summary>
    /// The protocol an email server is reached by.
    /// </summary>
    public enum SendEmailProtocol
    {
        Smtp,
    }

    /// <summary>
    /// How a workflow draws its links.
    /// </summary>
    public enum LinkLayouts
    {
        Horizontal,
    }
}
