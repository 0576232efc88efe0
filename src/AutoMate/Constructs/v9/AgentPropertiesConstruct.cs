/*
 * Holds the settings for one agent or for all agents, in groups: default user, indicators, SNMP,
 * system, SMTP, proxy, staging, load management and task isolation. Each group carries a Specified
 * flag and an InheritancePath string. EnableSAS and two constants lists follow the groups. The
 * constructor sets the kind, creates both lists empty and puts empty text in TaskCacheFilePath and
 * SMTPPassword. Every other string starts null, numbers at zero and flags at false.
 */
using System.Collections.Generic;

namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// Version 9 settings of an agent, or the defaults of all agents (ParentID is the owner):
    /// run-as user, indicators, SNMP, system, mail, proxy, staging, load management, isolation
    /// and constants.
    /// </summary>
    public class AgentPropertiesConstruct : AutomationConstruct
    {
        public AgentPropertiesConstruct()
        {
            Type = v10.ConstructType.AgentProperties;
            // Constants and SqlConnectionConstants both hold ConstantConstruct items but are
            // separate lists. An item added to one does not appear in the other.
            Constants = new List<ConstantConstruct>();
            // The 9 to 10 conversion reads TaskCacheFilePath and SMTPPassword without a null
            // check, so a new record starts with empty text.
            TaskCacheFilePath = string.Empty;
            SMTPPassword = string.Empty;
            // These constructor assignments are independent of one another, so their order does
            // not change the result.
            SqlConnectionConstants = new List<ConstantConstruct>();
        }

        public string DefaultRunAsUserName { get; set; }

        /// <summary>
        /// DefaultRunAsPassword, ProxyPassword and SMTPPassword are plain strings. Of these, only
        /// SMTPPassword gets a non-null starting value.
        /// </summary>
        public string DefaultRunAsPassword { get; set; }

        public string DefaultRunAsDomain { get; set; }

        public string LogonScript { get; set; }

        public string UnlockScript { get; set; }

        public int LogonScriptKeystrokeDelay { get; set; }

        public bool DefaultUserPropertiesSpecified { get; set; }

        public string DefaultUserPropertiesInheritancePath { get; set; }

        public bool ShowTrayIcon { get; set; }

        public bool ShowTrayIconMenu { get; set; }

        public bool ShowRunningTaskWindow { get; set; }

        public bool RunningTaskWindowWithTitleBar { get; set; }

        public bool RunningTaskOnTop { get; set; }

        public bool RunningTaskWindowTransparent { get; set; }

        public bool UseInterruptHotkey { get; set; }

        public string InterruptHotkey { get; set; }

        public bool IndicatorsPropertiesSpecified { get; set; }

        public string IndicatorsPropertiesInheritancePath { get; set; }

        public string MIBLocation { get; set; }

        /// <summary>
        /// An int, so nothing here keeps it within 0 through 65535. The same holds for AgentPort,
        /// SMTPPort and ProxyPort.
        /// </summary>
        public int SNMPTrapPort { get; set; }

        public bool SNMPPropertiesSpecified { get; set; }

        public string SNMPPropertiesInheritancePath { get; set; }

        public bool UseLowestCompletionState { get; set; }

        public int LowestCompletionState { get; set; }

        public int AgentPort { get; set; }

        public string TaskCacheFilePath { get; set; }

        public bool DisableForegroundTimeout { get; set; }

        public bool SystemPropertiesSpecified { get; set; }

        public string SystemPropertiesInheritancePath { get; set; }

        public string SMTPServer { get; set; }

        public int SMTPPort { get; set; }

        public string SMTPUser { get; set; }

        public string SMTPPassword { get; set; }

        public bool SMTPPropertiesSpecified { get; set; }

        public string SMTPPropertiesInheritancePath { get; set; }

        public int SocksType { get; set; }

        public string ProxyHost { get; set; }

        public int ProxyPort { get; set; }

        public string ProxyUserID { get; set; }

        public string ProxyPassword { get; set; }

        public bool ProxyPropertiesSpecified { get; set; }

        public string ProxyPropertiesInheritancePath { get; set; }

        /// <summary>
        /// The staging group has only its Specified flag and InheritancePath string, with no
        /// settings of its own in this class.
        /// </summary>
        public bool StagingPropertiesSpecified { get; set; }

        public string StagingPropertiesInheritancePath { get; set; }

        public int MaxRunningTasks { get; set; }

        public bool LoadManagementPropertiesSpecified { get; set; }

        public string LoadManagementPropertiesInheritancePath { get; set; }

        public int TaskIsolation { get; set; }

        public bool TaskIsolationPropertiesSpecified { get; set; }

        public string TaskIsolationPropertiesInheritancePath { get; set; }

        /// <summary>
        /// Belongs to no Specified/InheritancePath group, so no flag marks whether it was set.
        /// </summary>
        public bool EnableSAS { get; set; }

        public List<ConstantConstruct> Constants { get; set; }

        public List<ConstantConstruct> SqlConnectionConstants { get; set; }
    }
}
