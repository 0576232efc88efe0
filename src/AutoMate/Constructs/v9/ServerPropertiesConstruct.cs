/*
 * Gathers server-wide settings in one record of kind ServerProperties. The constructor creates the
 * IP filter and both constant lists, so callers can add entries straight away without null checks.
 * Most settings are plain ints, bools or strings that nothing here checks. DataStore is the
 * exception and uses the shared v10 enum.
 */
using System.Collections.Generic;

namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// Version 9 server-wide settings: datastore, ports, certificate, IP filtering, log trimming,
    /// error notification, mail and the server's constants.
    /// </summary>
    public class ServerPropertiesConstruct : AutomationConstruct
    {
        public ServerPropertiesConstruct()
        {
            Type = v10.ConstructType.ServerProperties;
            // BlockedIPList carries its own BlockListType next to this class's BlockListType
            // property. They are separate values, and nothing here keeps them in step.
            BlockedIPList = new BlockedIPList();
            Constants = new List<ConstantConstruct>();
            // Constants and SqlConnectionConstants are two separate lists of the same
            // ConstantConstruct type. A constant placed in one list is not seen in the other.
            SqlConnectionConstants = new List<ConstantConstruct>();
            // The 9 to 10 conversion reads SMTPPassword without a null
            // check, so a new record starts with empty text.
            SMTPPassword = string.Empty;
        }

        public int BlockListType { get; set; }

        public int CertSearchType { get; set; }

        public string CertSearchValue { get; set; }

        public int CertStoreLocation { get; set; }

        public string CertStoreName { get; set; }

        public string ConnectionString { get; set; }

        /// <summary>
        /// Typed as the shared v10.DataStoreType rather than an int, so stored values go straight
        /// into the v10 enum.
        /// </summary>
        public v10.DataStoreType DataStore { get; set; }

        public bool DefaultIPFiltersAllow { get; set; }

        public bool DefaultStaging { get; set; }

        /// <summary>
        /// TaskPropertiesConstruct has the same three error notification fields for a single task
        /// or workflow.
        /// </summary>
        public string ErrorNotifyEmailFromAddress { get; set; }

        public string ErrorNotifyEmailToAddress { get; set; }

        public string ErrorRunTaskName { get; set; }

        public int LowestCompletionState { get; set; }

        public int MaximumRunningWorkflows { get; set; }

        public int ServerPort { get; set; }

        public string SMTPPassword { get; set; }

        public int SMTPPort { get; set; }

        public string SMTPServer { get; set; }

        public string SMTPUser { get; set; }

        public int TrimCount { get; set; }

        public int TrimTimeFrame { get; set; }

        public bool UseIPFilters { get; set; }

        public bool UseLowestCompletionState { get; set; }

        public bool UseSSL { get; set; }

        public int WorkflowDelayAfterStartup { get; set; }

        public BlockedIPList BlockedIPList { get; set; }

        public List<ConstantConstruct> Constants { get; set; }

        public List<ConstantConstruct> SqlConnectionConstants { get; set; }
    }
}
