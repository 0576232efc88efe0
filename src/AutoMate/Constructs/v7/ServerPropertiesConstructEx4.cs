using System.Collections.Generic;

namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// Version 7 server-wide settings: datastore, ports, IP filtering, log trimming, error
    /// notification, mail and the server's constants and SQL connections. A version 7 store does
    /// not hold them; the caller of a version 7 migration hands them in.
    /// </summary>
    public class ServerPropertiesConstructEx4 : AutomationConstruct
    {
        public ServerPropertiesConstructEx4()
        {
            Type = v10.ConstructType.ServerProperties;
            BlockedIPList = new List<IPBlockEntry>();
            Constants = new List<ConstantConstruct>();
            SqlConnectionConstants = new List<ConstantConstruct>();
            // The 9 to 10 conversion reads SMTPPassword without a null
            // check, so a new record starts with empty text.
            SMTPPassword = string.Empty;
        }

        public int BlockListType { get; set; }

        public string ConnectionString { get; set; }

        public v10.DataStoreType DataStore { get; set; }

        public bool DefaultIPFiltersAllow { get; set; }

        public bool DefaultStaging { get; set; }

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

        public List<IPBlockEntry> BlockedIPList { get; set; }

        public List<ConstantConstruct> Constants { get; set; }

        public List<ConstantConstruct> SqlConnectionConstants { get; set; }
    }
}
