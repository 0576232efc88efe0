/*
 * Turns version 7 construct objects into new version 8 objects for the migration, copying values
 * across without changing them. Three helpers fill inherited fields: object fields, automation
 * fields and workflow item fields. Each converter for a derived kind calls the matching helper on
 * a freshly built v8 object and then copies the kind's own fields. Larger records delegate to
 * smaller converters. A task converts its properties, task and workflow properties convert their
 * constants, a workflow converts its triggers, items, links and variables, and a trigger picks a
 * converter by its runtime subtype. The class has no fields, so calls share no state and can run
 * in any order.
 */
using System;
using System.Collections;

namespace AutoMate.BPAServer.Migration.v8
{
    /// <summary>
    /// Converts version 7 records to version 8 records. Every converter returns null for null
    /// input, copies the base fields first and then the record's own fields one to one.
    /// </summary>
    public static class ConversionManager
    {
        #region Shared

        /// <summary>
        /// Copies the four base fields every construct carries.
        /// </summary>
        public static void CopyObjectConstruct7ToObjectConstruct8(Constructs.v7.ObjectConstruct Object7, Constructs.v8.ObjectConstruct Object8)
        {
            // IDs and ParentIDs are kept unchanged, which is what keeps cross-references valid
            // after conversion: links, permissions, group member lists and associated task IDs
            // still name the converted records.
            Object8.ID = Object7.ID;
            Object8.ParentID = Object7.ParentID;
            Object8.Name = Object7.Name;
            Object8.ConstructAction = Object7.ConstructAction;
        }

        /// <summary>
        /// Copies the base fields plus the common automation state and exclusions from a v7
        /// construct onto an existing v8 one. The target must not be null.
        /// </summary>
        public static void CopyAutomationConstruct7ToAutomationConstruct8(Constructs.v7.AutomationConstruct AutomationConstruct7, Constructs.v8.AutomationConstruct AutomationConstruct8)
        {
            // Object fields come first; the automation fields below are then written onto the same
            // target, which the caller must already have created, as every converter here does
            // with new.
            CopyObjectConstruct7ToObjectConstruct8(AutomationConstruct7, AutomationConstruct8);

            // Run state, result values, timestamps and version information pass through as they
            // are, so a converted record keeps its last outcome and version number rather than
            // starting fresh.
            AutomationConstruct8.CompletionState = AutomationConstruct7.CompletionState;
            AutomationConstruct8.CreatedBy = AutomationConstruct7.CreatedBy;
            AutomationConstruct8.CreatedOn = AutomationConstruct7.CreatedOn;
            AutomationConstruct8.Empty = AutomationConstruct7.Empty;
            AutomationConstruct8.Enabled = AutomationConstruct7.Enabled;
            AutomationConstruct8.EndedOn = AutomationConstruct7.EndedOn;
            AutomationConstruct8.ModifiedOn = AutomationConstruct7.ModifiedOn;
            AutomationConstruct8.Notes = AutomationConstruct7.Notes;
            AutomationConstruct8.Removed = AutomationConstruct7.Removed;
            AutomationConstruct8.ResultCode = AutomationConstruct7.ResultCode;
            AutomationConstruct8.ResultText = AutomationConstruct7.ResultText;
            AutomationConstruct8.StartedOn = AutomationConstruct7.StartedOn;
            AutomationConstruct8.Version = AutomationConstruct7.Version;
            AutomationConstruct8.VersionDate = AutomationConstruct7.VersionDate;

            // Only the source list is checked; when it is null, the target keeps whatever
            // ExclusionSchedules list the v8 constructor set up, and nothing is added.
            if (AutomationConstruct7.ExclusionSchedules != null)
            {
                foreach (Constructs.v7.ExcludeSchedule TempSchedule7 in AutomationConstruct7.ExclusionSchedules)
                {
                    // Each schedule is converted on its own; a null entry in the v7 list comes
                    // back as null from the converter and is added as a null entry.
                    AutomationConstruct8.ExclusionSchedules.Add(ConvertExcludeSchedule7ToExcludeSchedule8(TempSchedule7));
                }
            }
        }

        /// <summary>
        /// Copies an exclusion schedule field for field.
        /// </summary>
        public static Constructs.v8.ExcludeSchedule ConvertExcludeSchedule7ToExcludeSchedule8(Constructs.v7.ExcludeSchedule ExcludeSchedule7)
        {
            if (ExcludeSchedule7 == null)
                return null;

            // A schedule is a plain value object, not a construct, so no base fields are copied;
            // only its nine schedule fields.
            Constructs.v8.ExcludeSchedule TempExcludeSchedule8 = new Constructs.v8.ExcludeSchedule();

            TempExcludeSchedule8.Type = ExcludeSchedule7.Type;
            TempExcludeSchedule8.Day = ExcludeSchedule7.Day;
            TempExcludeSchedule8.StartTime = ExcludeSchedule7.StartTime;
            TempExcludeSchedule8.EndTime = ExcludeSchedule7.EndTime;
            TempExcludeSchedule8.HolidayCountry = ExcludeSchedule7.HolidayCountry;
            TempExcludeSchedule8.Frequency = ExcludeSchedule7.Frequency;
            TempExcludeSchedule8.Scalar = ExcludeSchedule7.Scalar;
            TempExcludeSchedule8.Weeks = ExcludeSchedule7.Weeks;
            TempExcludeSchedule8.Months = ExcludeSchedule7.Months;

            return TempExcludeSchedule8;
        }

        /// <summary>
        /// Converts a constant. The value is copied as it is, encrypted or not.
        /// </summary>
        public static Constructs.v8.ConstantConstruct ConvertConstant7ToConstant8(Constructs.v7.ConstantConstruct Constant7)
        {
            if (Constant7 == null)
                return null;

            Constructs.v8.ConstantConstruct TempConstant8 = new Constructs.v8.ConstantConstruct();

            // Constants carry only the object base fields, not automation state or exclusions.
            CopyObjectConstruct7ToObjectConstruct8(Constant7, TempConstant8);

            TempConstant8.Comment = Constant7.Comment;
            TempConstant8.ConstantUsage = Constant7.ConstantUsage;
            TempConstant8.Enabled = Constant7.Enabled;
            // Encrypted is copied together with Value, so the flag still describes the value's
            // form in the v8 record.
            TempConstant8.Encrypted = Constant7.Encrypted;
            TempConstant8.Value = Constant7.Value;

            return TempConstant8;
        }

        /// <summary>
        /// Converts workflow-level defaults and constants.
        /// </summary>
        public static Constructs.v8.WorkflowPropertiesConstruct ConvertWorkflowProperties7ToWorkflowProperties8(Constructs.v7.WorkflowPropertiesConstruct WorkflowProperties7)
        {
            if (WorkflowProperties7 == null)
                return null;

            Constructs.v8.WorkflowPropertiesConstruct TempWorkflowProperties8 = new Constructs.v8.WorkflowPropertiesConstruct();

            // Uses the automation copy, so workflow properties also bring their run state and
            // exclusion schedules across.
            CopyAutomationConstruct7ToAutomationConstruct8(WorkflowProperties7, TempWorkflowProperties8);

            TempWorkflowProperties8.DefaultAgentID = WorkflowProperties7.DefaultAgentID;
            TempWorkflowProperties8.DefaultAgentPropertiesSpecified = WorkflowProperties7.DefaultAgentPropertiesSpecified;
            TempWorkflowProperties8.DefaultAgentPropertiesInheritancePath = WorkflowProperties7.DefaultAgentPropertiesInheritancePath;
            TempWorkflowProperties8.ErrorNotifyEmailToAddress = WorkflowProperties7.ErrorNotifyEmailToAddress;
            TempWorkflowProperties8.ErrorNotifyEmailFromAddress = WorkflowProperties7.ErrorNotifyEmailFromAddress;
            TempWorkflowProperties8.ErrorRunTaskName = WorkflowProperties7.ErrorRunTaskName;
            TempWorkflowProperties8.ErrorNotificationPropertiesSpecified = WorkflowProperties7.ErrorNotificationPropertiesSpecified;
            TempWorkflowProperties8.ErrorNotificationPropertiesInheritancePath = WorkflowProperties7.ErrorNotificationPropertiesInheritancePath;

            // Constants is enumerated without a null check, so the v7 list must exist. Each entry
            // is converted to a new v8 constant, and a null entry is added as null.
            foreach (Constructs.v7.ConstantConstruct TempObj in WorkflowProperties7.Constants)
            {
                TempWorkflowProperties8.Constants.Add(ConvertConstant7ToConstant8(TempObj));
            }

            return TempWorkflowProperties8;
        }

        public static Constructs.v8.ItemPermissionsConstruct ConvertItemPermissions7ToItemPermissions8(Constructs.v7.ItemPermissionsConstruct ItemPermissions7)
        {
            if (ItemPermissions7 == null)
                return null;

            Constructs.v8.ItemPermissionsConstruct TempItemPermissions8 = new Constructs.v8.ItemPermissionsConstruct();

            // Item permissions carry only the object base fields; the permission flags follow.
            CopyObjectConstruct7ToObjectConstruct8(ItemPermissions7, TempItemPermissions8);

            // ConstructID names the item the permission belongs to and GroupID names the user
            // group it grants to; both are IDs that conversion keeps, so the pairing survives.
            TempItemPermissions8.ConstructID = ItemPermissions7.ConstructID;
            TempItemPermissions8.GroupID = ItemPermissions7.GroupID;
            TempItemPermissions8.CreatePermission = ItemPermissions7.CreatePermission;
            TempItemPermissions8.ReadPermission = ItemPermissions7.ReadPermission;
            TempItemPermissions8.EditPermission = ItemPermissions7.EditPermission;
            TempItemPermissions8.DeletePermission = ItemPermissions7.DeletePermission;
            TempItemPermissions8.MovePermission = ItemPermissions7.MovePermission;
            TempItemPermissions8.EnablePermission = ItemPermissions7.EnablePermission;
            TempItemPermissions8.RunPermission = ItemPermissions7.RunPermission;
            TempItemPermissions8.StopPermission = ItemPermissions7.StopPermission;
            TempItemPermissions8.ImportPermission = ItemPermissions7.ImportPermission;
            TempItemPermissions8.ExportPermission = ItemPermissions7.ExportPermission;
            TempItemPermissions8.StagingPermission = ItemPermissions7.StagingPermission;

            return TempItemPermissions8;
        }

        #endregion Shared

        #region Item

        /// <summary>
        /// Converts task properties with their constants.
        /// </summary>
        public static Constructs.v8.TaskPropertiesConstruct ConvertTaskProperties7ToTaskProperties8(Constructs.v7.TaskPropertiesConstruct TaskProperties7)
        {
            if (TaskProperties7 == null)
                return null;

            Constructs.v8.TaskPropertiesConstruct TempTaskProperties8 = new Constructs.v8.TaskPropertiesConstruct();

            // Task properties use only the object base fields, not the automation copy, so no
            // exclusion schedules or run state are carried here.
            CopyObjectConstruct7ToObjectConstruct8(TaskProperties7, TempTaskProperties8);

            TempTaskProperties8.OnLogged = TaskProperties7.OnLogged;
            TempTaskProperties8.OnLogoff = TaskProperties7.OnLogoff;
            TempTaskProperties8.OnLocked = TaskProperties7.OnLocked;
            TempTaskProperties8.UseLogonDefault = TaskProperties7.UseLogonDefault;
            TempTaskProperties8.LogonUsername = TaskProperties7.LogonUsername;
            TempTaskProperties8.LogonPassword = TaskProperties7.LogonPassword;
            TempTaskProperties8.LogonDomain = TaskProperties7.LogonDomain;
            TempTaskProperties8.LogonPropertiesSpecified = TaskProperties7.LogonPropertiesSpecified;
            TempTaskProperties8.LogonPropertiesInheritancePath = TaskProperties7.LogonPropertiesInheritancePath;

            // Priority, concurrency and failure settings are copied as values; none is checked or
            // mapped to a different value.
            TempTaskProperties8.ConcurrencyType = TaskProperties7.ConcurrencyType;
            TempTaskProperties8.PriorityAction = TaskProperties7.PriorityAction;
            TempTaskProperties8.PriorityWaitTimeOut = TaskProperties7.PriorityWaitTimeOut;
            TempTaskProperties8.TaskFailureAction = TaskProperties7.TaskFailureAction;
            TempTaskProperties8.TaskExecutionSpeed = TaskProperties7.TaskExecutionSpeed;
            TempTaskProperties8.CanStopTask = TaskProperties7.CanStopTask;
            TempTaskProperties8.PriorityPropertiesSpecified = TaskProperties7.PriorityPropertiesSpecified;
            TempTaskProperties8.PriorityPropertiesInheritancePath = TaskProperties7.PriorityPropertiesInheritancePath;

            TempTaskProperties8.ErrorNotifyEmailToAddress = TaskProperties7.ErrorNotifyEmailToAddress;
            TempTaskProperties8.ErrorNotifyEmailFromAddress = TaskProperties7.ErrorNotifyEmailFromAddress;
            TempTaskProperties8.ErrorRunTaskName = TaskProperties7.ErrorRunTaskName;
            TempTaskProperties8.ErrorNotificationPropertiesSpecified = TaskProperties7.ErrorNotificationPropertiesSpecified;
            TempTaskProperties8.ErrorNotificationPropertiesInheritancePath = TaskProperties7.ErrorNotificationPropertiesInheritancePath;

            // As with workflow properties, the v7 Constants list must exist, and a null entry
            // becomes a null entry in the v8 list.
            foreach (Constructs.v7.ConstantConstruct TempObj in TaskProperties7.Constants)
            {
                TempTaskProperties8.Constants.Add(ConvertConstant7ToConstant8(TempObj));
            }

            // Execution and isolation settings and MaxTaskInstances are copied last; the order of
            // these assignments does not matter, since each is an independent field.
            TempTaskProperties8.ExecutionPropertiesSpecified = TaskProperties7.ExecutionPropertiesSpecified;
            TempTaskProperties8.ExecutionPropertiesInheritancePath = TaskProperties7.ExecutionPropertiesInheritancePath;
            TempTaskProperties8.RunAsElevated = TaskProperties7.RunAsElevated;
            TempTaskProperties8.IsolationOverride = TaskProperties7.IsolationOverride;
            TempTaskProperties8.IsolationPropertiesSpecified = TaskProperties7.IsolationPropertiesSpecified;
            TempTaskProperties8.IsolationPropertiesInheritancePath = TaskProperties7.IsolationPropertiesInheritancePath;
            TempTaskProperties8.MaxTaskInstances = TaskProperties7.MaxTaskInstances;

            return TempTaskProperties8;
        }

        /// <summary>
        /// Converts a task with its AML text and its properties.
        /// </summary>
        public static Constructs.v8.TaskConstruct ConvertTask7ToTask8(Constructs.v7.TaskConstruct Task7)
        {
            if (Task7 == null)
                return null;

            Constructs.v8.TaskConstruct TempTask8 = new Constructs.v8.TaskConstruct();

            CopyAutomationConstruct7ToAutomationConstruct8(Task7, TempTask8);

            // A version 7 store keeps a task's AML in the Steps table rather than in the task
            // record. The AML therefore reaches the v8 task only if the caller has already placed
            // it on Task7.
            TempTask8.AML = Task7.AML;
            // The nested properties go through their own converter, which returns null for null
            // input, so a task without properties yields a v8 task whose TaskProperties is null.
            TempTask8.TaskProperties = ConvertTaskProperties7ToTaskProperties8(Task7.TaskProperties);

            return TempTask8;
        }

        public static Constructs.v8.UserConstruct ConvertUser7ToUser8(Constructs.v7.UserConstruct User7)
        {
            if (User7 == null)
                return null;

            Constructs.v8.UserConstruct TempUser8 = new Constructs.v8.UserConstruct();

            // Users use the automation copy, so they also bring run state and exclusion schedules.
            CopyAutomationConstruct7ToAutomationConstruct8(User7, TempUser8);

            // CipherPassword is copied in whatever form it has; this converter does not decrypt or
            // re-encrypt it.
            TempUser8.CipherPassword = User7.CipherPassword;
            TempUser8.Role = User7.Role;
            TempUser8.Username = User7.Username;

            return TempUser8;
        }

        public static Constructs.v8.UserGroupConstruct ConvertUserGroup7ToUserGroup8(Constructs.v7.UserGroupConstruct UserGroup7)
        {
            if (UserGroup7 == null)
                return null;

            Constructs.v8.UserGroupConstruct TempUserGroup8 = new Constructs.v8.UserGroupConstruct();

            CopyAutomationConstruct7ToAutomationConstruct8(UserGroup7, TempUserGroup8);

            // Member IDs are copied string by string into the list the v8 constructor created. The
            // v7 UserIDs list is not null-checked, so it must exist.
            foreach (string TempUserID in UserGroup7.UserIDs)
            {
                TempUserGroup8.UserIDs.Add(TempUserID);
            }

            return TempUserGroup8;
        }

        public static Constructs.v8.AgentConstruct ConvertAgent7ToAgent8(Constructs.v7.AgentConstruct Agent7)
        {
            if (Agent7 == null)
                return null;

            Constructs.v8.AgentConstruct TempAgent8 = new Constructs.v8.AgentConstruct();

            CopyAutomationConstruct7ToAutomationConstruct8(Agent7, TempAgent8);

            // The agent's last-known connection identity is kept so the converted agent can still
            // be matched to the machine it was last seen on.
            TempAgent8.IDWhenLastConnected = Agent7.IDWhenLastConnected;
            TempAgent8.AgentType = Agent7.AgentType;
            TempAgent8.MachineNameWhenLastConnected = Agent7.MachineNameWhenLastConnected;

            return TempAgent8;
        }

        public static Constructs.v8.AgentGroupConstruct ConvertAgentGroup7ToAgentGroup8(Constructs.v7.AgentGroupConstruct AgentGroup7)
        {
            if (AgentGroup7 == null)
                return null;

            Constructs.v8.AgentGroupConstruct TempAgentGroup8 = new Constructs.v8.AgentGroupConstruct();

            CopyAutomationConstruct7ToAutomationConstruct8(AgentGroup7, TempAgentGroup8);

            // Same pattern as user groups: member agent IDs are copied one by one, and the v7
            // AgentIDs list must exist.
            foreach (string TempAgentID in AgentGroup7.AgentIDs)
            {
                TempAgentGroup8.AgentIDs.Add(TempAgentID);
            }

            return TempAgentGroup8;
        }

        #endregion Item

        #region Log

        public static Constructs.v8.GeneralEventConstruct ConvertGeneralEvent7ToGeneralEvent8(Constructs.v7.GeneralEventConstruct GeneralEvent7)
        {
            if (GeneralEvent7 == null)
                return null;

            Constructs.v8.GeneralEventConstruct TempGeneralEvent8 = new Constructs.v8.GeneralEventConstruct();

            // Events carry only the object base fields; they have no automation state or
            // exclusions.
            CopyObjectConstruct7ToObjectConstruct8(GeneralEvent7, TempGeneralEvent8);

            TempGeneralEvent8.Data = GeneralEvent7.Data;
            // EventDateTime is kept as recorded, so converted log entries keep their original
            // order and time.
            TempGeneralEvent8.EventDateTime = GeneralEvent7.EventDateTime;
            TempGeneralEvent8.EventText = GeneralEvent7.EventText;
            TempGeneralEvent8.EventType = GeneralEvent7.EventType;
            // PrimaryConstructID and UserID are IDs of other records; they still resolve because
            // conversion keeps IDs.
            TempGeneralEvent8.PrimaryConstructID = GeneralEvent7.PrimaryConstructID;
            TempGeneralEvent8.StatusType = GeneralEvent7.StatusType;
            TempGeneralEvent8.UserID = GeneralEvent7.UserID;

            return TempGeneralEvent8;
        }

        public static Constructs.v8.ExecutionEventConstruct ConvertExecutionEvent7ToExecutionEvent8(Constructs.v7.ExecutionEventConstruct ExecutionEvent7)
        {
            if (ExecutionEvent7 == null)
                return null;

            Constructs.v8.ExecutionEventConstruct TempExecutionEvent8 = new Constructs.v8.ExecutionEventConstruct();

            CopyObjectConstruct7ToObjectConstruct8(ExecutionEvent7, TempExecutionEvent8);

            TempExecutionEvent8.AgentID = ExecutionEvent7.AgentID;
            // ConstructID, AgentID and InstanceID tie the execution entry to the item run, the
            // agent it ran on and the run instance; all are copied unchanged.
            TempExecutionEvent8.ConstructID = ExecutionEvent7.ConstructID;
            TempExecutionEvent8.EndDateTime = ExecutionEvent7.EndDateTime;
            TempExecutionEvent8.InstanceID = ExecutionEvent7.InstanceID;
            TempExecutionEvent8.StartDateTime = ExecutionEvent7.StartDateTime;
            TempExecutionEvent8.ResultCode = ExecutionEvent7.ResultCode;
            TempExecutionEvent8.ResultText = ExecutionEvent7.ResultText;

            return TempExecutionEvent8;
        }

        #endregion Log

        #region Server

        public static Constructs.v8.SystemPermissionsConstruct ConvertSystemPermissions7ToSystemPermissions8(Constructs.v7.SystemPermissionsConstruct SystemPermissions7)
        {
            if (SystemPermissions7 == null)
                return null;

            Constructs.v8.SystemPermissionsConstruct TempSystemPermissions8 = new Constructs.v8.SystemPermissionsConstruct();

            // System permissions use only the object base fields; GroupID among the flags below
            // names the user group they apply to.
            CopyObjectConstruct7ToObjectConstruct8(SystemPermissions7, TempSystemPermissions8);

            TempSystemPermissions8.DeployPermission = SystemPermissions7.DeployPermission;
            TempSystemPermissions8.EditDefaultPropertiesPermission = SystemPermissions7.EditDefaultPropertiesPermission;
            TempSystemPermissions8.EditLicensingPermission = SystemPermissions7.EditLicensingPermission;
            TempSystemPermissions8.EditPreferencesPermission = SystemPermissions7.EditPreferencesPermission;
            TempSystemPermissions8.EditServerSettingsPermission = SystemPermissions7.EditServerSettingsPermission;
            TempSystemPermissions8.GroupID = SystemPermissions7.GroupID;
            TempSystemPermissions8.ViewDefaultPropertiesPermission = SystemPermissions7.ViewDefaultPropertiesPermission;
            TempSystemPermissions8.ViewLicensingPermission = SystemPermissions7.ViewLicensingPermission;
            TempSystemPermissions8.ViewPreferencesPermission = SystemPermissions7.ViewPreferencesPermission;
            TempSystemPermissions8.ViewReportsPermission = SystemPermissions7.ViewReportsPermission;
            TempSystemPermissions8.ViewServerSettingsPermission = SystemPermissions7.ViewServerSettingsPermission;

            return TempSystemPermissions8;
        }

        public static Constructs.v8.FolderConstruct ConvertFolder7ToFolder8(Constructs.v7.FolderConstruct Folder7)
        {
            if (Folder7 == null)
                return null;

            Constructs.v8.FolderConstruct TempFolder8 = new Constructs.v8.FolderConstruct();

            // Only the automation fields are copied; no folder-specific field is set here.
            CopyAutomationConstruct7ToAutomationConstruct8(Folder7, TempFolder8);

            return TempFolder8;
        }

        public static Constructs.v8.ProcessConstruct ConvertProcess7ToProcess8(Constructs.v7.ProcessConstruct Process7)
        {
            if (Process7 == null)
                return null;

            Constructs.v8.ProcessConstruct TempProcess8 = new Constructs.v8.ProcessConstruct();

            // Processes use the automation copy and then add only their CommandLine.
            CopyAutomationConstruct7ToAutomationConstruct8(Process7, TempProcess8);

            TempProcess8.CommandLine = Process7.CommandLine;

            return TempProcess8;
        }

        #endregion Server

        #region Workflow

        /// <summary>
        /// Fills the shared workflow item fields.
        /// </summary>
        public static void CopyWorkflowItem7ToWorkflowItem8(Constructs.v7.WorkFlowItemConstruct WorkflowItem7, Constructs.v8.WorkFlowItemConstruct WorkflowItem8)
        {
            // Shared by the plain item, trigger item, wait and condition converters, so every item
            // kind gets the same base, binding and layout fields.
            CopyObjectConstruct7ToObjectConstruct8(WorkflowItem7, WorkflowItem8);

            // WorkflowID places the item in its workflow; ConstructID and ConstructType name the
            // task, process or other record the item stands for, and AgentID the agent it runs on.
            WorkflowItem8.WorkflowID = WorkflowItem7.WorkflowID;
            WorkflowItem8.ConstructID = WorkflowItem7.ConstructID;
            WorkflowItem8.ConstructType = WorkflowItem7.ConstructType;
            WorkflowItem8.AgentID = WorkflowItem7.AgentID;
            WorkflowItem8.Enabled = WorkflowItem7.Enabled;
            WorkflowItem8.UseLabel = WorkflowItem7.UseLabel;
            WorkflowItem8.Label = WorkflowItem7.Label;
            // Canvas position and size are copied so the workflow diagram keeps its layout.
            WorkflowItem8.X = WorkflowItem7.X;
            WorkflowItem8.Y = WorkflowItem7.Y;
            WorkflowItem8.Width = WorkflowItem7.Width;
            WorkflowItem8.Height = WorkflowItem7.Height;
        }

        public static Constructs.v8.WorkFlowItemConstruct ConvertWorkflowItem7ToWorkflowItem8(Constructs.v7.WorkFlowItemConstruct WorkflowItem7)
        {
            if (WorkflowItem7 == null)
                return null;

            Constructs.v8.WorkFlowItemConstruct TempWorkflowItem8 = new Constructs.v8.WorkFlowItemConstruct();

            // A plain item has no fields beyond the shared ones, so the shared copy is the whole
            // conversion.
            CopyWorkflowItem7ToWorkflowItem8(WorkflowItem7, TempWorkflowItem8);

            return TempWorkflowItem8;
        }

        public static Constructs.v8.WorkFlowTriggerConstruct ConvertWorkflowTrigger7ToWorkflowTrigger8(Constructs.v7.WorkFlowTriggerConstruct WorkflowTrigger7)
        {
            if (WorkflowTrigger7 == null)
                return null;

            Constructs.v8.WorkFlowTriggerConstruct TempWorkflowTrigger8 = new Constructs.v8.WorkFlowTriggerConstruct();

            // A workflow trigger is a workflow item and is handled with the item copy. It is not
            // passed through ConvertTrigger7ToTrigger8, which handles TriggerConstruct records.
            CopyWorkflowItem7ToWorkflowItem8(WorkflowTrigger7, TempWorkflowTrigger8);

            // TriggerType is the only field a trigger item adds to the shared item fields.
            TempWorkflowTrigger8.TriggerType = WorkflowTrigger7.TriggerType;

            return TempWorkflowTrigger8;
        }

        public static Constructs.v8.WorkFlowWaitConstruct ConvertWorkflowWait7ToWorkflowWait8(Constructs.v7.WorkFlowWaitConstruct WorkflowWait7)
        {
            if (WorkflowWait7 == null)
                return null;

            Constructs.v8.WorkFlowWaitConstruct TempWorkflowWait8 = new Constructs.v8.WorkFlowWaitConstruct();

            // A wait item has no fields of its own here, only the shared item fields.
            CopyWorkflowItem7ToWorkflowItem8(WorkflowWait7, TempWorkflowWait8);

            return TempWorkflowWait8;
        }

        public static Constructs.v8.WorkFlowConditionConstruct ConvertWorkflowCondition7ToWorkflowCondition8(Constructs.v7.WorkFlowConditionConstruct WorkflowCondition7)
        {
            if (WorkflowCondition7 == null)
                return null;

            Constructs.v8.WorkFlowConditionConstruct TempWorkflowCondition8 = new Constructs.v8.WorkFlowConditionConstruct();

            CopyWorkflowItem7ToWorkflowItem8(WorkflowCondition7, TempWorkflowCondition8);

            // Expression is copied as text and is not parsed or checked.
            TempWorkflowCondition8.Expression = WorkflowCondition7.Expression;

            return TempWorkflowCondition8;
        }

        public static Constructs.v8.WorkFlowLinkConstruct ConvertWorkflowLink7ToWorkflowLink8(Constructs.v7.WorkFlowLinkConstruct WorkflowLink7)
        {
            if (WorkflowLink7 == null)
                return null;

            Constructs.v8.WorkFlowLinkConstruct TempWorkflowLink8 = new Constructs.v8.WorkFlowLinkConstruct();

            // Links are not workflow items, so they take only the object base fields and then
            // their endpoints.
            CopyObjectConstruct7ToObjectConstruct8(WorkflowLink7, TempWorkflowLink8);

            TempWorkflowLink8.WorkflowID = WorkflowLink7.WorkflowID;
            // SourceID and DestinationID are IDs of triggers or items in the same workflow. They
            // stay valid because those are converted with their IDs kept.
            TempWorkflowLink8.SourceID = WorkflowLink7.SourceID;
            TempWorkflowLink8.DestinationID = WorkflowLink7.DestinationID;
            TempWorkflowLink8.SourcePoint = WorkflowLink7.SourcePoint;
            TempWorkflowLink8.DestinationPoint = WorkflowLink7.DestinationPoint;
            TempWorkflowLink8.LinkType = WorkflowLink7.LinkType;
            TempWorkflowLink8.ResultType = WorkflowLink7.ResultType;
            TempWorkflowLink8.Value = WorkflowLink7.Value;

            return TempWorkflowLink8;
        }

        public static Constructs.v8.VariableConstruct ConvertVariable7ToVariable8(Constructs.v7.VariableConstruct Variable7)
        {
            if (Variable7 == null)
                return null;

            Constructs.v8.VariableConstruct TempVariable8 = new Constructs.v8.VariableConstruct();

            CopyObjectConstruct7ToObjectConstruct8(Variable7, TempVariable8);

            // DataType and VariableType come first, then the values that depend on them.
            TempVariable8.DataType = Variable7.DataType;
            TempVariable8.VariableType = Variable7.VariableType;
            // Both the initial and the current value are copied, so a variable keeps its present
            // value rather than being reset to its initial one.
            TempVariable8.InitalValue = Variable7.InitalValue;
            TempVariable8.CurrentValue = Variable7.CurrentValue;
            TempVariable8.Description = Variable7.Description;
            TempVariable8.Private = Variable7.Private;
            TempVariable8.Parameter = Variable7.Parameter;

            return TempVariable8;
        }

        /// <summary>
        /// Converts one workflow with its triggers, items, links and variables. IDs are kept, so
        /// the links still point at the converted triggers and items.
        /// </summary>
        public static Constructs.v8.WorkFlowConstruct ConvertWorkflow7ToWorkflow8(Constructs.v7.WorkFlowConstruct Workflow7)
        {
            if (Workflow7 == null)
                return null;

            Constructs.v8.WorkFlowConstruct TempWorkflow8 = new Constructs.v8.WorkFlowConstruct();

            // The workflow itself uses the automation copy; its four child lists are filled
            // afterwards from the converters above.
            CopyAutomationConstruct7ToAutomationConstruct8(Workflow7, TempWorkflow8);

            TempWorkflow8.ZoomFactor = Workflow7.ZoomFactor;

            // Each trigger is converted with its own converter; a null entry converts to null and
            // is skipped rather than added.
            foreach (Constructs.v7.WorkFlowTriggerConstruct TempWorkflowTrigger7 in Workflow7.Triggers)
            {
                Constructs.v8.WorkFlowTriggerConstruct TempWorkflowTrigger8 = ConvertWorkflowTrigger7ToWorkflowTrigger8(TempWorkflowTrigger7);

                if (TempWorkflowTrigger8 != null)
                    TempWorkflow8.Triggers.Add(TempWorkflowTrigger8);
            }

            // Items are dispatched on their runtime type, so waits and conditions keep their kind.
            foreach (Constructs.v7.WorkFlowItemConstruct TempWorkflowItem7 in Workflow7.Items)
            {
                Constructs.v8.WorkFlowItemConstruct TempWorkflowItem8 = null;

                // The type tests run in order and the first match wins. A wait goes to the wait
                // converter, a condition gets its Expression, and a trigger item gets its
                // TriggerType. Anything else is copied as a plain item, so a class derived from
                // one of these kinds is converted as the first kind it matches.
                if (TempWorkflowItem7 is Constructs.v7.WorkFlowWaitConstruct)
                    TempWorkflowItem8 = ConvertWorkflowWait7ToWorkflowWait8((Constructs.v7.WorkFlowWaitConstruct)TempWorkflowItem7);
                else if (TempWorkflowItem7 is Constructs.v7.WorkFlowConditionConstruct)
                    TempWorkflowItem8 = ConvertWorkflowCondition7ToWorkflowCondition8((Constructs.v7.WorkFlowConditionConstruct)TempWorkflowItem7);
                else if (TempWorkflowItem7 is Constructs.v7.WorkFlowTriggerConstruct)
                    TempWorkflowItem8 = ConvertWorkflowTrigger7ToWorkflowTrigger8((Constructs.v7.WorkFlowTriggerConstruct)TempWorkflowItem7);
                else
                    TempWorkflowItem8 = ConvertWorkflowItem7ToWorkflowItem8(TempWorkflowItem7);

                // Only null entries in the v7 list give null here, so this check keeps nulls out
                // of the v8 Items list.
                if (TempWorkflowItem8 != null)
                    TempWorkflow8.Items.Add(TempWorkflowItem8);
            }

            // Links are converted after triggers and items, but the order does not affect them,
            // since they refer to endpoints by ID and the IDs are kept.
            foreach (Constructs.v7.WorkFlowLinkConstruct TempWorkflowLink7 in Workflow7.Links)
            {
                Constructs.v8.WorkFlowLinkConstruct TempWorkflowLink8 = ConvertWorkflowLink7ToWorkflowLink8(TempWorkflowLink7);

                if (TempWorkflowLink8 != null)
                    TempWorkflow8.Links.Add(TempWorkflowLink8);
            }

            // Variables follow the same pattern: null entries are skipped and each variable keeps
            // its ID.
            foreach (Constructs.v7.VariableConstruct TempVariable7 in Workflow7.Variables)
            {
                Constructs.v8.VariableConstruct TempVariable8 = ConvertVariable7ToVariable8(TempVariable7);

                if (TempVariable8 != null)
                    TempWorkflow8.Variables.Add(TempVariable8);
            }

            return TempWorkflow8;
        }

        #endregion Workflow

        #region Triggers

        /// <summary>
        /// Converts a trigger: the subtype converter picked by the record's runtime type builds
        /// the v8 trigger, then the fields shared by every trigger are copied onto it.
        /// </summary>
        public static Constructs.v8.TriggerConstruct ConvertTrigger7ToTrigger8(Constructs.v7.TriggerConstruct Trigger7)
        {
            if (Trigger7 == null)
                return null;

            // The subtype tests run in order and the first match wins. A trigger of any other
            // class, including a plain v7 TriggerConstruct, becomes a plain v8 TriggerConstruct,
            // and only the shared fields below are copied onto it.
            Constructs.v8.TriggerConstruct TempTrigger8 = null;

            if (Trigger7 is Constructs.v7.EventLogTriggerConstruct)
                TempTrigger8 = ConvertEventLogTrigger7ToEventLogTrigger8((Constructs.v7.EventLogTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.FileTriggerConstruct)
                TempTrigger8 = ConvertFileTrigger7ToFileTrigger8((Constructs.v7.FileTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.IdleTriggerConstruct)
                TempTrigger8 = ConvertIdleTrigger7ToIdleTrigger8((Constructs.v7.IdleTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.KeyTriggerConstruct)
                TempTrigger8 = ConvertKeyTrigger7ToKeyTrigger8((Constructs.v7.KeyTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.PerformanceTriggerConstruct)
                TempTrigger8 = ConvertPerformanceTrigger7ToPerformanceTrigger8((Constructs.v7.PerformanceTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.ProcessTriggerConstruct)
                TempTrigger8 = ConvertProcessTrigger7ToProcessTrigger8((Constructs.v7.ProcessTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.ScheduleTriggerConstruct)
                TempTrigger8 = ConvertScheduleTrigger7ToScheduleTrigger8((Constructs.v7.ScheduleTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.ServiceTriggerConstruct)
                TempTrigger8 = ConvertServiceTrigger7ToServiceTrigger8((Constructs.v7.ServiceTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.SNMPTriggerConstruct)
                TempTrigger8 = ConvertSNMPTrigger7ToSNMPTrigger8((Constructs.v7.SNMPTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.StartupTriggerConstruct)
                TempTrigger8 = ConvertStartupTrigger7ToStartupTrigger8((Constructs.v7.StartupTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.WindowTriggerConstruct)
                TempTrigger8 = ConvertWindowTrigger7ToWindowTrigger8((Constructs.v7.WindowTriggerConstruct)Trigger7);
            else if (Trigger7 is Constructs.v7.WMITriggerConstruct)
                TempTrigger8 = ConvertWMITrigger7ToWMITrigger8((Constructs.v7.WMITriggerConstruct)Trigger7);
            else
                TempTrigger8 = new Constructs.v8.TriggerConstruct();

            // The shared fields are applied last because the subtype converters only create the
            // object and set its subtype fields. This step then fills the inherited automation and
            // trigger fields on whichever object was built.
            CopyAutomationConstruct7ToAutomationConstruct8(Trigger7, TempTrigger8);

            // AssociatedTaskID is the ID of the task the trigger starts, which stays valid since
            // tasks keep their IDs.
            TempTrigger8.AssociatedTaskID = Trigger7.AssociatedTaskID;
            TempTrigger8.TriggerType = Trigger7.TriggerType;
            TempTrigger8.TriggerAfter = Trigger7.TriggerAfter;
            TempTrigger8.InstanceID = Trigger7.InstanceID;
            TempTrigger8.Wait = Trigger7.Wait;
            TempTrigger8.IgnoreExistingCondition = Trigger7.IgnoreExistingCondition;
            // Timeout and TimeoutUnit are copied as a pair, so the number keeps the unit it was
            // given in.
            TempTrigger8.Timeout = Trigger7.Timeout;
            TempTrigger8.TimeoutUnit = Trigger7.TimeoutUnit;

            return TempTrigger8;
        }

        /// <summary>
        /// The private subtype converters do not check for null. They are only reached from
        /// ConvertTrigger7ToTrigger8 after its null check and a successful type test, so their
        /// argument is never null there.
        /// </summary>
        private static Constructs.v8.EventLogTriggerConstruct ConvertEventLogTrigger7ToEventLogTrigger8(Constructs.v7.EventLogTriggerConstruct EventLogTrigger7)
        {
            Constructs.v8.EventLogTriggerConstruct TempTrigger8 = new Constructs.v8.EventLogTriggerConstruct();

            TempTrigger8.LogType = EventLogTrigger7.LogType;
            TempTrigger8.EventSource = EventLogTrigger7.EventSource;
            TempTrigger8.EventType = EventLogTrigger7.EventType;
            TempTrigger8.EventCategory = EventLogTrigger7.EventCategory;
            TempTrigger8.EventDescription = EventLogTrigger7.EventDescription;

            return TempTrigger8;
        }

        private static Constructs.v8.FileTriggerConstruct ConvertFileTrigger7ToFileTrigger8(Constructs.v7.FileTriggerConstruct FileTrigger7)
        {
            Constructs.v8.FileTriggerConstruct TempTrigger8 = new Constructs.v8.FileTriggerConstruct();

            // Folder, SubFolders and the filters below define what is watched; the File and Folder
            // flags choose which changes fire the trigger.
            TempTrigger8.Folder = FileTrigger7.Folder;
            TempTrigger8.SubFolders = FileTrigger7.SubFolders;
            TempTrigger8.WaitForAccess = FileTrigger7.WaitForAccess;
            TempTrigger8.PollingInterval = FileTrigger7.PollingInterval;
            TempTrigger8.FileAdded = FileTrigger7.FileAdded;
            TempTrigger8.FileRemoved = FileTrigger7.FileRemoved;
            TempTrigger8.FileModified = FileTrigger7.FileModified;
            TempTrigger8.FileCount = FileTrigger7.FileCount;
            TempTrigger8.FileSize = FileTrigger7.FileSize;
            TempTrigger8.FolderSize = FileTrigger7.FolderSize;
            TempTrigger8.Include = FileTrigger7.Include;
            TempTrigger8.Exclude = FileTrigger7.Exclude;
            TempTrigger8.UserMode = FileTrigger7.UserMode;
            TempTrigger8.UserName = FileTrigger7.UserName;
            // The watch account's UserName, Password and Domain are copied in whatever form they
            // have; no decryption or re-encryption happens here.
            TempTrigger8.Password = FileTrigger7.Password;
            TempTrigger8.Domain = FileTrigger7.Domain;

            return TempTrigger8;
        }

        private static Constructs.v8.IdleTriggerConstruct ConvertIdleTrigger7ToIdleTrigger8(Constructs.v7.IdleTriggerConstruct IdleTrigger7)
        {
            Constructs.v8.IdleTriggerConstruct TempTrigger8 = new Constructs.v8.IdleTriggerConstruct();

            // Delay and Measure are copied as a pair, so the idle delay keeps the unit it was
            // given in.
            TempTrigger8.Delay = IdleTrigger7.Delay;
            TempTrigger8.Measure = IdleTrigger7.Measure;

            return TempTrigger8;
        }

        private static Constructs.v8.KeyTriggerConstruct ConvertKeyTrigger7ToKeyTrigger8(Constructs.v7.KeyTriggerConstruct KeyTrigger7)
        {
            Constructs.v8.KeyTriggerConstruct TempTrigger8 = new Constructs.v8.KeyTriggerConstruct();

            // Keys, KeyType and the pass-through and erase options are copied unchanged, as are
            // the Process and Foreground filters.
            TempTrigger8.KeyType = KeyTrigger7.KeyType;
            TempTrigger8.Keys = KeyTrigger7.Keys;
            TempTrigger8.EraseText = KeyTrigger7.EraseText;
            TempTrigger8.PassThrough = KeyTrigger7.PassThrough;
            TempTrigger8.Process = KeyTrigger7.Process;
            TempTrigger8.Foreground = KeyTrigger7.Foreground;

            return TempTrigger8;
        }

        private static Constructs.v8.PerformanceTriggerConstruct ConvertPerformanceTrigger7ToPerformanceTrigger8(Constructs.v7.PerformanceTriggerConstruct PerformanceTrigger7)
        {
            Constructs.v8.PerformanceTriggerConstruct TempTrigger8 = new Constructs.v8.PerformanceTriggerConstruct();

            // The performance counter is identified by category, counter, instance and machine;
            // the comparison and time window follow.
            TempTrigger8.CategoryName = PerformanceTrigger7.CategoryName;
            TempTrigger8.CounterName = PerformanceTrigger7.CounterName;
            TempTrigger8.InstanceName = PerformanceTrigger7.InstanceName;
            TempTrigger8.MachineName = PerformanceTrigger7.MachineName;
            TempTrigger8.Operator = PerformanceTrigger7.Operator;
            TempTrigger8.Amount = PerformanceTrigger7.Amount;
            TempTrigger8.TimePeriod = PerformanceTrigger7.TimePeriod;
            TempTrigger8.TimePeriodUnit = PerformanceTrigger7.TimePeriodUnit;
            TempTrigger8.AnyProcessInApplication = PerformanceTrigger7.AnyProcessInApplication;
            TempTrigger8.AnyThreadInProcess = PerformanceTrigger7.AnyThreadInProcess;
            TempTrigger8.AnyThreadInstanceInApplication = PerformanceTrigger7.AnyThreadInstanceInApplication;
            // TimePeriodString is copied alongside TimePeriod and TimePeriodUnit and is not
            // rebuilt from them.
            TempTrigger8.TimePeriodString = PerformanceTrigger7.TimePeriodString;

            return TempTrigger8;
        }

        private static Constructs.v8.ProcessTriggerConstruct ConvertProcessTrigger7ToProcessTrigger8(Constructs.v7.ProcessTriggerConstruct ProcessTrigger7)
        {
            Constructs.v8.ProcessTriggerConstruct TempTrigger8 = new Constructs.v8.ProcessTriggerConstruct();

            // Action, ProcessName, Exclude, TriggerOnce and Started are copied as values; no
            // checking is done on the process name.
            TempTrigger8.Action = ProcessTrigger7.Action;
            TempTrigger8.ProcessName = ProcessTrigger7.ProcessName;
            TempTrigger8.Exclude = ProcessTrigger7.Exclude;
            TempTrigger8.TriggerOnce = ProcessTrigger7.TriggerOnce;
            TempTrigger8.Started = ProcessTrigger7.Started;

            return TempTrigger8;
        }

        /// <summary>
        /// Converts a schedule trigger's timing fields and its exclusion list entry by entry.
        /// </summary>
        private static Constructs.v8.ScheduleTriggerConstruct ConvertScheduleTrigger7ToScheduleTrigger8(Constructs.v7.ScheduleTriggerConstruct ScheduleTrigger7)
        {
            Constructs.v8.ScheduleTriggerConstruct TempTrigger8 = new Constructs.v8.ScheduleTriggerConstruct();

            TempTrigger8.ScheduleType = ScheduleTrigger7.ScheduleType;
            TempTrigger8.Possible = ScheduleTrigger7.Possible;
            // NextLaunchDate and LastLaunchDate are carried over rather than recomputed, so the
            // converted schedule continues from the dates the v7 record held.
            TempTrigger8.NextLaunchDate = ScheduleTrigger7.NextLaunchDate;
            TempTrigger8.Frequency = ScheduleTrigger7.Frequency;
            TempTrigger8.MonthInterval = ScheduleTrigger7.MonthInterval;
            TempTrigger8.Measure = ScheduleTrigger7.Measure;
            TempTrigger8.StartTime = ScheduleTrigger7.StartTime;
            TempTrigger8.OnTaskLate = ScheduleTrigger7.OnTaskLate;
            TempTrigger8.Reschedule = ScheduleTrigger7.Reschedule;
            TempTrigger8.End = ScheduleTrigger7.End;
            TempTrigger8.LastLaunchDate = ScheduleTrigger7.LastLaunchDate;
            TempTrigger8.Day = ScheduleTrigger7.Day;
            TempTrigger8.Month = ScheduleTrigger7.Month;
            // HolidayList is assigned directly, while Exclude below is rebuilt entry by entry with
            // the schedule converter.
            TempTrigger8.HolidayList = ScheduleTrigger7.HolidayList;

            // The v7 Exclude list is enumerated without a null check, so it must exist; a null
            // entry is added as null.
            foreach (Constructs.v7.ExcludeSchedule TempSchedule7 in ScheduleTrigger7.Exclude)
            {
                TempTrigger8.Exclude.Add(ConvertExcludeSchedule7ToExcludeSchedule8(TempSchedule7));
            }

            return TempTrigger8;
        }

        private static Constructs.v8.ServiceTriggerConstruct ConvertServiceTrigger7ToServiceTrigger8(Constructs.v7.ServiceTriggerConstruct ServiceTrigger7)
        {
            Constructs.v8.ServiceTriggerConstruct TempTrigger8 = new Constructs.v8.ServiceTriggerConstruct();

            // Action, ServiceName, Exclude and Started are copied as values, just as for process
            // triggers.
            TempTrigger8.Action = ServiceTrigger7.Action;
            TempTrigger8.ServiceName = ServiceTrigger7.ServiceName;
            TempTrigger8.Exclude = ServiceTrigger7.Exclude;
            TempTrigger8.Started = ServiceTrigger7.Started;

            return TempTrigger8;
        }

        private static Constructs.v8.SNMPTriggerConstruct ConvertSNMPTrigger7ToSNMPTrigger8(Constructs.v7.SNMPTriggerConstruct SNMPTrigger7)
        {
            Constructs.v8.SNMPTriggerConstruct TempTrigger8 = new Constructs.v8.SNMPTriggerConstruct();

            // The trap filter, that is the address range, community, enterprise and trap types, is
            // copied field for field.
            TempTrigger8.IPStart = SNMPTrigger7.IPStart;
            TempTrigger8.IPEnd = SNMPTrigger7.IPEnd;
            TempTrigger8.Community = SNMPTrigger7.Community;
            TempTrigger8.Enterprise = SNMPTrigger7.Enterprise;
            TempTrigger8.GenericType = SNMPTrigger7.GenericType;
            TempTrigger8.SpecificType = SNMPTrigger7.SpecificType;
            TempTrigger8.OIDStringNotation = SNMPTrigger7.OIDStringNotation;
            TempTrigger8.TimetickStringNotation = SNMPTrigger7.TimetickStringNotation;

            return TempTrigger8;
        }

        private static Constructs.v8.StartupTriggerConstruct ConvertStartupTrigger7ToStartupTrigger8(Constructs.v7.StartupTriggerConstruct StartupTrigger7)
        {
            Constructs.v8.StartupTriggerConstruct TempTrigger8 = new Constructs.v8.StartupTriggerConstruct();

            // ServiceStarts and User are the only startup trigger fields; both are copied as
            // values.
            TempTrigger8.ServiceStarts = StartupTrigger7.ServiceStarts;
            TempTrigger8.User = StartupTrigger7.User;

            return TempTrigger8;
        }

        private static Constructs.v8.WindowTriggerConstruct ConvertWindowTrigger7ToWindowTrigger8(Constructs.v7.WindowTriggerConstruct WindowTrigger7)
        {
            Constructs.v8.WindowTriggerConstruct TempTrigger8 = new Constructs.v8.WindowTriggerConstruct();

            TempTrigger8.Action = WindowTrigger7.Action;
            TempTrigger8.Delay = WindowTrigger7.Delay;
            TempTrigger8.Title = WindowTrigger7.Title;
            TempTrigger8.Class = WindowTrigger7.Class;
            TempTrigger8.Handle = WindowTrigger7.Handle;
            TempTrigger8.HoldFocus = WindowTrigger7.HoldFocus;
            TempTrigger8.TriggerOnce = WindowTrigger7.TriggerOnce;
            TempTrigger8.ChildWindow = WindowTrigger7.ChildWindow;
            TempTrigger8.ContainsControls = WindowTrigger7.ContainsControls;
            // The Check flags are copied along with the Title, Class and Handle values they go
            // with, so the same window properties are compared after conversion.
            TempTrigger8.CheckTitle = WindowTrigger7.CheckTitle;
            TempTrigger8.CheckClass = WindowTrigger7.CheckClass;
            TempTrigger8.CheckHandle = WindowTrigger7.CheckHandle;
            TempTrigger8.WindowParams = WindowTrigger7.WindowParams;

            // Each control on the window is converted through the private control converter and
            // added to the list the v8 constructor created.
            foreach (Constructs.v7.WindowControl TempControl7 in WindowTrigger7.WindowControl)
            {
                TempTrigger8.WindowControl.Add(ConvertWindowControl7ToWindowControl8(TempControl7));
            }

            return TempTrigger8;
        }

        /// <summary>
        /// A window control is not a construct, so there are no base fields to copy. Each control
        /// value is copied along with its Check flag.
        /// </summary>
        private static Constructs.v8.WindowControl ConvertWindowControl7ToWindowControl8(Constructs.v7.WindowControl WindowControl7)
        {
            Constructs.v8.WindowControl TempControl8 = new Constructs.v8.WindowControl();

            TempControl8.Name = WindowControl7.Name;
            TempControl8.Class = WindowControl7.Class;
            TempControl8.Value = WindowControl7.Value;
            TempControl8.Type = WindowControl7.Type;
            TempControl8.Xpos = WindowControl7.Xpos;
            TempControl8.Ypos = WindowControl7.Ypos;
            TempControl8.CheckName = WindowControl7.CheckName;
            TempControl8.CheckClass = WindowControl7.CheckClass;
            TempControl8.CheckValue = WindowControl7.CheckValue;
            TempControl8.CheckType = WindowControl7.CheckType;
            TempControl8.CheckPosition = WindowControl7.CheckPosition;

            return TempControl8;
        }

        private static Constructs.v8.WMITriggerConstruct ConvertWMITrigger7ToWMITrigger8(Constructs.v7.WMITriggerConstruct WMITrigger7)
        {
            Constructs.v8.WMITriggerConstruct TempTrigger8 = new Constructs.v8.WMITriggerConstruct();

            // The WMI connection (machine, namespace and account) and the WQL query are copied
            // unchanged, including Password in whatever form it has.
            TempTrigger8.MachineName = WMITrigger7.MachineName;
            TempTrigger8.Namespace = WMITrigger7.Namespace;
            TempTrigger8.WQLQuery = WMITrigger7.WQLQuery;
            TempTrigger8.Username = WMITrigger7.Username;
            TempTrigger8.Password = WMITrigger7.Password;
            // IntervalInSeconds is copied as a plain number in seconds; no unit conversion is
            // needed.
            TempTrigger8.IntervalInSeconds = WMITrigger7.IntervalInSeconds;

            return TempTrigger8;
        }

        #endregion Triggers
    }
}
