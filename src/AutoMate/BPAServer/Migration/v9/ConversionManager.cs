/*
 * Builds version 9 construct records from version 8 ones by creating a new v9 object and copying
 * each field across, without changing any value. Two shared helpers fill the base part of every
 * target. One copies the four object fields. The other adds the automation state and exclusion
 * schedules, and each type-specific converter calls one of them before writing its own fields.
 * Composite converters for workflows, triggers, task, agent and server properties call the smaller
 * converters for their nested records and lists. Triggers and workflow items are routed to a
 * converter by their runtime type. The class holds no state, so calls are independent and can run
 * in any order.
 */
using System;
using System.Collections;

namespace AutoMate.BPAServer.Migration.v9
{
    /// <summary>
    /// Converts version 8 records to version 9 records. Every converter returns null for null
    /// input, copies the base fields first and then the record's own fields one to one.
    /// </summary>
    public static class ConversionManager
    {
        #region Shared

        /// <summary>
        /// Copies the four base fields every construct carries.
        /// </summary>
        public static void CopyObjectConstruct800ToObjectConstruct900(Constructs.v8.ObjectConstruct Object800, Constructs.v9.ObjectConstruct Object900)
        {
            // Neither argument is null-checked, so callers must pass two existing objects; reading
            // a member of a null v8 record throws NullReferenceException. Every converter runs
            // this, directly or through one of the other copy helpers, before writing its own
            // fields.
            Object900.ID = Object800.ID;
            Object900.ParentID = Object800.ParentID;
            Object900.Name = Object800.Name;
            Object900.ConstructAction = Object800.ConstructAction;
        }

        /// <summary>
        /// Copies the base fields plus the common automation state and exclusions from a v8
        /// construct onto an existing v9 one. The target must not be null.
        /// </summary>
        public static void CopyAutomationConstruct800ToAutomationConstruct900(Constructs.v8.AutomationConstruct AutomationConstruct800, Constructs.v9.AutomationConstruct AutomationConstruct900)
        {
            // The object base is written first, so an automation copy is always a superset of the
            // object copy. Converters that call this helper must not call the object helper as
            // well.
            CopyObjectConstruct800ToObjectConstruct900(AutomationConstruct800, AutomationConstruct900);

            // One assignment per property. A v9 automation property that has no v8 counterpart is
            // not touched here and keeps whatever value the target already holds.
            AutomationConstruct900.CompletionState = AutomationConstruct800.CompletionState;
            AutomationConstruct900.CreatedBy = AutomationConstruct800.CreatedBy;
            AutomationConstruct900.CreatedOn = AutomationConstruct800.CreatedOn;
            AutomationConstruct900.Empty = AutomationConstruct800.Empty;
            AutomationConstruct900.Enabled = AutomationConstruct800.Enabled;
            AutomationConstruct900.EndedOn = AutomationConstruct800.EndedOn;
            AutomationConstruct900.ModifiedOn = AutomationConstruct800.ModifiedOn;
            AutomationConstruct900.Notes = AutomationConstruct800.Notes;
            AutomationConstruct900.Removed = AutomationConstruct800.Removed;
            AutomationConstruct900.ResultCode = AutomationConstruct800.ResultCode;
            AutomationConstruct900.ResultText = AutomationConstruct800.ResultText;
            AutomationConstruct900.StartedOn = AutomationConstruct800.StartedOn;
            AutomationConstruct900.Version = AutomationConstruct800.Version;
            AutomationConstruct900.VersionDate = AutomationConstruct800.VersionDate;

            // A null schedule list on the source is treated the same as an empty one: nothing is
            // added and the target's list is left as it is.
            if (AutomationConstruct800.ExclusionSchedules != null)
            {
                // The v9 list must already exist on the target, because entries are added to it
                // rather than a new list being assigned.
                foreach (Constructs.v8.ExcludeSchedule TempSchedule800 in AutomationConstruct800.ExclusionSchedules)
                {
                    // Entries are appended in source order, and anything already in the target
                    // list stays. A null entry is converted to null and still added, so a source
                    // list [A, null, B] becomes [A', null, B'] with the same indexes.
                    AutomationConstruct900.ExclusionSchedules.Add(ConvertExcludeSchedule800ToExcludeSchedule900(TempSchedule800));
                }
            }
        }

        /// <summary>
        /// Copies an exclusion schedule field for field.
        /// </summary>
        public static Constructs.v9.ExcludeSchedule ConvertExcludeSchedule800ToExcludeSchedule900(Constructs.v8.ExcludeSchedule ExcludeSchedule800)
        {
            // Returning null for null lets the list loops that call this pass missing entries
            // straight through instead of throwing.
            if (ExcludeSchedule800 == null)
                return null;

            // A fresh object is made on each call, so two source schedules never share one v9
            // instance built here.
            Constructs.v9.ExcludeSchedule TempExcludeSchedule900 = new Constructs.v9.ExcludeSchedule();

            // The nine fields are copied unchanged, with no check on the type, day or time values.
            // An invalid v8 schedule stays invalid in v9.
            TempExcludeSchedule900.Type = ExcludeSchedule800.Type;
            TempExcludeSchedule900.Day = ExcludeSchedule800.Day;
            TempExcludeSchedule900.StartTime = ExcludeSchedule800.StartTime;
            TempExcludeSchedule900.EndTime = ExcludeSchedule800.EndTime;
            TempExcludeSchedule900.HolidayCountry = ExcludeSchedule800.HolidayCountry;
            TempExcludeSchedule900.Frequency = ExcludeSchedule800.Frequency;
            TempExcludeSchedule900.Scalar = ExcludeSchedule800.Scalar;
            TempExcludeSchedule900.Weeks = ExcludeSchedule800.Weeks;
            TempExcludeSchedule900.Months = ExcludeSchedule800.Months;

            return TempExcludeSchedule900;
        }

        /// <summary>
        /// Converts a constant. The value is copied as it is, encrypted or not.
        /// </summary>
        public static Constructs.v9.ConstantConstruct ConvertConstant800ToConstant900(Constructs.v8.ConstantConstruct Constant800)
        {
            // Returns null for null so that constant lists with null entries keep their length and
            // order after conversion.
            if (Constant800 == null)
                return null;

            Constructs.v9.ConstantConstruct TempConstant900 = new Constructs.v9.ConstantConstruct();

            // Constants carry only the four object base fields, not the automation state. That is
            // why Enabled is copied separately below instead of coming from a helper.
            CopyObjectConstruct800ToObjectConstruct900(Constant800, TempConstant900);

            TempConstant900.Comment = Constant800.Comment;
            TempConstant900.ConstantUsage = Constant800.ConstantUsage;
            TempConstant900.Enabled = Constant800.Enabled;
            TempConstant900.Encrypted = Constant800.Encrypted;
            // The value is assigned as held and nothing here reads the Encrypted flag, so the flag
            // and the value stay paired exactly as they were in v8.
            TempConstant900.Value = Constant800.Value;

            return TempConstant900;
        }

        /// <summary>
        /// Converts workflow-level defaults and constants.
        /// </summary>
        public static Constructs.v9.WorkflowPropertiesConstruct ConvertWorkflowProperties800ToWorkflowProperties900(Constructs.v8.WorkflowPropertiesConstruct WorkflowProperties800)
        {
            // A null properties record gives a null result, and the caller is expected to handle
            // that case.
            if (WorkflowProperties800 == null)
                return null;

            Constructs.v9.WorkflowPropertiesConstruct TempWorkflowProperties900 = new Constructs.v9.WorkflowPropertiesConstruct();

            // Workflow properties get the full automation base, including exclusion schedules,
            // before the workflow defaults are written.
            CopyAutomationConstruct800ToAutomationConstruct900(WorkflowProperties800, TempWorkflowProperties900);

            // The Specified and InheritancePath pairs are copied together with the values they go
            // with, so each v9 group keeps both its data and its inheritance marker from v8.
            TempWorkflowProperties900.DefaultAgentID = WorkflowProperties800.DefaultAgentID;
            TempWorkflowProperties900.DefaultAgentPropertiesSpecified = WorkflowProperties800.DefaultAgentPropertiesSpecified;
            TempWorkflowProperties900.DefaultAgentPropertiesInheritancePath = WorkflowProperties800.DefaultAgentPropertiesInheritancePath;
            TempWorkflowProperties900.ErrorNotifyEmailToAddress = WorkflowProperties800.ErrorNotifyEmailToAddress;
            TempWorkflowProperties900.ErrorNotifyEmailFromAddress = WorkflowProperties800.ErrorNotifyEmailFromAddress;
            TempWorkflowProperties900.ErrorRunTaskName = WorkflowProperties800.ErrorRunTaskName;
            TempWorkflowProperties900.ErrorNotificationPropertiesSpecified = WorkflowProperties800.ErrorNotificationPropertiesSpecified;
            TempWorkflowProperties900.ErrorNotificationPropertiesInheritancePath = WorkflowProperties800.ErrorNotificationPropertiesInheritancePath;

            // Constants is iterated without a null check, so the source list must exist; a null
            // list makes the foreach throw. Null entries become null entries in the v9 list.
            foreach (Constructs.v8.ConstantConstruct TempObj in WorkflowProperties800.Constants)
            {
                TempWorkflowProperties900.Constants.Add(ConvertConstant800ToConstant900(TempObj));
            }

            return TempWorkflowProperties900;
        }

        /// <summary>
        /// One permission entry made of the object base, the two IDs it links and eleven permission
        /// values, all copied one to one. Returns null for null input like the other public
        /// converters.
        /// </summary>
        public static Constructs.v9.ItemPermissionsConstruct ConvertItemPermissions800ToItemPermissions900(Constructs.v8.ItemPermissionsConstruct ItemPermissions800)
        {
            if (ItemPermissions800 == null)
                return null;

            Constructs.v9.ItemPermissionsConstruct TempItemPermissions900 = new Constructs.v9.ItemPermissionsConstruct();

            // Only the object base is copied, so this record gets no automation state or exclusion
            // schedules.
            CopyObjectConstruct800ToObjectConstruct900(ItemPermissions800, TempItemPermissions900);

            TempItemPermissions900.ConstructID = ItemPermissions800.ConstructID;
            TempItemPermissions900.GroupID = ItemPermissions800.GroupID;
            TempItemPermissions900.CreatePermission = ItemPermissions800.CreatePermission;
            TempItemPermissions900.ReadPermission = ItemPermissions800.ReadPermission;
            TempItemPermissions900.EditPermission = ItemPermissions800.EditPermission;
            TempItemPermissions900.DeletePermission = ItemPermissions800.DeletePermission;
            TempItemPermissions900.MovePermission = ItemPermissions800.MovePermission;
            TempItemPermissions900.EnablePermission = ItemPermissions800.EnablePermission;
            TempItemPermissions900.RunPermission = ItemPermissions800.RunPermission;
            TempItemPermissions900.StopPermission = ItemPermissions800.StopPermission;
            TempItemPermissions900.ImportPermission = ItemPermissions800.ImportPermission;
            TempItemPermissions900.ExportPermission = ItemPermissions800.ExportPermission;
            TempItemPermissions900.StagingPermission = ItemPermissions800.StagingPermission;

            return TempItemPermissions900;
        }

        /// <summary>
        /// Converts the per-item workflow settings: the automation base first, then the
        /// distribution, error-handling and agent, subset, task and trigger condition flags.
        /// </summary>
        public static Constructs.v9.WorkflowItemPropertiesConstruct ConvertWorkflowItemProperties800ToWorkflowItemProperties900(Constructs.v8.WorkflowItemPropertiesConstruct WorkflowItemProperties800)
        {
            if (WorkflowItemProperties800 == null)
                return null;

            Constructs.v9.WorkflowItemPropertiesConstruct TempWorkflowItemProperties900 = new Constructs.v9.WorkflowItemPropertiesConstruct();

            // The automation base comes first, so exclusion schedules on the v8 record are
            // converted and appended before any item-specific field is written.
            CopyAutomationConstruct800ToAutomationConstruct900(WorkflowItemProperties800, TempWorkflowItemProperties900);

            TempWorkflowItemProperties900.AgentDisabled = WorkflowItemProperties800.AgentDisabled;
            TempWorkflowItemProperties900.AgentGroupDisabled = WorkflowItemProperties800.AgentGroupDisabled;
            TempWorkflowItemProperties900.AgentGroupEmpty = WorkflowItemProperties800.AgentGroupEmpty;
            TempWorkflowItemProperties900.AgentGroupSubsetErrors = WorkflowItemProperties800.AgentGroupSubsetErrors;
            TempWorkflowItemProperties900.AgentIncompatible = WorkflowItemProperties800.AgentIncompatible;
            TempWorkflowItemProperties900.AgentStaging = WorkflowItemProperties800.AgentStaging;
            TempWorkflowItemProperties900.AgentUnavailable = WorkflowItemProperties800.AgentUnavailable;
            // ConditionID is copied as an ID only; the condition it refers to is not looked up or
            // converted here.
            TempWorkflowItemProperties900.ConditionID = WorkflowItemProperties800.ConditionID;
            TempWorkflowItemProperties900.DistributionPropertiesSpecified = WorkflowItemProperties800.DistributionPropertiesSpecified;
            TempWorkflowItemProperties900.DistributionType = WorkflowItemProperties800.DistributionType;
            TempWorkflowItemProperties900.ErrorCausesPropertiesSpecified = WorkflowItemProperties800.ErrorCausesPropertiesSpecified;
            // Counters and last-used values such as ErrorsCount, ErrorsPercentage and
            // LastRoundRobinAgentID are carried over unchanged rather than reset, so a converted
            // item keeps its runtime position.
            TempWorkflowItemProperties900.ErrorsCount = WorkflowItemProperties800.ErrorsCount;
            TempWorkflowItemProperties900.ErrorsPercentage = WorkflowItemProperties800.ErrorsPercentage;
            TempWorkflowItemProperties900.FailWorkflow = WorkflowItemProperties800.FailWorkflow;
            TempWorkflowItemProperties900.LastRoundRobinAgentID = WorkflowItemProperties800.LastRoundRobinAgentID;
            TempWorkflowItemProperties900.OnErrorAction = WorkflowItemProperties800.OnErrorAction;
            TempWorkflowItemProperties900.OnErrorPropertiesSpecified = WorkflowItemProperties800.OnErrorPropertiesSpecified;
            TempWorkflowItemProperties900.SubsetAgentDisabled = WorkflowItemProperties800.SubsetAgentDisabled;
            TempWorkflowItemProperties900.SubsetAgentIncompatible = WorkflowItemProperties800.SubsetAgentIncompatible;
            TempWorkflowItemProperties900.SubsetAgentStaging = WorkflowItemProperties800.SubsetAgentStaging;
            TempWorkflowItemProperties900.SubsetAgentUnavailable = WorkflowItemProperties800.SubsetAgentUnavailable;
            TempWorkflowItemProperties900.TaskAborted = WorkflowItemProperties800.TaskAborted;
            TempWorkflowItemProperties900.TaskDisabled = WorkflowItemProperties800.TaskDisabled;
            TempWorkflowItemProperties900.TaskRuntimeFailure = WorkflowItemProperties800.TaskRuntimeFailure;
            TempWorkflowItemProperties900.TaskStopped = WorkflowItemProperties800.TaskStopped;
            TempWorkflowItemProperties900.TaskTimedOut = WorkflowItemProperties800.TaskTimedOut;
            TempWorkflowItemProperties900.TaskUnbuilt = WorkflowItemProperties800.TaskUnbuilt;
            TempWorkflowItemProperties900.TriggerDisabled = WorkflowItemProperties800.TriggerDisabled;
            TempWorkflowItemProperties900.TriggerEvaluationFailure = WorkflowItemProperties800.TriggerEvaluationFailure;
            TempWorkflowItemProperties900.TriggerStopped = WorkflowItemProperties800.TriggerStopped;
            TempWorkflowItemProperties900.TriggerTimedOut = WorkflowItemProperties800.TriggerTimedOut;
            TempWorkflowItemProperties900.TriggerUnbuilt = WorkflowItemProperties800.TriggerUnbuilt;

            return TempWorkflowItemProperties900;
        }

        #endregion Shared

        #region Item

        /// <summary>
        /// Converts task properties with their constants.
        /// </summary>
        public static Constructs.v9.TaskPropertiesConstruct ConvertTaskProperties800ToTaskProperties900(Constructs.v8.TaskPropertiesConstruct TaskProperties800)
        {
            // Returns null for null, which ConvertTask800ToTask900 relies on when a task has no
            // properties.
            if (TaskProperties800 == null)
                return null;

            Constructs.v9.TaskPropertiesConstruct TempTaskProperties900 = new Constructs.v9.TaskPropertiesConstruct();

            // Task properties use only the object base. The task that owns them gets the
            // automation base from its own converter.
            CopyObjectConstruct800ToObjectConstruct900(TaskProperties800, TempTaskProperties900);

            // The logon group is copied first. LogonPassword is assigned as held, and no
            // decryption or re-encryption happens in this method.
            TempTaskProperties900.OnLogged = TaskProperties800.OnLogged;
            TempTaskProperties900.OnLogoff = TaskProperties800.OnLogoff;
            TempTaskProperties900.OnLocked = TaskProperties800.OnLocked;
            TempTaskProperties900.UseLogonDefault = TaskProperties800.UseLogonDefault;
            TempTaskProperties900.LogonUsername = TaskProperties800.LogonUsername;
            TempTaskProperties900.LogonPassword = TaskProperties800.LogonPassword;
            TempTaskProperties900.LogonDomain = TaskProperties800.LogonDomain;
            TempTaskProperties900.LogonPropertiesSpecified = TaskProperties800.LogonPropertiesSpecified;
            TempTaskProperties900.LogonPropertiesInheritancePath = TaskProperties800.LogonPropertiesInheritancePath;

            // Priority and execution settings are plain copies, so values such as
            // PriorityWaitTimeOut and MaxTaskInstances keep their v8 units and ranges.
            TempTaskProperties900.ConcurrencyType = TaskProperties800.ConcurrencyType;
            TempTaskProperties900.PriorityAction = TaskProperties800.PriorityAction;
            TempTaskProperties900.PriorityWaitTimeOut = TaskProperties800.PriorityWaitTimeOut;
            TempTaskProperties900.TaskFailureAction = TaskProperties800.TaskFailureAction;
            TempTaskProperties900.TaskExecutionSpeed = TaskProperties800.TaskExecutionSpeed;
            TempTaskProperties900.CanStopTask = TaskProperties800.CanStopTask;
            TempTaskProperties900.PriorityPropertiesSpecified = TaskProperties800.PriorityPropertiesSpecified;
            TempTaskProperties900.PriorityPropertiesInheritancePath = TaskProperties800.PriorityPropertiesInheritancePath;

            // The error notification fields match the ones copied for workflow and server
            // properties, so each level keeps its own override.
            TempTaskProperties900.ErrorNotifyEmailToAddress = TaskProperties800.ErrorNotifyEmailToAddress;
            TempTaskProperties900.ErrorNotifyEmailFromAddress = TaskProperties800.ErrorNotifyEmailFromAddress;
            TempTaskProperties900.ErrorRunTaskName = TaskProperties800.ErrorRunTaskName;
            TempTaskProperties900.ErrorNotificationPropertiesSpecified = TaskProperties800.ErrorNotificationPropertiesSpecified;
            TempTaskProperties900.ErrorNotificationPropertiesInheritancePath = TaskProperties800.ErrorNotificationPropertiesInheritancePath;

            // Constants sits between the assignment groups, but the steps are independent and
            // their order does not change the result. The source list must be non-null, and null
            // entries pass through as null.
            foreach (Constructs.v8.ConstantConstruct TempObj in TaskProperties800.Constants)
            {
                TempTaskProperties900.Constants.Add(ConvertConstant800ToConstant900(TempObj));
            }

            // Isolation and execution settings each keep their Specified flag and inheritance
            // path, just like the groups above.
            TempTaskProperties900.ExecutionPropertiesSpecified = TaskProperties800.ExecutionPropertiesSpecified;
            TempTaskProperties900.ExecutionPropertiesInheritancePath = TaskProperties800.ExecutionPropertiesInheritancePath;
            TempTaskProperties900.RunAsElevated = TaskProperties800.RunAsElevated;
            TempTaskProperties900.IsolationOverride = TaskProperties800.IsolationOverride;
            TempTaskProperties900.IsolationPropertiesSpecified = TaskProperties800.IsolationPropertiesSpecified;
            TempTaskProperties900.IsolationPropertiesInheritancePath = TaskProperties800.IsolationPropertiesInheritancePath;
            TempTaskProperties900.MaxTaskInstances = TaskProperties800.MaxTaskInstances;

            return TempTaskProperties900;
        }

        /// <summary>
        /// Converts a task with its AML text and its properties.
        /// </summary>
        public static Constructs.v9.TaskConstruct ConvertTask800ToTask900(Constructs.v8.TaskConstruct Task800)
        {
            // A null task gives null. A task whose TaskProperties is null still converts, and its
            // v9 TaskProperties ends up null too.
            if (Task800 == null)
                return null;

            Constructs.v9.TaskConstruct TempTask900 = new Constructs.v9.TaskConstruct();

            // The automation base is copied onto the task itself. Its properties record is
            // converted separately below and gets only the object base.
            CopyAutomationConstruct800ToAutomationConstruct900(Task800, TempTask900);

            // The AML text is copied as a whole string and is not parsed or rewritten, so its
            // content must already suit version 9.
            TempTask900.AML = Task800.AML;
            // Delegates to the task properties converter, which returns null for null, so a task
            // without properties does not throw here.
            TempTask900.TaskProperties = ConvertTaskProperties800ToTaskProperties900(Task800.TaskProperties);

            return TempTask900;
        }

        /// <summary>
        /// A user record gets the automation base plus three fields. CipherPassword is assigned
        /// exactly as stored and this method never decrypts it.
        /// </summary>
        public static Constructs.v9.UserConstruct ConvertUser800ToUser900(Constructs.v8.UserConstruct User800)
        {
            if (User800 == null)
                return null;

            Constructs.v9.UserConstruct TempUser900 = new Constructs.v9.UserConstruct();

            CopyAutomationConstruct800ToAutomationConstruct900(User800, TempUser900);

            TempUser900.CipherPassword = User800.CipherPassword;
            TempUser900.Role = User800.Role;
            TempUser900.Username = User800.Username;

            return TempUser900;
        }

        /// <summary>
        /// The group gets the automation base, then its member IDs.
        /// </summary>
        public static Constructs.v9.UserGroupConstruct ConvertUserGroup800ToUserGroup900(Constructs.v8.UserGroupConstruct UserGroup800)
        {
            if (UserGroup800 == null)
                return null;

            Constructs.v9.UserGroupConstruct TempUserGroup900 = new Constructs.v9.UserGroupConstruct();

            CopyAutomationConstruct800ToAutomationConstruct900(UserGroup800, TempUserGroup900);

            // Members are added one by one into the new record's own list, keeping order and
            // duplicates. The source UserIDs list must be non-null or the foreach throws.
            foreach (string TempUserID in UserGroup800.UserIDs)
            {
                TempUserGroup900.UserIDs.Add(TempUserID);
            }

            return TempUserGroup900;
        }

        /// <summary>
        /// An agent gets the automation base plus the identity it last connected with and its agent
        /// type. The agent's properties are not converted here.
        /// </summary>
        public static Constructs.v9.AgentConstruct ConvertAgent800ToAgent900(Constructs.v8.AgentConstruct Agent800)
        {
            if (Agent800 == null)
                return null;

            Constructs.v9.AgentConstruct TempAgent900 = new Constructs.v9.AgentConstruct();

            CopyAutomationConstruct800ToAutomationConstruct900(Agent800, TempAgent900);

            TempAgent900.IDWhenLastConnected = Agent800.IDWhenLastConnected;
            TempAgent900.AgentType = Agent800.AgentType;
            TempAgent900.MachineNameWhenLastConnected = Agent800.MachineNameWhenLastConnected;

            return TempAgent900;
        }

        /// <summary>
        /// Converts agent defaults with their constants and SQL connection constants.
        /// </summary>
        public static Constructs.v9.AgentPropertiesConstruct ConvertAgentProperties800ToAgentProperties900(Constructs.v8.AgentPropertiesConstruct AgentProperties800)
        {
            // Converts an agent properties record group by group: default user, indicators, SNMP,
            // system, SMTP, proxy, staging and load management, isolation, then the two constant
            // lists.
            if (AgentProperties800 == null)
                return null;

            Constructs.v9.AgentPropertiesConstruct TempAgentProperties900 = new Constructs.v9.AgentPropertiesConstruct();

            // The full automation base comes first, including any exclusion schedules held by the
            // v8 record.
            CopyAutomationConstruct800ToAutomationConstruct900(AgentProperties800, TempAgentProperties900);

            // DefaultRunAsPassword, and SMTPPassword and ProxyPassword further down, are assigned
            // as held, with no transformation.
            TempAgentProperties900.DefaultRunAsUserName = AgentProperties800.DefaultRunAsUserName;
            TempAgentProperties900.DefaultRunAsPassword = AgentProperties800.DefaultRunAsPassword;
            TempAgentProperties900.DefaultRunAsDomain = AgentProperties800.DefaultRunAsDomain;
            TempAgentProperties900.LogonScript = AgentProperties800.LogonScript;
            TempAgentProperties900.UnlockScript = AgentProperties800.UnlockScript;
            // LogonScriptKeystrokeDelay and the port and count fields below are copied as numbers,
            // with no range check, so any v8 value passes through as it is.
            TempAgentProperties900.LogonScriptKeystrokeDelay = AgentProperties800.LogonScriptKeystrokeDelay;
            TempAgentProperties900.DefaultUserPropertiesSpecified = AgentProperties800.DefaultUserPropertiesSpecified;
            TempAgentProperties900.DefaultUserPropertiesInheritancePath = AgentProperties800.DefaultUserPropertiesInheritancePath;

            TempAgentProperties900.ShowTrayIcon = AgentProperties800.ShowTrayIcon;
            TempAgentProperties900.ShowTrayIconMenu = AgentProperties800.ShowTrayIconMenu;
            TempAgentProperties900.ShowRunningTaskWindow = AgentProperties800.ShowRunningTaskWindow;
            TempAgentProperties900.RunningTaskWindowWithTitleBar = AgentProperties800.RunningTaskWindowWithTitleBar;
            TempAgentProperties900.RunningTaskOnTop = AgentProperties800.RunningTaskOnTop;
            TempAgentProperties900.RunningTaskWindowTransparent = AgentProperties800.RunningTaskWindowTransparent;
            TempAgentProperties900.UseInterruptHotkey = AgentProperties800.UseInterruptHotkey;
            TempAgentProperties900.InterruptHotkey = AgentProperties800.InterruptHotkey;
            TempAgentProperties900.IndicatorsPropertiesSpecified = AgentProperties800.IndicatorsPropertiesSpecified;
            TempAgentProperties900.IndicatorsPropertiesInheritancePath = AgentProperties800.IndicatorsPropertiesInheritancePath;

            // Every setting group below follows the same pattern: its values, then its Specified
            // flag, then its InheritancePath.
            TempAgentProperties900.MIBLocation = AgentProperties800.MIBLocation;
            TempAgentProperties900.SNMPTrapPort = AgentProperties800.SNMPTrapPort;
            TempAgentProperties900.SNMPPropertiesSpecified = AgentProperties800.SNMPPropertiesSpecified;
            TempAgentProperties900.SNMPPropertiesInheritancePath = AgentProperties800.SNMPPropertiesInheritancePath;

            TempAgentProperties900.UseLowestCompletionState = AgentProperties800.UseLowestCompletionState;
            TempAgentProperties900.LowestCompletionState = AgentProperties800.LowestCompletionState;
            TempAgentProperties900.AgentPort = AgentProperties800.AgentPort;
            TempAgentProperties900.TaskCacheFilePath = AgentProperties800.TaskCacheFilePath;
            TempAgentProperties900.DisableForegroundTimeout = AgentProperties800.DisableForegroundTimeout;
            TempAgentProperties900.SystemPropertiesSpecified = AgentProperties800.SystemPropertiesSpecified;
            TempAgentProperties900.SystemPropertiesInheritancePath = AgentProperties800.SystemPropertiesInheritancePath;

            TempAgentProperties900.SMTPServer = AgentProperties800.SMTPServer;
            TempAgentProperties900.SMTPPort = AgentProperties800.SMTPPort;
            TempAgentProperties900.SMTPUser = AgentProperties800.SMTPUser;
            TempAgentProperties900.SMTPPassword = AgentProperties800.SMTPPassword;
            TempAgentProperties900.SMTPPropertiesSpecified = AgentProperties800.SMTPPropertiesSpecified;
            TempAgentProperties900.SMTPPropertiesInheritancePath = AgentProperties800.SMTPPropertiesInheritancePath;
            TempAgentProperties900.SocksType = AgentProperties800.SocksType;
            TempAgentProperties900.ProxyHost = AgentProperties800.ProxyHost;
            TempAgentProperties900.ProxyPort = AgentProperties800.ProxyPort;
            TempAgentProperties900.ProxyUserID = AgentProperties800.ProxyUserID;
            TempAgentProperties900.ProxyPassword = AgentProperties800.ProxyPassword;
            TempAgentProperties900.ProxyPropertiesSpecified = AgentProperties800.ProxyPropertiesSpecified;
            TempAgentProperties900.ProxyPropertiesInheritancePath = AgentProperties800.ProxyPropertiesInheritancePath;

            TempAgentProperties900.StagingPropertiesSpecified = AgentProperties800.StagingPropertiesSpecified;
            TempAgentProperties900.StagingPropertiesInheritancePath = AgentProperties800.StagingPropertiesInheritancePath;
            TempAgentProperties900.MaxRunningTasks = AgentProperties800.MaxRunningTasks;
            TempAgentProperties900.LoadManagementPropertiesSpecified = AgentProperties800.LoadManagementPropertiesSpecified;
            TempAgentProperties900.LoadManagementPropertiesInheritancePath = AgentProperties800.LoadManagementPropertiesInheritancePath;
            TempAgentProperties900.TaskIsolation = AgentProperties800.TaskIsolation;
            TempAgentProperties900.TaskIsolationPropertiesSpecified = AgentProperties800.TaskIsolationPropertiesSpecified;
            TempAgentProperties900.TaskIsolationPropertiesInheritancePath = AgentProperties800.TaskIsolationPropertiesInheritancePath;

            // EnableSAS has no Specified or InheritancePath pair in this mapping; only the value
            // is copied.
            TempAgentProperties900.EnableSAS = AgentProperties800.EnableSAS;

            // General constants are converted first, then SQL connection constants into their own
            // list. Both source lists must exist, and null entries come through as null.
            foreach (Constructs.v8.ConstantConstruct TempObj in AgentProperties800.Constants)
            {
                TempAgentProperties900.Constants.Add(ConvertConstant800ToConstant900(TempObj));
            }

            // Constants are kept in two separate lists, and an entry is never moved from one list
            // to the other.
            foreach (Constructs.v8.ConstantConstruct TempObj in AgentProperties800.SqlConnectionConstants)
            {
                TempAgentProperties900.SqlConnectionConstants.Add(ConvertConstant800ToConstant900(TempObj));
            }

            return TempAgentProperties900;
        }

        /// <summary>
        /// An agent group gets the automation base and its agent IDs. The IDs are only copied, and
        /// they are not checked against any agent.
        /// </summary>
        public static Constructs.v9.AgentGroupConstruct ConvertAgentGroup800ToAgentGroup900(Constructs.v8.AgentGroupConstruct AgentGroup800)
        {
            if (AgentGroup800 == null)
                return null;

            Constructs.v9.AgentGroupConstruct TempAgentGroup900 = new Constructs.v9.AgentGroupConstruct();

            CopyAutomationConstruct800ToAutomationConstruct900(AgentGroup800, TempAgentGroup900);

            // IDs go into the new group's own list in source order, duplicates included. The
            // source list must be non-null.
            foreach (string TempAgentID in AgentGroup800.AgentIDs)
            {
                TempAgentGroup900.AgentIDs.Add(TempAgentID);
            }

            return TempAgentGroup900;
        }

        #endregion Item

        #region Log

        /// <summary>
        /// A log event carries only the object base, so no automation state or exclusion schedules
        /// are copied for it.
        /// </summary>
        public static Constructs.v9.GeneralEventConstruct ConvertGeneralEvent800ToGeneralEvent900(Constructs.v8.GeneralEventConstruct GeneralEvent800)
        {
            if (GeneralEvent800 == null)
                return null;

            Constructs.v9.GeneralEventConstruct TempGeneralEvent900 = new Constructs.v9.GeneralEventConstruct();

            CopyObjectConstruct800ToObjectConstruct900(GeneralEvent800, TempGeneralEvent900);

            // Data, the event time and the IDs are copied unchanged, so converted logs keep their
            // original timestamps and links.
            TempGeneralEvent900.Data = GeneralEvent800.Data;
            TempGeneralEvent900.EventDateTime = GeneralEvent800.EventDateTime;
            TempGeneralEvent900.EventText = GeneralEvent800.EventText;
            TempGeneralEvent900.EventType = GeneralEvent800.EventType;
            TempGeneralEvent900.PrimaryConstructID = GeneralEvent800.PrimaryConstructID;
            TempGeneralEvent900.StatusType = GeneralEvent800.StatusType;
            TempGeneralEvent900.UserID = GeneralEvent800.UserID;

            return TempGeneralEvent900;
        }

        /// <summary>
        /// An execution record also gets only the object base. Its agent, construct and instance
        /// IDs are copied as is, so they still match the converted items whose IDs are preserved.
        /// </summary>
        public static Constructs.v9.ExecutionEventConstruct ConvertExecutionEvent800ToExecutionEvent900(Constructs.v8.ExecutionEventConstruct ExecutionEvent800)
        {
            if (ExecutionEvent800 == null)
                return null;

            Constructs.v9.ExecutionEventConstruct TempExecutionEvent900 = new Constructs.v9.ExecutionEventConstruct();

            CopyObjectConstruct800ToObjectConstruct900(ExecutionEvent800, TempExecutionEvent900);

            TempExecutionEvent900.AgentID = ExecutionEvent800.AgentID;
            TempExecutionEvent900.ConstructID = ExecutionEvent800.ConstructID;
            TempExecutionEvent900.EndDateTime = ExecutionEvent800.EndDateTime;
            TempExecutionEvent900.InstanceID = ExecutionEvent800.InstanceID;
            TempExecutionEvent900.StartDateTime = ExecutionEvent800.StartDateTime;
            TempExecutionEvent900.ResultCode = ExecutionEvent800.ResultCode;
            TempExecutionEvent900.ResultText = ExecutionEvent800.ResultText;

            return TempExecutionEvent900;
        }

        #endregion Log

        #region Server

        /// <summary>
        /// The object base plus GroupID and ten view, edit and deploy permission values, copied one
        /// to one.
        /// </summary>
        public static Constructs.v9.SystemPermissionsConstruct ConvertSystemPermissions800ToSystemPermissions900(Constructs.v8.SystemPermissionsConstruct SystemPermissions800)
        {
            if (SystemPermissions800 == null)
                return null;

            Constructs.v9.SystemPermissionsConstruct TempSystemPermissions900 = new Constructs.v9.SystemPermissionsConstruct();

            CopyObjectConstruct800ToObjectConstruct900(SystemPermissions800, TempSystemPermissions900);

            TempSystemPermissions900.DeployPermission = SystemPermissions800.DeployPermission;
            TempSystemPermissions900.EditDefaultPropertiesPermission = SystemPermissions800.EditDefaultPropertiesPermission;
            TempSystemPermissions900.EditLicensingPermission = SystemPermissions800.EditLicensingPermission;
            TempSystemPermissions900.EditPreferencesPermission = SystemPermissions800.EditPreferencesPermission;
            TempSystemPermissions900.EditServerSettingsPermission = SystemPermissions800.EditServerSettingsPermission;
            TempSystemPermissions900.GroupID = SystemPermissions800.GroupID;
            TempSystemPermissions900.ViewDefaultPropertiesPermission = SystemPermissions800.ViewDefaultPropertiesPermission;
            TempSystemPermissions900.ViewLicensingPermission = SystemPermissions800.ViewLicensingPermission;
            TempSystemPermissions900.ViewPreferencesPermission = SystemPermissions800.ViewPreferencesPermission;
            TempSystemPermissions900.ViewReportsPermission = SystemPermissions800.ViewReportsPermission;
            TempSystemPermissions900.ViewServerSettingsPermission = SystemPermissions800.ViewServerSettingsPermission;

            return TempSystemPermissions900;
        }

        /// <summary>
        /// Converts server-wide settings, the IP block list and both constant lists. Version 8
        /// has no certificate settings, so those keep the values a new v9 record has.
        /// </summary>
        public static Constructs.v9.ServerPropertiesConstruct ConvertServerProperties800ToServerProperties900(Constructs.v8.ServerPropertiesConstruct ServerProperties800)
        {
            // A null record gives null. Otherwise the result gets the automation base, the scalar
            // settings, the IP block list and two constant lists.
            if (ServerProperties800 == null)
                return null;

            Constructs.v9.ServerPropertiesConstruct TempServerProperties900 = new Constructs.v9.ServerPropertiesConstruct();

            CopyAutomationConstruct800ToAutomationConstruct900(ServerProperties800, TempServerProperties900);

            // BlockListType is copied here as a server field and again onto the v9 list below.
            // Both places must hold the same value.
            TempServerProperties900.BlockListType = ServerProperties800.BlockListType;
            // ConnectionString and SMTPPassword are assigned as held. Nothing here parses or
            // re-encrypts them.
            TempServerProperties900.ConnectionString = ServerProperties800.ConnectionString;
            TempServerProperties900.DataStore = ServerProperties800.DataStore;
            TempServerProperties900.DefaultIPFiltersAllow = ServerProperties800.DefaultIPFiltersAllow;
            TempServerProperties900.DefaultStaging = ServerProperties800.DefaultStaging;
            TempServerProperties900.ErrorNotifyEmailFromAddress = ServerProperties800.ErrorNotifyEmailFromAddress;
            TempServerProperties900.ErrorNotifyEmailToAddress = ServerProperties800.ErrorNotifyEmailToAddress;
            TempServerProperties900.ErrorRunTaskName = ServerProperties800.ErrorRunTaskName;
            TempServerProperties900.LowestCompletionState = ServerProperties800.LowestCompletionState;
            TempServerProperties900.MaximumRunningWorkflows = ServerProperties800.MaximumRunningWorkflows;
            TempServerProperties900.ServerPort = ServerProperties800.ServerPort;
            TempServerProperties900.SMTPPassword = ServerProperties800.SMTPPassword;
            TempServerProperties900.SMTPPort = ServerProperties800.SMTPPort;
            TempServerProperties900.SMTPServer = ServerProperties800.SMTPServer;
            TempServerProperties900.SMTPUser = ServerProperties800.SMTPUser;
            // TrimCount and TrimTimeFrame are copied as a pair, with no unit conversion, so they
            // keep their v8 meaning.
            TempServerProperties900.TrimCount = ServerProperties800.TrimCount;
            TempServerProperties900.TrimTimeFrame = ServerProperties800.TrimTimeFrame;
            TempServerProperties900.UseIPFilters = ServerProperties800.UseIPFilters;
            TempServerProperties900.UseLowestCompletionState = ServerProperties800.UseLowestCompletionState;
            TempServerProperties900.UseSSL = ServerProperties800.UseSSL;
            TempServerProperties900.WorkflowDelayAfterStartup = ServerProperties800.WorkflowDelayAfterStartup;

            // Version 9 keeps the block type on the list as well; version 8 has it only on the
            // server properties.
            TempServerProperties900.BlockedIPList.BlockListType = ServerProperties800.BlockListType;

            // The source BlockedIPList must be non-null, and each entry is read without a null
            // check. Entries are converted inline because there is no separate converter for them.
            foreach (Constructs.v8.IPBlockEntry TempEntry in ServerProperties800.BlockedIPList)
            {
                // Each v8 entry gets a new v9 entry. Both the parsed filter values and their
                // string forms are copied, so the two stay consistent.
                Constructs.v9.IPBlockEntry TempIP = new Constructs.v9.IPBlockEntry();

                TempIP.BlockType = TempEntry.BlockType;
                TempIP.FilterIPAddress = TempEntry.FilterIPAddress;
                TempIP.FilterIPSubnet = TempEntry.FilterIPSubnet;
                TempIP.Hostname = TempEntry.Hostname;
                TempIP.IPAddressString = TempEntry.IPAddressString;
                TempIP.IPSubnetString = TempEntry.IPSubnetString;

                // Entries are appended in source order to the list that already exists on the new
                // v9 record. That list's BlockListType was set just above.
                TempServerProperties900.BlockedIPList.Add(TempIP);
            }

            // General and SQL connection constants are converted into their own lists, in the same
            // way as in the agent properties converter.
            foreach (Constructs.v8.ConstantConstruct TempObj in ServerProperties800.Constants)
            {
                TempServerProperties900.Constants.Add(ConvertConstant800ToConstant900(TempObj));
            }

            foreach (Constructs.v8.ConstantConstruct TempObj in ServerProperties800.SqlConnectionConstants)
            {
                TempServerProperties900.SqlConnectionConstants.Add(ConvertConstant800ToConstant900(TempObj));
            }

            return TempServerProperties900;
        }

        /// <summary>
        /// A folder has no fields beyond the automation base. The helper does all the work,
        /// including converting exclusion schedules.
        /// </summary>
        public static Constructs.v9.FolderConstruct ConvertFolder800ToFolder900(Constructs.v8.FolderConstruct Folder800)
        {
            if (Folder800 == null)
                return null;

            Constructs.v9.FolderConstruct TempFolder900 = new Constructs.v9.FolderConstruct();

            CopyAutomationConstruct800ToAutomationConstruct900(Folder800, TempFolder900);

            return TempFolder900;
        }

        /// <summary>
        /// A process record gets the automation base plus CommandLine, which is copied as a single
        /// string.
        /// </summary>
        public static Constructs.v9.ProcessConstruct ConvertProcess800ToProcess900(Constructs.v8.ProcessConstruct Process800)
        {
            if (Process800 == null)
                return null;

            Constructs.v9.ProcessConstruct TempProcess900 = new Constructs.v9.ProcessConstruct();

            CopyAutomationConstruct800ToAutomationConstruct900(Process800, TempProcess900);

            TempProcess900.CommandLine = Process800.CommandLine;

            return TempProcess900;
        }

        #endregion Server

        #region Workflow

        /// <summary>
        /// Fills the shared workflow item fields.
        /// </summary>
        public static void CopyWorkflowItem800ToWorkflowItem900(Constructs.v8.WorkFlowItemConstruct WorkflowItem800, Constructs.v9.WorkFlowItemConstruct WorkflowItem900)
        {
            // Workflow items use the object base rather than the automation base, so Enabled is
            // copied here explicitly. Item, trigger, wait and condition conversions all go through
            // this helper.
            CopyObjectConstruct800ToObjectConstruct900(WorkflowItem800, WorkflowItem900);

            // WorkflowID and ConstructID are copied unchanged, so an item still points at its
            // workflow and at the construct it stands for after conversion.
            WorkflowItem900.WorkflowID = WorkflowItem800.WorkflowID;
            WorkflowItem900.ConstructID = WorkflowItem800.ConstructID;
            WorkflowItem900.ConstructType = WorkflowItem800.ConstructType;
            WorkflowItem900.AgentID = WorkflowItem800.AgentID;
            WorkflowItem900.Enabled = WorkflowItem800.Enabled;
            WorkflowItem900.UseLabel = WorkflowItem800.UseLabel;
            WorkflowItem900.Label = WorkflowItem800.Label;
            // Position and size are copied as they are, so the designer layout is unchanged.
            WorkflowItem900.X = WorkflowItem800.X;
            WorkflowItem900.Y = WorkflowItem800.Y;
            WorkflowItem900.Width = WorkflowItem800.Width;
            WorkflowItem900.Height = WorkflowItem800.Height;
        }

        /// <summary>
        /// Used for items that are not waits, conditions or triggers. Only the shared item fields
        /// are carried.
        /// </summary>
        public static Constructs.v9.WorkFlowItemConstruct ConvertWorkflowItem800ToWorkflowItem900(Constructs.v8.WorkFlowItemConstruct WorkflowItem800)
        {
            if (WorkflowItem800 == null)
                return null;

            Constructs.v9.WorkFlowItemConstruct TempWorkflowItem900 = new Constructs.v9.WorkFlowItemConstruct();

            CopyWorkflowItem800ToWorkflowItem900(WorkflowItem800, TempWorkflowItem900);

            return TempWorkflowItem900;
        }

        /// <summary>
        /// A workflow trigger item is the shared item fields plus TriggerType. It is separate from
        /// the full trigger construct converted under Triggers.
        /// </summary>
        public static Constructs.v9.WorkFlowTriggerConstruct ConvertWorkflowTrigger800ToWorkflowTrigger900(Constructs.v8.WorkFlowTriggerConstruct WorkflowTrigger800)
        {
            if (WorkflowTrigger800 == null)
                return null;

            Constructs.v9.WorkFlowTriggerConstruct TempWorkflowTrigger900 = new Constructs.v9.WorkFlowTriggerConstruct();

            CopyWorkflowItem800ToWorkflowItem900(WorkflowTrigger800, TempWorkflowTrigger900);

            TempWorkflowTrigger900.TriggerType = WorkflowTrigger800.TriggerType;

            return TempWorkflowTrigger900;
        }

        /// <summary>
        /// A wait item adds no fields of its own. Converting it here only keeps the v9 runtime type
        /// as a wait.
        /// </summary>
        public static Constructs.v9.WorkFlowWaitConstruct ConvertWorkflowWait800ToWorkflowWait900(Constructs.v8.WorkFlowWaitConstruct WorkflowWait800)
        {
            if (WorkflowWait800 == null)
                return null;

            Constructs.v9.WorkFlowWaitConstruct TempWorkflowWait900 = new Constructs.v9.WorkFlowWaitConstruct();

            CopyWorkflowItem800ToWorkflowItem900(WorkflowWait800, TempWorkflowWait900);

            return TempWorkflowWait900;
        }

        /// <summary>
        /// Expression is copied as text, with no parsing.
        /// </summary>
        public static Constructs.v9.WorkFlowConditionConstruct ConvertWorkflowCondition800ToWorkflowCondition900(Constructs.v8.WorkFlowConditionConstruct WorkflowCondition800)
        {
            if (WorkflowCondition800 == null)
                return null;

            Constructs.v9.WorkFlowConditionConstruct TempWorkflowCondition900 = new Constructs.v9.WorkFlowConditionConstruct();

            CopyWorkflowItem800ToWorkflowItem900(WorkflowCondition800, TempWorkflowCondition900);

            TempWorkflowCondition900.Expression = WorkflowCondition800.Expression;

            return TempWorkflowCondition900;
        }

        /// <summary>
        /// Links use the object base, not the item helper, because they have no position or label.
        /// SourceID and DestinationID are copied unchanged, so they still match the converted item
        /// IDs.
        /// </summary>
        public static Constructs.v9.WorkFlowLinkConstruct ConvertWorkflowLink800ToWorkflowLink900(Constructs.v8.WorkFlowLinkConstruct WorkflowLink800)
        {
            if (WorkflowLink800 == null)
                return null;

            Constructs.v9.WorkFlowLinkConstruct TempWorkflowLink900 = new Constructs.v9.WorkFlowLinkConstruct();

            CopyObjectConstruct800ToObjectConstruct900(WorkflowLink800, TempWorkflowLink900);

            TempWorkflowLink900.WorkflowID = WorkflowLink800.WorkflowID;
            TempWorkflowLink900.SourceID = WorkflowLink800.SourceID;
            TempWorkflowLink900.DestinationID = WorkflowLink800.DestinationID;
            TempWorkflowLink900.SourcePoint = WorkflowLink800.SourcePoint;
            TempWorkflowLink900.DestinationPoint = WorkflowLink800.DestinationPoint;
            TempWorkflowLink900.LinkType = WorkflowLink800.LinkType;
            TempWorkflowLink900.ResultType = WorkflowLink800.ResultType;
            TempWorkflowLink900.Value = WorkflowLink800.Value;

            return TempWorkflowLink900;
        }

        /// <summary>
        /// A variable gets the object base plus its type, values and flags. InitalValue and
        /// CurrentValue are both copied, so a variable keeps its current runtime value.
        /// </summary>
        public static Constructs.v9.VariableConstruct ConvertVariable800ToVariable900(Constructs.v8.VariableConstruct Variable800)
        {
            if (Variable800 == null)
                return null;

            Constructs.v9.VariableConstruct TempVariable900 = new Constructs.v9.VariableConstruct();

            CopyObjectConstruct800ToObjectConstruct900(Variable800, TempVariable900);

            TempVariable900.DataType = Variable800.DataType;
            TempVariable900.VariableType = Variable800.VariableType;
            TempVariable900.InitalValue = Variable800.InitalValue;
            TempVariable900.CurrentValue = Variable800.CurrentValue;
            TempVariable900.Description = Variable800.Description;
            TempVariable900.Private = Variable800.Private;
            TempVariable900.Parameter = Variable800.Parameter;

            return TempVariable900;
        }

        /// <summary>
        /// Converts one workflow with its triggers, items, links and variables. IDs are kept, so
        /// the links still point at the converted triggers and items.
        /// </summary>
        public static Constructs.v9.WorkFlowConstruct ConvertWorkflow800ToWorkflow900(Constructs.v8.WorkFlowConstruct Workflow800)
        {
            // A null workflow gives null. Each of the four child lists must be non-null on the
            // source, since each is iterated without a check.
            if (Workflow800 == null)
                return null;

            Constructs.v9.WorkFlowConstruct TempWorkflow900 = new Constructs.v9.WorkFlowConstruct();

            // The workflow itself gets the automation base. Its children use the lighter object or
            // item helpers.
            CopyAutomationConstruct800ToAutomationConstruct900(Workflow800, TempWorkflow900);

            TempWorkflow900.ZoomFactor = Workflow800.ZoomFactor;

            // Triggers are converted first, in source order.
            foreach (Constructs.v8.WorkFlowTriggerConstruct TempWorkflowTrigger800 in Workflow800.Triggers)
            {
                Constructs.v9.WorkFlowTriggerConstruct TempWorkflowTrigger900 = ConvertWorkflowTrigger800ToWorkflowTrigger900(TempWorkflowTrigger800);

                // Null entries are skipped here, unlike the constant lists. A trigger list [T1,
                // null, T2] gives two v9 triggers.
                if (TempWorkflowTrigger900 != null)
                    TempWorkflow900.Triggers.Add(TempWorkflowTrigger900);
            }

            // Items are dispatched on their runtime type, so waits and conditions keep their kind.
            foreach (Constructs.v8.WorkFlowItemConstruct TempWorkflowItem800 in Workflow800.Items)
            {
                // Starts as null so that the add step below sees one value whichever branch ran.
                Constructs.v9.WorkFlowItemConstruct TempWorkflowItem900 = null;

                // The checks run in a fixed order: wait, then condition, then trigger, then the
                // plain item. A type derived from one of these is caught by the first check it
                // matches. Any other subclass falls through to the base conversion and keeps only
                // the shared item fields.
                if (TempWorkflowItem800 is Constructs.v8.WorkFlowWaitConstruct)
                    TempWorkflowItem900 = ConvertWorkflowWait800ToWorkflowWait900((Constructs.v8.WorkFlowWaitConstruct)TempWorkflowItem800);
                else if (TempWorkflowItem800 is Constructs.v8.WorkFlowConditionConstruct)
                    TempWorkflowItem900 = ConvertWorkflowCondition800ToWorkflowCondition900((Constructs.v8.WorkFlowConditionConstruct)TempWorkflowItem800);
                else if (TempWorkflowItem800 is Constructs.v8.WorkFlowTriggerConstruct)
                    TempWorkflowItem900 = ConvertWorkflowTrigger800ToWorkflowTrigger900((Constructs.v8.WorkFlowTriggerConstruct)TempWorkflowItem800);
                else
                    TempWorkflowItem900 = ConvertWorkflowItem800ToWorkflowItem900(TempWorkflowItem800);

                // A null item gives a null result from each converter, so null entries are
                // dropped, just as for triggers.
                if (TempWorkflowItem900 != null)
                    TempWorkflow900.Items.Add(TempWorkflowItem900);
            }

            // Links are converted after triggers and items, but each link keeps the IDs it had.
            // Whether its endpoints were converted does not change its fields.
            foreach (Constructs.v8.WorkFlowLinkConstruct TempWorkflowLink800 in Workflow800.Links)
            {
                Constructs.v9.WorkFlowLinkConstruct TempWorkflowLink900 = ConvertWorkflowLink800ToWorkflowLink900(TempWorkflowLink800);

                if (TempWorkflowLink900 != null)
                    TempWorkflow900.Links.Add(TempWorkflowLink900);
            }

            // Variables come last. Null entries are dropped, and the remaining order is kept.
            foreach (Constructs.v8.VariableConstruct TempVariable800 in Workflow800.Variables)
            {
                Constructs.v9.VariableConstruct TempVariable900 = ConvertVariable800ToVariable900(TempVariable800);

                if (TempVariable900 != null)
                    TempWorkflow900.Variables.Add(TempVariable900);
            }

            return TempWorkflow900;
        }

        #endregion Workflow

        #region Triggers

        /// <summary>
        /// Converts a trigger: the subtype converter picked by the record's runtime type builds
        /// the v9 trigger, then the fields shared by every trigger are copied onto it.
        /// </summary>
        public static Constructs.v9.TriggerConstruct ConvertTrigger800ToTrigger900(Constructs.v8.TriggerConstruct Trigger800)
        {
            // Returns null for null input, before any subtype converter runs, so the private
            // helpers below never get null.
            if (Trigger800 == null)
                return null;

            // The trigger is built by whichever branch matches. The shared fields are then written
            // onto that same object.
            Constructs.v9.TriggerConstruct TempTrigger900 = null;

            // The checks are tried in the order listed, and the first runtime type that matches
            // wins. A trigger of any other type becomes a plain v9 TriggerConstruct with only the
            // shared fields.
            if (Trigger800 is Constructs.v8.EventLogTriggerConstruct)
                TempTrigger900 = ConvertEventLogTrigger800ToEventLogTrigger900((Constructs.v8.EventLogTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.FileTriggerConstruct)
                TempTrigger900 = ConvertFileTrigger800ToFileTrigger900((Constructs.v8.FileTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.IdleTriggerConstruct)
                TempTrigger900 = ConvertIdleTrigger800ToIdleTrigger900((Constructs.v8.IdleTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.KeyTriggerConstruct)
                TempTrigger900 = ConvertKeyTrigger800ToKeyTrigger900((Constructs.v8.KeyTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.PerformanceTriggerConstruct)
                TempTrigger900 = ConvertPerformanceTrigger800ToPerformanceTrigger900((Constructs.v8.PerformanceTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.ProcessTriggerConstruct)
                TempTrigger900 = ConvertProcessTrigger800ToProcessTrigger900((Constructs.v8.ProcessTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.ScheduleTriggerConstruct)
                TempTrigger900 = ConvertScheduleTrigger800ToScheduleTrigger900((Constructs.v8.ScheduleTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.ServiceTriggerConstruct)
                TempTrigger900 = ConvertServiceTrigger800ToServiceTrigger900((Constructs.v8.ServiceTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.SNMPTriggerConstruct)
                TempTrigger900 = ConvertSNMPTrigger800ToSNMPTrigger900((Constructs.v8.SNMPTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.StartupTriggerConstruct)
                TempTrigger900 = ConvertStartupTrigger800ToStartupTrigger900((Constructs.v8.StartupTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.WindowTriggerConstruct)
                TempTrigger900 = ConvertWindowTrigger800ToWindowTrigger900((Constructs.v8.WindowTriggerConstruct)Trigger800);
            else if (Trigger800 is Constructs.v8.WMITriggerConstruct)
                TempTrigger900 = ConvertWMITrigger800ToWMITrigger900((Constructs.v8.WMITriggerConstruct)Trigger800);
            else
                TempTrigger900 = new Constructs.v9.TriggerConstruct();

            // The base copy runs after the subtype converter because that converter creates the
            // object. The subtype helpers set only their own fields, so neither step overwrites
            // the other.
            CopyAutomationConstruct800ToAutomationConstruct900(Trigger800, TempTrigger900);

            // The fields shared by every trigger, including AssociatedTaskID and the timeout with
            // its unit, are copied unchanged.
            TempTrigger900.AssociatedTaskID = Trigger800.AssociatedTaskID;
            TempTrigger900.TriggerType = Trigger800.TriggerType;
            TempTrigger900.TriggerAfter = Trigger800.TriggerAfter;
            TempTrigger900.InstanceID = Trigger800.InstanceID;
            TempTrigger900.Wait = Trigger800.Wait;
            TempTrigger900.IgnoreExistingCondition = Trigger800.IgnoreExistingCondition;
            TempTrigger900.Timeout = Trigger800.Timeout;
            TempTrigger900.TimeoutUnit = Trigger800.TimeoutUnit;

            return TempTrigger900;
        }

        /// <summary>
        /// This helper is reached only after the type check in ConvertTrigger800ToTrigger900, which
        /// fails on null, so it has no null check of its own. It sets only the event-log fields.
        /// </summary>
        private static Constructs.v9.EventLogTriggerConstruct ConvertEventLogTrigger800ToEventLogTrigger900(Constructs.v8.EventLogTriggerConstruct EventLogTrigger800)
        {
            Constructs.v9.EventLogTriggerConstruct TempTrigger900 = new Constructs.v9.EventLogTriggerConstruct();

            TempTrigger900.LogType = EventLogTrigger800.LogType;
            TempTrigger900.EventSource = EventLogTrigger800.EventSource;
            TempTrigger900.EventType = EventLogTrigger800.EventType;
            TempTrigger900.EventCategory = EventLogTrigger800.EventCategory;
            TempTrigger900.EventDescription = EventLogTrigger800.EventDescription;

            return TempTrigger900;
        }

        /// <summary>
        /// Sets the folder-watch fields. Password is copied as held; the base fields come from the
        /// calling dispatcher.
        /// </summary>
        private static Constructs.v9.FileTriggerConstruct ConvertFileTrigger800ToFileTrigger900(Constructs.v8.FileTriggerConstruct FileTrigger800)
        {
            Constructs.v9.FileTriggerConstruct TempTrigger900 = new Constructs.v9.FileTriggerConstruct();

            TempTrigger900.Folder = FileTrigger800.Folder;
            TempTrigger900.SubFolders = FileTrigger800.SubFolders;
            TempTrigger900.WaitForAccess = FileTrigger800.WaitForAccess;
            TempTrigger900.PollingInterval = FileTrigger800.PollingInterval;
            TempTrigger900.FileAdded = FileTrigger800.FileAdded;
            TempTrigger900.FileRemoved = FileTrigger800.FileRemoved;
            TempTrigger900.FileModified = FileTrigger800.FileModified;
            TempTrigger900.FileCount = FileTrigger800.FileCount;
            TempTrigger900.FileSize = FileTrigger800.FileSize;
            TempTrigger900.FolderSize = FileTrigger800.FolderSize;
            TempTrigger900.Include = FileTrigger800.Include;
            TempTrigger900.Exclude = FileTrigger800.Exclude;
            TempTrigger900.UserMode = FileTrigger800.UserMode;
            TempTrigger900.UserName = FileTrigger800.UserName;
            TempTrigger900.Password = FileTrigger800.Password;
            TempTrigger900.Domain = FileTrigger800.Domain;

            return TempTrigger900;
        }

        /// <summary>
        /// Only Delay and its Measure unit are copied. They stay paired, so the unit still applies
        /// to the same number.
        /// </summary>
        private static Constructs.v9.IdleTriggerConstruct ConvertIdleTrigger800ToIdleTrigger900(Constructs.v8.IdleTriggerConstruct IdleTrigger800)
        {
            Constructs.v9.IdleTriggerConstruct TempTrigger900 = new Constructs.v9.IdleTriggerConstruct();

            TempTrigger900.Delay = IdleTrigger800.Delay;
            TempTrigger900.Measure = IdleTrigger800.Measure;

            return TempTrigger900;
        }

        /// <summary>
        /// Keys is copied as stored, without being parsed into key codes.
        /// </summary>
        private static Constructs.v9.KeyTriggerConstruct ConvertKeyTrigger800ToKeyTrigger900(Constructs.v8.KeyTriggerConstruct KeyTrigger800)
        {
            Constructs.v9.KeyTriggerConstruct TempTrigger900 = new Constructs.v9.KeyTriggerConstruct();

            TempTrigger900.KeyType = KeyTrigger800.KeyType;
            TempTrigger900.Keys = KeyTrigger800.Keys;
            TempTrigger900.EraseText = KeyTrigger800.EraseText;
            TempTrigger900.PassThrough = KeyTrigger800.PassThrough;
            TempTrigger900.Process = KeyTrigger800.Process;
            TempTrigger900.Foreground = KeyTrigger800.Foreground;

            return TempTrigger900;
        }

        /// <summary>
        /// TimePeriod, TimePeriodUnit and TimePeriodString are all copied, so the numeric and text
        /// forms of the period stay as they were.
        /// </summary>
        private static Constructs.v9.PerformanceTriggerConstruct ConvertPerformanceTrigger800ToPerformanceTrigger900(Constructs.v8.PerformanceTriggerConstruct PerformanceTrigger800)
        {
            Constructs.v9.PerformanceTriggerConstruct TempTrigger900 = new Constructs.v9.PerformanceTriggerConstruct();

            TempTrigger900.CategoryName = PerformanceTrigger800.CategoryName;
            TempTrigger900.CounterName = PerformanceTrigger800.CounterName;
            TempTrigger900.InstanceName = PerformanceTrigger800.InstanceName;
            TempTrigger900.MachineName = PerformanceTrigger800.MachineName;
            TempTrigger900.Operator = PerformanceTrigger800.Operator;
            TempTrigger900.Amount = PerformanceTrigger800.Amount;
            TempTrigger900.TimePeriod = PerformanceTrigger800.TimePeriod;
            TempTrigger900.TimePeriodUnit = PerformanceTrigger800.TimePeriodUnit;
            TempTrigger900.AnyProcessInApplication = PerformanceTrigger800.AnyProcessInApplication;
            TempTrigger900.AnyThreadInProcess = PerformanceTrigger800.AnyThreadInProcess;
            TempTrigger900.AnyThreadInstanceInApplication = PerformanceTrigger800.AnyThreadInstanceInApplication;
            TempTrigger900.TimePeriodString = PerformanceTrigger800.TimePeriodString;

            return TempTrigger900;
        }

        /// <summary>
        /// Sets the process-trigger fields. Started is carried over as it is.
        /// </summary>
        private static Constructs.v9.ProcessTriggerConstruct ConvertProcessTrigger800ToProcessTrigger900(Constructs.v8.ProcessTriggerConstruct ProcessTrigger800)
        {
            Constructs.v9.ProcessTriggerConstruct TempTrigger900 = new Constructs.v9.ProcessTriggerConstruct();

            TempTrigger900.Action = ProcessTrigger800.Action;
            TempTrigger900.ProcessName = ProcessTrigger800.ProcessName;
            TempTrigger900.Exclude = ProcessTrigger800.Exclude;
            TempTrigger900.TriggerOnce = ProcessTrigger800.TriggerOnce;
            TempTrigger900.Started = ProcessTrigger800.Started;

            return TempTrigger900;
        }

        /// <summary>
        /// Converts a schedule trigger's timing fields and its exclusion list entry by entry.
        /// </summary>
        private static Constructs.v9.ScheduleTriggerConstruct ConvertScheduleTrigger800ToScheduleTrigger900(Constructs.v8.ScheduleTriggerConstruct ScheduleTrigger800)
        {
            // Schedule dates such as NextLaunchDate and LastLaunchDate are copied, not recomputed,
            // so the next run time stays as it was stored in v8.
            Constructs.v9.ScheduleTriggerConstruct TempTrigger900 = new Constructs.v9.ScheduleTriggerConstruct();

            TempTrigger900.ScheduleType = ScheduleTrigger800.ScheduleType;
            TempTrigger900.Possible = ScheduleTrigger800.Possible;
            TempTrigger900.NextLaunchDate = ScheduleTrigger800.NextLaunchDate;
            TempTrigger900.Frequency = ScheduleTrigger800.Frequency;
            TempTrigger900.MonthInterval = ScheduleTrigger800.MonthInterval;
            TempTrigger900.Measure = ScheduleTrigger800.Measure;
            TempTrigger900.StartTime = ScheduleTrigger800.StartTime;
            TempTrigger900.OnTaskLate = ScheduleTrigger800.OnTaskLate;
            TempTrigger900.Reschedule = ScheduleTrigger800.Reschedule;
            TempTrigger900.End = ScheduleTrigger800.End;
            TempTrigger900.LastLaunchDate = ScheduleTrigger800.LastLaunchDate;
            TempTrigger900.Day = ScheduleTrigger800.Day;
            TempTrigger900.Month = ScheduleTrigger800.Month;
            TempTrigger900.HolidayList = ScheduleTrigger800.HolidayList;

            // This Exclude list is separate from the ExclusionSchedules copied later by the
            // automation helper. The source list must be non-null, and null entries are kept as
            // nulls.
            foreach (Constructs.v8.ExcludeSchedule TempSchedule800 in ScheduleTrigger800.Exclude)
            {
                TempTrigger900.Exclude.Add(ConvertExcludeSchedule800ToExcludeSchedule900(TempSchedule800));
            }

            return TempTrigger900;
        }

        /// <summary>
        /// Sets the service-trigger fields, copied the same way as for the process trigger.
        /// </summary>
        private static Constructs.v9.ServiceTriggerConstruct ConvertServiceTrigger800ToServiceTrigger900(Constructs.v8.ServiceTriggerConstruct ServiceTrigger800)
        {
            Constructs.v9.ServiceTriggerConstruct TempTrigger900 = new Constructs.v9.ServiceTriggerConstruct();

            TempTrigger900.Action = ServiceTrigger800.Action;
            TempTrigger900.ServiceName = ServiceTrigger800.ServiceName;
            TempTrigger900.Exclude = ServiceTrigger800.Exclude;
            TempTrigger900.Started = ServiceTrigger800.Started;

            return TempTrigger900;
        }

        /// <summary>
        /// The SNMP address range and identifiers are copied as strings or values, with no parsing
        /// or validation.
        /// </summary>
        private static Constructs.v9.SNMPTriggerConstruct ConvertSNMPTrigger800ToSNMPTrigger900(Constructs.v8.SNMPTriggerConstruct SNMPTrigger800)
        {
            Constructs.v9.SNMPTriggerConstruct TempTrigger900 = new Constructs.v9.SNMPTriggerConstruct();

            TempTrigger900.IPStart = SNMPTrigger800.IPStart;
            TempTrigger900.IPEnd = SNMPTrigger800.IPEnd;
            TempTrigger900.Community = SNMPTrigger800.Community;
            TempTrigger900.Enterprise = SNMPTrigger800.Enterprise;
            TempTrigger900.GenericType = SNMPTrigger800.GenericType;
            TempTrigger900.SpecificType = SNMPTrigger800.SpecificType;
            TempTrigger900.OIDStringNotation = SNMPTrigger800.OIDStringNotation;
            TempTrigger900.TimetickStringNotation = SNMPTrigger800.TimetickStringNotation;

            return TempTrigger900;
        }

        /// <summary>
        /// Only two fields. The base fields come from the dispatcher after this returns.
        /// </summary>
        private static Constructs.v9.StartupTriggerConstruct ConvertStartupTrigger800ToStartupTrigger900(Constructs.v8.StartupTriggerConstruct StartupTrigger800)
        {
            Constructs.v9.StartupTriggerConstruct TempTrigger900 = new Constructs.v9.StartupTriggerConstruct();

            TempTrigger900.ServiceStarts = StartupTrigger800.ServiceStarts;
            TempTrigger900.User = StartupTrigger800.User;

            return TempTrigger900;
        }

        /// <summary>
        /// The window match settings are copied together with their Check flags, so the same parts
        /// of a window are still tested.
        /// </summary>
        private static Constructs.v9.WindowTriggerConstruct ConvertWindowTrigger800ToWindowTrigger900(Constructs.v8.WindowTriggerConstruct WindowTrigger800)
        {
            Constructs.v9.WindowTriggerConstruct TempTrigger900 = new Constructs.v9.WindowTriggerConstruct();

            TempTrigger900.Action = WindowTrigger800.Action;
            TempTrigger900.Delay = WindowTrigger800.Delay;
            TempTrigger900.Title = WindowTrigger800.Title;
            TempTrigger900.Class = WindowTrigger800.Class;
            TempTrigger900.Handle = WindowTrigger800.Handle;
            TempTrigger900.HoldFocus = WindowTrigger800.HoldFocus;
            TempTrigger900.TriggerOnce = WindowTrigger800.TriggerOnce;
            TempTrigger900.ChildWindow = WindowTrigger800.ChildWindow;
            TempTrigger900.ContainsControls = WindowTrigger800.ContainsControls;
            TempTrigger900.CheckTitle = WindowTrigger800.CheckTitle;
            TempTrigger900.CheckClass = WindowTrigger800.CheckClass;
            TempTrigger900.CheckHandle = WindowTrigger800.CheckHandle;
            TempTrigger900.WindowParams = WindowTrigger800.WindowParams;

            // Controls are converted in order into the new trigger's list. The source list must be
            // non-null, and each entry must be non-null, because the control helper reads entries
            // without a check.
            foreach (Constructs.v8.WindowControl TempControl800 in WindowTrigger800.WindowControl)
            {
                TempTrigger900.WindowControl.Add(ConvertWindowControl800ToWindowControl900(TempControl800));
            }

            return TempTrigger900;
        }

        /// <summary>
        /// Copies each matching value together with its Check flag, for example Name with CheckName
        /// and Xpos and Ypos with CheckPosition.
        /// </summary>
        private static Constructs.v9.WindowControl ConvertWindowControl800ToWindowControl900(Constructs.v8.WindowControl WindowControl800)
        {
            Constructs.v9.WindowControl TempControl900 = new Constructs.v9.WindowControl();

            TempControl900.Name = WindowControl800.Name;
            TempControl900.Class = WindowControl800.Class;
            TempControl900.Value = WindowControl800.Value;
            TempControl900.Type = WindowControl800.Type;
            TempControl900.Xpos = WindowControl800.Xpos;
            TempControl900.Ypos = WindowControl800.Ypos;
            TempControl900.CheckName = WindowControl800.CheckName;
            TempControl900.CheckClass = WindowControl800.CheckClass;
            TempControl900.CheckValue = WindowControl800.CheckValue;
            TempControl900.CheckType = WindowControl800.CheckType;
            TempControl900.CheckPosition = WindowControl800.CheckPosition;

            return TempControl900;
        }

        /// <summary>
        /// Sets the WMI query fields. Password is copied as held, and IntervalInSeconds keeps its
        /// unit of seconds.
        /// </summary>
        private static Constructs.v9.WMITriggerConstruct ConvertWMITrigger800ToWMITrigger900(Constructs.v8.WMITriggerConstruct WMITrigger800)
        {
            Constructs.v9.WMITriggerConstruct TempTrigger900 = new Constructs.v9.WMITriggerConstruct();

            TempTrigger900.MachineName = WMITrigger800.MachineName;
            TempTrigger900.Namespace = WMITrigger800.Namespace;
            TempTrigger900.WQLQuery = WMITrigger800.WQLQuery;
            TempTrigger900.Username = WMITrigger800.Username;
            TempTrigger900.Password = WMITrigger800.Password;
            TempTrigger900.IntervalInSeconds = WMITrigger800.IntervalInSeconds;

            return TempTrigger900;
        }

        #endregion Triggers
    }
}
