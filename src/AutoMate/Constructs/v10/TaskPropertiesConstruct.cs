using System.Collections.Generic;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// Run settings of a task or of a workflow's tasks (ParentID is the owner): logon, priority,
    /// error notification, constants, execution and isolation.
    /// </summary>
    public class TaskPropertiesConstruct : ObjectConstruct
    {
        public TaskPropertiesConstruct()
        {
            Type = ConstructType.TaskProperties;
            Constants = new List<ConstantConstruct>();
            // Export encrypts both credentials and so reads them; a task with no logon of its
            // own has empty ones, not null.
            LogonUsername = string.Empty;
            LogonPassword = string.Empty;
        }

        public string CreatedBy { get; set; }

        public int OnLogged { get; set; }

        public int OnLogoff { get; set; }

        public int OnLocked { get; set; }

        public bool UseLogonDefault { get; set; }

        public string LogonUsername { get; set; }

        public string LogonPassword { get; set; }

        public string LogonDomain { get; set; }

        public bool LogonPropertiesSpecified { get; set; }

        public string LogonPropertiesInheritancePath { get; set; }

        public int ConcurrencyType { get; set; }

        public int PriorityAction { get; set; }

        public int PriorityWaitTimeOut { get; set; }

        public int TaskFailureAction { get; set; }

        public int TaskExecutionSpeed { get; set; }

        public bool CanStopTask { get; set; }

        public bool PriorityPropertiesSpecified { get; set; }

        public string PriorityPropertiesInheritancePath { get; set; }

        public string ErrorNotifyEmailToAddress { get; set; }

        public string ErrorNotifyEmailFromAddress { get; set; }

        public string ErrorRunTaskName { get; set; }

        public bool ErrorNotificationPropertiesSpecified { get; set; }

        public string ErrorNotificationPropertiesInheritancePath { get; set; }

        public List<ConstantConstruct> Constants { get; set; }

        public bool ExecutionPropertiesSpecified { get; set; }

        public string ExecutionPropertiesInheritancePath { get; set; }

        public bool RunAsElevated { get; set; }

        public bool IsolationOverride { get; set; }

        public bool IsolationPropertiesSpecified { get; set; }

        public string IsolationPropertiesInheritancePath { get; set; }

        public int MaxTaskInstances { get; set; }
    }
}
