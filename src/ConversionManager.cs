/*
 * Converts version 9 construct objects into new version 10 construct objects during a data
 * migration, with one static method per construct type. Each public Convert method returns null
 * for null input, creates a new v10 object, and fills the shared base fields through
 * CopyObjectConstruct900ToObjectConstruct1000 or, for automation types, through
 * CopyAutomationConstruct900ToAutomationConstruct1000. It then copies the fields that belong to
 * that type. Nested data is handed to smaller converters: constants, exclusion schedules, workflow
 * parts, trigger subtypes and window controls. Several steps also write into the v9 input, such as
 * decrypted constant values and the fresh IDs given to workflow triggers, items and links, so
 * conversion changes the source objects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using AutoMate.Utilities.Database;
using AutoMate.Utilities;
using System.IO.Compression;
using System.IO;

namespace AutoMate.BPAServer.Migration.v10
{
    /// <summary>
    /// Holds no state and every member is static. Calls can come in any order, except where one
    /// converter depends on a value another has already set; each such case is noted where it
    /// occurs.
    /// </summary>
    public class ConversionManager
    {
        #region Shared

        /// <summary>
        /// Copies the four base fields that every construct shares onto a target that already
        /// exists. It creates nothing and has no null check, so both arguments must be non-null.
        /// Most converters call it first, and later steps read back the ID it copies, for example
        /// to set which construct an exclusion schedule belongs to.
        /// </summary>
        public static void CopyObjectConstruct900ToObjectConstruct1000(Constructs.v9.ObjectConstruct Object900, Constructs.v10.ObjectConstruct Object1000)
        {
            // The ID is copied, not regenerated, so other records that hold this ID still match
            // after conversion. Only the workflow converter assigns new IDs, and only to the parts
            // of a workflow.
            Object1000.ID = Object900.ID;
            Object1000.ParentID = Object900.ParentID;
            Object1000.Name = Object900.Name;
            Object1000.ConstructAction = Object900.ConstructAction;
        }

        /// <summary>
        /// Fills an existing v10 automation construct from its v9 counterpart in three steps: base
        /// fields, then automation fields, then exclusion schedules. Both arguments must be
        /// non-null. The v9 ExclusionSchedules list can hold two record shapes, ExcludeSchedule and
        /// ExclusionPeriod, and both come out as v10 ExclusionPeriod objects.
        /// </summary>
        public static void CopyAutomationConstruct900ToAutomationConstruct1000(Constructs.v9.AutomationConstruct AutomationConstruct900, Constructs.v10.AutomationConstruct AutomationConstruct1000)
        {
            // Must run before the schedule loop, because ExcludeSchedule entries take their
            // ConstructID from AutomationConstruct1000.ID, and that ID is only set here.
            CopyObjectConstruct900ToObjectConstruct1000(AutomationConstruct900, AutomationConstruct1000);

            AutomationConstruct1000.CompletionState = AutomationConstruct900.CompletionState;
            AutomationConstruct1000.CreatedBy = AutomationConstruct900.CreatedBy;
            AutomationConstruct1000.CreatedOn = AutomationConstruct900.CreatedOn;
            AutomationConstruct1000.Empty = AutomationConstruct900.Empty;
            AutomationConstruct1000.Enabled = AutomationConstruct900.Enabled;
            AutomationConstruct1000.EndedOn = AutomationConstruct900.EndedOn;
            AutomationConstruct1000.ModifiedOn = AutomationConstruct900.ModifiedOn;
            AutomationConstruct1000.Notes = AutomationConstruct900.Notes;
            AutomationConstruct1000.Removed = AutomationConstruct900.Removed;
            AutomationConstruct1000.ResultCode = AutomationConstruct900.ResultCode;
            AutomationConstruct1000.ResultText = AutomationConstruct900.ResultText;
            AutomationConstruct1000.StartedOn = AutomationConstruct900.StartedOn;
            AutomationConstruct1000.Version = AutomationConstruct900.Version;
            AutomationConstruct1000.VersionDate = AutomationConstruct900.VersionDate;

            // A null or empty source list leaves the target's list untouched, whether it is null
            // or not.
            if (AutomationConstruct900.ExclusionSchedules != null && AutomationConstruct900.ExclusionSchedules.Count > 0)
            {
                // An existing target list is kept and appended to, so any entries already on it
                // stay ahead of the converted ones.
                if (AutomationConstruct1000.ExclusionSchedules == null)
                    AutomationConstruct1000.ExclusionSchedules = new ArrayList();

                for (int i = 0; i < AutomationConstruct900.ExclusionSchedules.Count; i++)
                {
                    // Elements are read as object and sorted by their exact runtime type in the
                    // tests below.
                    object schedule = AutomationConstruct900.ExclusionSchedules[i];
                    Constructs.v10.ExclusionPeriod newSchedule = null;

                    // GetType equality matches only the exact class, so an object of a derived
                    // class matches neither branch. Such an entry, like one of any other type,
                    // leaves newSchedule null, and that null is still added. The target therefore
                    // keeps one entry per source entry, in the same order.
                    if (schedule.GetType() == typeof(Constructs.v9.ExcludeSchedule))
                    {
                        newSchedule = ConvertExcludeSchedule900ToExclusionPeriod1000((Constructs.v9.ExcludeSchedule)schedule);

                        //ExcludeSchedules never had a property that to which construct they belong, this gets around that limitation
                        newSchedule.ConstructID = AutomationConstruct1000.ID;
                    }
                    else if (schedule.GetType() == typeof(Constructs.v9.ExclusionPeriod))
                    {
                        // An ExclusionPeriod already carries its own ConstructID, which the
                        // converter copies, so no owner is patched in here.
                        newSchedule = ConvertExclusionPeriod900ToExclusionPeriod1000((Constructs.v9.ExclusionPeriod)schedule);
                    }

                    AutomationConstruct1000.ExclusionSchedules.Add(newSchedule);
                }
            }
        }

        /// <summary>
        /// Converts a constant and turns a value marked with the "!ENCRYPTED!" prefix into plain
        /// text. The decrypted text is written back into Constant900.Value before it is copied, so
        /// the v9 input changes too. A second conversion of the same object then sees plain text
        /// and skips decryption. Value must be non-null, because StartsWith is called on it.
        /// </summary>
        public static Constructs.v10.ConstantConstruct ConvertConstant900ToConstant1000(Constructs.v9.ConstantConstruct Constant900)
        {
            if (Constant900 == null)
                return null;

            Constructs.v10.ConstantConstruct TempConstant1000 = new Constructs.v10.ConstantConstruct();

            CopyObjectConstruct900ToObjectConstruct1000(Constant900, TempConstant1000);

            TempConstant1000.Comment = Constant900.Comment;
            TempConstant1000.ConstantUsage = Constant900.ConstantUsage;
            TempConstant1000.Enabled = Constant900.Enabled;
            // Encrypted is copied as it stands; the decryption step below does not change it.
            TempConstant1000.Encrypted = Constant900.Encrypted;
            // Replace removes every occurrence of the marker, not only the leading one, and the v9
            // TripleDES routine then decodes the rest. Example: "!ENCRYPTED!abc" reaches the
            // decryptor as "abc".
            if (Constant900.Value.StartsWith("!ENCRYPTED!"))
                Constant900.Value = Utilities.v9.StringManager.DecryptTripleDES(Constant900.Value.Replace("!ENCRYPTED!", ""));
            TempConstant1000.Value = Constant900.Value;

            return TempConstant1000;
        }

        /// <summary>
        /// Converts workflow-level properties in order: automation base fields, default agent
        /// settings, error notification settings, and then each constant through
        /// ConvertConstant900ToConstant1000.
        /// </summary>
        public static Constructs.v10.WorkflowPropertiesConstruct ConvertWorkflowProperties900ToWorkflowProperties1000(Constructs.v9.WorkflowPropertiesConstruct WorkflowProperties900)
        {
            if (WorkflowProperties900 == null)
                return null;

            Constructs.v10.WorkflowPropertiesConstruct TempWorkflowProperties1000 = new Constructs.v10.WorkflowPropertiesConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(WorkflowProperties900, TempWorkflowProperties1000);

            TempWorkflowProperties1000.DefaultAgentID = WorkflowProperties900.DefaultAgentID;
            TempWorkflowProperties1000.DefaultAgentPropertiesSpecified = WorkflowProperties900.DefaultAgentPropertiesSpecified;
            TempWorkflowProperties1000.DefaultAgentPropertiesInheritancePath = WorkflowProperties900.DefaultAgentPropertiesInheritancePath;
            TempWorkflowProperties1000.ErrorNotifyEmailToAddress = WorkflowProperties900.ErrorNotifyEmailToAddress;
            TempWorkflowProperties1000.ErrorNotifyEmailFromAddress = WorkflowProperties900.ErrorNotifyEmailFromAddress;
            TempWorkflowProperties1000.ErrorRunTaskName = WorkflowProperties900.ErrorRunTaskName;
            TempWorkflowProperties1000.ErrorNotificationPropertiesSpecified = WorkflowProperties900.ErrorNotificationPropertiesSpecified;
            TempWorkflowProperties1000.ErrorNotificationPropertiesInheritancePath = WorkflowProperties900.ErrorNotificationPropertiesInheritancePath;

            // The foreach casts each element to the v9 constant type, so Constants must be
            // non-null and hold only that type. A null element becomes a null entry in the v10
            // list. The target list is not created here, so it must come from the new v10 object
            // itself.
            foreach (Constructs.v9.ConstantConstruct TempObj in WorkflowProperties900.Constants)
            {
                Constructs.v10.ConstantConstruct TempConstruct = ConvertConstant900ToConstant1000(TempObj);
                TempWorkflowProperties1000.Constants.Add(TempConstruct);
            }

            return TempWorkflowProperties1000;
        }

        /// <summary>
        /// Copies per-item workflow settings after the automation base fields: agent and subset
        /// failure flags, task and trigger failure flags, distribution, error thresholds and the
        /// last round-robin agent. There are no nested objects; every field is assigned directly.
        /// </summary>
        public static Constructs.v10.WorkflowItemPropertiesConstruct ConvertWorkflowItemProperties900ToWorkflowItemProperties1000(Constructs.v9.WorkflowItemPropertiesConstruct WorkflowItemProperties900)
        {
            if (WorkflowItemProperties900 == null)
                return null;

            Constructs.v10.WorkflowItemPropertiesConstruct TempWorkflowItemProperties1000 = new Constructs.v10.WorkflowItemPropertiesConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(WorkflowItemProperties900, TempWorkflowItemProperties1000);

            TempWorkflowItemProperties1000.AgentDisabled = WorkflowItemProperties900.AgentDisabled;
            TempWorkflowItemProperties1000.AgentGroupDisabled = WorkflowItemProperties900.AgentGroupDisabled;
            TempWorkflowItemProperties1000.AgentGroupEmpty = WorkflowItemProperties900.AgentGroupEmpty;
            TempWorkflowItemProperties1000.AgentGroupSubsetErrors = WorkflowItemProperties900.AgentGroupSubsetErrors;
            TempWorkflowItemProperties1000.AgentIncompatible = WorkflowItemProperties900.AgentIncompatible;
            TempWorkflowItemProperties1000.AgentStaging = WorkflowItemProperties900.AgentStaging;
            TempWorkflowItemProperties1000.AgentUnavailable = WorkflowItemProperties900.AgentUnavailable;
            TempWorkflowItemProperties1000.ConditionID = WorkflowItemProperties900.ConditionID;
            TempWorkflowItemProperties1000.DistributionPropertiesSpecified = WorkflowItemProperties900.DistributionPropertiesSpecified;
            TempWorkflowItemProperties1000.DistributionType = WorkflowItemProperties900.DistributionType;
            TempWorkflowItemProperties1000.ErrorCausesPropertiesSpecified = WorkflowItemProperties900.ErrorCausesPropertiesSpecified;
            TempWorkflowItemProperties1000.ErrorsCount = WorkflowItemProperties900.ErrorsCount;
            TempWorkflowItemProperties1000.ErrorsPercentage = WorkflowItemProperties900.ErrorsPercentage;
            TempWorkflowItemProperties1000.FailWorkflow = WorkflowItemProperties900.FailWorkflow;
            TempWorkflowItemProperties1000.LastRoundRobinAgentID = WorkflowItemProperties900.LastRoundRobinAgentID;
            TempWorkflowItemProperties1000.OnErrorAction = WorkflowItemProperties900.OnErrorAction;
            TempWorkflowItemProperties1000.OnErrorPropertiesSpecified = WorkflowItemProperties900.OnErrorPropertiesSpecified;
            TempWorkflowItemProperties1000.SubsetAgentDisabled = WorkflowItemProperties900.SubsetAgentDisabled;
            TempWorkflowItemProperties1000.SubsetAgentIncompatible = WorkflowItemProperties900.SubsetAgentIncompatible;
            TempWorkflowItemProperties1000.SubsetAgentStaging = WorkflowItemProperties900.SubsetAgentStaging;
            TempWorkflowItemProperties1000.SubsetAgentUnavailable = WorkflowItemProperties900.SubsetAgentUnavailable;
            TempWorkflowItemProperties1000.TaskAborted = WorkflowItemProperties900.TaskAborted;
            TempWorkflowItemProperties1000.TaskDisabled = WorkflowItemProperties900.TaskDisabled;
            TempWorkflowItemProperties1000.TaskRuntimeFailure = WorkflowItemProperties900.TaskRuntimeFailure;
            TempWorkflowItemProperties1000.TaskStopped = WorkflowItemProperties900.TaskStopped;
            TempWorkflowItemProperties1000.TaskTimedOut = WorkflowItemProperties900.TaskTimedOut;
            TempWorkflowItemProperties1000.TaskUnbuilt = WorkflowItemProperties900.TaskUnbuilt;
            TempWorkflowItemProperties1000.TriggerDisabled = WorkflowItemProperties900.TriggerDisabled;
            TempWorkflowItemProperties1000.TriggerEvaluationFailure = WorkflowItemProperties900.TriggerEvaluationFailure;
            TempWorkflowItemProperties1000.TriggerStopped = WorkflowItemProperties900.TriggerStopped;
            TempWorkflowItemProperties1000.TriggerTimedOut = WorkflowItemProperties900.TriggerTimedOut;
            TempWorkflowItemProperties1000.TriggerUnbuilt = WorkflowItemProperties900.TriggerUnbuilt;

            return TempWorkflowItemProperties1000;
        }

        /// <summary>
        /// Copies one group's permissions on one construct: the construct and group IDs plus eleven
        /// permission flags, after the base fields.
        /// </summary>
        public static Constructs.v10.ItemPermissionsConstruct ConvertItemPermissions900ToItemPermissions1000(Constructs.v9.ItemPermissionsConstruct ItemPermissions900)
        {
            if (ItemPermissions900 == null)
                return null;

            Constructs.v10.ItemPermissionsConstruct TempItemPermissions1000 = new Constructs.v10.ItemPermissionsConstruct();
            CopyObjectConstruct900ToObjectConstruct1000(ItemPermissions900, TempItemPermissions1000);

            TempItemPermissions1000.ConstructID = ItemPermissions900.ConstructID;
            TempItemPermissions1000.GroupID = ItemPermissions900.GroupID;
            TempItemPermissions1000.CreatePermission = ItemPermissions900.CreatePermission;
            TempItemPermissions1000.ReadPermission = ItemPermissions900.ReadPermission;
            TempItemPermissions1000.EditPermission = ItemPermissions900.EditPermission;
            TempItemPermissions1000.DeletePermission = ItemPermissions900.DeletePermission;
            TempItemPermissions1000.MovePermission = ItemPermissions900.MovePermission;
            TempItemPermissions1000.EnablePermission = ItemPermissions900.EnablePermission;
            TempItemPermissions1000.RunPermission = ItemPermissions900.RunPermission;
            TempItemPermissions1000.StopPermission = ItemPermissions900.StopPermission;
            TempItemPermissions1000.ImportPermission = ItemPermissions900.ImportPermission;
            TempItemPermissions1000.ExportPermission = ItemPermissions900.ExportPermission;
            TempItemPermissions1000.StagingPermission = ItemPermissions900.StagingPermission;

            return TempItemPermissions1000;
        }

        /// <summary>
        /// Copies a v9 ExclusionPeriod into a new v10 one, field by field. It does not go through
        /// CopyObjectConstruct900ToObjectConstruct1000. Instead ID, ConstructID and RemoveID are
        /// copied directly, so the period keeps its stored owner.
        /// </summary>
        public static Constructs.v10.ExclusionPeriod ConvertExclusionPeriod900ToExclusionPeriod1000(Constructs.v9.ExclusionPeriod ExclusionPeriod900)
        {
            if (ExclusionPeriod900 == null)
                return null;

            Constructs.v10.ExclusionPeriod TempExclusionPeriod1000 = new Constructs.v10.ExclusionPeriod();

            TempExclusionPeriod1000.ID = ExclusionPeriod900.ID;
            TempExclusionPeriod1000.ConstructID = ExclusionPeriod900.ConstructID;
            TempExclusionPeriod1000.Day = ExclusionPeriod900.Day;
            TempExclusionPeriod1000.EndTime = ExclusionPeriod900.EndTime;
            TempExclusionPeriod1000.Frequency = ExclusionPeriod900.Frequency;
            TempExclusionPeriod1000.HolidayCountry = ExclusionPeriod900.HolidayCountry;
            TempExclusionPeriod1000.Months = ExclusionPeriod900.Months;
            TempExclusionPeriod1000.Scalar = ExclusionPeriod900.Scalar;
            TempExclusionPeriod1000.ScheduleType = ExclusionPeriod900.ScheduleType;
            TempExclusionPeriod1000.SourceType = ExclusionPeriod900.SourceType;
            TempExclusionPeriod1000.StartTime = ExclusionPeriod900.StartTime;
            TempExclusionPeriod1000.Weeks = ExclusionPeriod900.Weeks;
            TempExclusionPeriod1000.RemoveID = ExclusionPeriod900.RemoveID;

            return TempExclusionPeriod1000;
        }

        /// <summary>
        /// Builds a v10 ExclusionPeriod from the older ExcludeSchedule shape. The v9 Type becomes
        /// ScheduleType, and SourceType is fixed to Exclusion. ID, ConstructID and RemoveID are not
        /// assigned, so callers must set ConstructID themselves; both call sites in this class use
        /// the owning construct's ID.
        /// </summary>
        public static Constructs.v10.ExclusionPeriod ConvertExcludeSchedule900ToExclusionPeriod1000(Constructs.v9.ExcludeSchedule ExcludeSchedule900)
        {
            if (ExcludeSchedule900 == null)
                return null;

            Constructs.v10.ExclusionPeriod TempExclusionPeriod1000 = new Constructs.v10.ExclusionPeriod();

            TempExclusionPeriod1000.ScheduleType = ExcludeSchedule900.Type;

            TempExclusionPeriod1000.Day = ExcludeSchedule900.Day;
            TempExclusionPeriod1000.StartTime = ExcludeSchedule900.StartTime;
            TempExclusionPeriod1000.EndTime = ExcludeSchedule900.EndTime;
            TempExclusionPeriod1000.HolidayCountry = ExcludeSchedule900.HolidayCountry;
            TempExclusionPeriod1000.Frequency = ExcludeSchedule900.Frequency;
            TempExclusionPeriod1000.Scalar = ExcludeSchedule900.Scalar;
            TempExclusionPeriod1000.Weeks = ExcludeSchedule900.Weeks;
            TempExclusionPeriod1000.Months = ExcludeSchedule900.Months;

            TempExclusionPeriod1000.SourceType = Constructs.v10.ConstructType.Exclusion;

            return TempExclusionPeriod1000;
        }

        #endregion Shared

        #region Item

        /// <summary>
        /// Converts task properties. The base fields are always copied, but every other field only
        /// when the runtime type is exactly the v9 TaskPropertiesConstruct. An instance of a
        /// derived class comes back with only ID, ParentID, Name and ConstructAction set. Unlike
        /// most converters here, this one does not copy the automation base fields.
        /// </summary>
        public static Constructs.v10.TaskPropertiesConstruct ConvertTaskProperties900ToTaskProperties1000(Constructs.v9.TaskPropertiesConstruct TaskProperties900)
        {
            if (TaskProperties900 == null)
                return null;

            Constructs.v10.TaskPropertiesConstruct TempTaskProperties1000 = new Constructs.v10.TaskPropertiesConstruct();

            CopyObjectConstruct900ToObjectConstruct1000(TaskProperties900, TempTaskProperties1000);

            if (TaskProperties900.GetType() == typeof(Constructs.v9.TaskPropertiesConstruct))
            {
                TempTaskProperties1000.OnLogged = TaskProperties900.OnLogged;
                TempTaskProperties1000.OnLogoff = TaskProperties900.OnLogoff;
                TempTaskProperties1000.OnLocked = TaskProperties900.OnLocked;
                TempTaskProperties1000.UseLogonDefault = TaskProperties900.UseLogonDefault;
                TempTaskProperties1000.LogonUsername = TaskProperties900.LogonUsername;
                // LogonPassword is copied unchanged; no decryption is applied to it here.
                TempTaskProperties1000.LogonPassword = TaskProperties900.LogonPassword;
                TempTaskProperties1000.LogonDomain = TaskProperties900.LogonDomain;
                TempTaskProperties1000.LogonPropertiesSpecified = TaskProperties900.LogonPropertiesSpecified;
                TempTaskProperties1000.LogonPropertiesInheritancePath = TaskProperties900.LogonPropertiesInheritancePath;

                TempTaskProperties1000.ConcurrencyType = TaskProperties900.ConcurrencyType;
                TempTaskProperties1000.PriorityAction = TaskProperties900.PriorityAction;
                TempTaskProperties1000.PriorityWaitTimeOut = TaskProperties900.PriorityWaitTimeOut;
                TempTaskProperties1000.TaskFailureAction = TaskProperties900.TaskFailureAction;
                TempTaskProperties1000.TaskExecutionSpeed = TaskProperties900.TaskExecutionSpeed;
                TempTaskProperties1000.CanStopTask = TaskProperties900.CanStopTask;
                TempTaskProperties1000.PriorityPropertiesSpecified = TaskProperties900.PriorityPropertiesSpecified;
                TempTaskProperties1000.PriorityPropertiesInheritancePath = TaskProperties900.PriorityPropertiesInheritancePath;

                TempTaskProperties1000.ErrorNotifyEmailToAddress = TaskProperties900.ErrorNotifyEmailToAddress;
                TempTaskProperties1000.ErrorNotifyEmailFromAddress = TaskProperties900.ErrorNotifyEmailFromAddress;
                TempTaskProperties1000.ErrorRunTaskName = TaskProperties900.ErrorRunTaskName;
                TempTaskProperties1000.ErrorNotificationPropertiesSpecified = TaskProperties900.ErrorNotificationPropertiesSpecified;
                TempTaskProperties1000.ErrorNotificationPropertiesInheritancePath = TaskProperties900.ErrorNotificationPropertiesInheritancePath;

                // Each constant goes through ConvertConstant900ToConstant1000, which also decrypts
                // marked values inside the v9 source objects.
                foreach (Constructs.v9.ConstantConstruct TempObj in TaskProperties900.Constants)
                {
                    Constructs.v10.ConstantConstruct TempConstruct = ConvertConstant900ToConstant1000(TempObj);
                    TempTaskProperties1000.Constants.Add(TempConstruct);
                }

                TempTaskProperties1000.ExecutionPropertiesSpecified = TaskProperties900.ExecutionPropertiesSpecified;
                TempTaskProperties1000.ExecutionPropertiesInheritancePath = TaskProperties900.ExecutionPropertiesInheritancePath;
                TempTaskProperties1000.RunAsElevated = TaskProperties900.RunAsElevated;
                TempTaskProperties1000.IsolationOverride = TaskProperties900.IsolationOverride;
                TempTaskProperties1000.IsolationPropertiesSpecified = TaskProperties900.IsolationPropertiesSpecified;
                TempTaskProperties1000.IsolationPropertiesInheritancePath = TaskProperties900.IsolationPropertiesInheritancePath;
                TempTaskProperties1000.MaxTaskInstances = TaskProperties900.MaxTaskInstances;
            }

            return TempTaskProperties1000;
        }

        /// <summary>
        /// Converts a task: automation base fields, the AML text, and the task properties through
        /// ConvertTaskProperties900ToTaskProperties1000. A null TaskProperties stays null.
        /// </summary>
        public static Constructs.v10.TaskConstruct ConvertTask900ToTask1000(Constructs.v9.TaskConstruct Task900)
        {
            if (Task900 == null)
                return null;

            Constructs.v10.TaskConstruct TempTask1000 = new Constructs.v10.TaskConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(Task900, TempTask1000);

            TempTask1000.AML = Task900.AML;
            TempTask1000.TaskProperties = ConvertTaskProperties900ToTaskProperties1000(Task900.TaskProperties);

            return TempTask1000;
        }

        /// <summary>
        /// Converts a user and recovers the readable password from its legacy cipher form. When
        /// the machine's FIPS policy stops the decryption, the error is logged and rethrown, so
        /// the conversion does not go on without the password.
        /// </summary>
        public static Constructs.v10.UserConstruct ConvertUser900ToUser1000(Constructs.v9.UserConstruct User900)
        {
            if (User900 == null)
                return null;

            Constructs.v10.UserConstruct TempUser1000 = new Constructs.v10.UserConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(User900, TempUser1000);

            TempUser1000.CipherPassword = User900.CipherPassword;
            TempUser1000.Role = User900.Role;
            TempUser1000.Username = User900.Username;
            // Decryption runs only when the cipher text lacks the "#!ENCRYPTED!#" prefix. A
            // prefixed value is carried over in CipherPassword alone, and Password is left unset.
            // CipherPassword must be non-null, because StartsWith is called on it.
            if (!TempUser1000.CipherPassword.StartsWith("#!ENCRYPTED!#"))
            {
                try
                {
                    // A fixed string constant is passed as the second argument to the v10 password
                    // decryptor.
                    TempUser1000.Password = new Utilities.v10.CryptPassword().Decrypt(TempUser1000.CipherPassword, "Enums.AgentConstruct");
                }
                catch (InvalidOperationException)
                {
                    const string supportKBLink = "http://support.microsoft.com/kb/811833";
                    var errorMessage = new StringBuilder()
                        .Append("The Federal Information Processing Standard (FIPS) is enforced on this machine. The current data conversion cannot continue.\n")
                        .Append("Please disable FIPS on this machine and restart the BPA Server. Once the server has completed the required data migration, FIPS can be re-enabled.\n")
                        .Append("\n")
                        .Append(string.Format("For information regarding FIPS and how to manage its configuration visit: {0}\n", supportKBLink));
                    // The message is logged under the "BPA Data Migration" source. Only
                    // InvalidOperationException is caught, so any other failure reaches the caller
                    // without this log entry.
                    Utilities.v10.StringManager.GuardedWriteToEventLog("BPA Data Migration", errorMessage.ToString(), EventLogEntryType.Error);
                    // A bare throw rethrows the same exception with its stack trace intact, ending
                    // this user's conversion with no return value.
                    throw;
                }
            }

            return TempUser1000;
        }

        /// <summary>
        /// Converts a user group: automation base fields plus UserIDs, which is assigned directly
        /// with no per-element conversion.
        /// </summary>
        public static Constructs.v10.UserGroupConstruct ConvertUserGroup900ToUserGroup1000(Constructs.v9.UserGroupConstruct UserGroup900)
        {
            if (UserGroup900 == null)
                return null;

            Constructs.v10.UserGroupConstruct TempUserGroup1000 = new Constructs.v10.UserGroupConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(UserGroup900, TempUserGroup1000);

            TempUserGroup1000.UserIDs = UserGroup900.UserIDs;

            return TempUserGroup1000;
        }

        /// <summary>
        /// Carries over the ID and machine name the agent had when it last connected, plus its
        /// agent type, after the automation base fields.
        /// </summary>
        public static Constructs.v10.AgentConstruct ConvertAgent900ToAgent1000(Constructs.v9.AgentConstruct Agent900)
        {
            if (Agent900 == null)
                return null;

            Constructs.v10.AgentConstruct TempAgent1000 = new Constructs.v10.AgentConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(Agent900, TempAgent1000);

            TempAgent1000.IDWhenLastConnected = Agent900.IDWhenLastConnected;
            TempAgent1000.AgentType = Agent900.AgentType;
            TempAgent1000.MachineNameWhenLastConnected = Agent900.MachineNameWhenLastConnected;

            return TempAgent1000;
        }

        /// <summary>
        /// Converts agent default properties. Each settings group is copied along with its
        /// Specified flag and InheritancePath. The method also rewrites the task cache path,
        /// converts both constant lists, and builds a v10 ConfigurationConstruct whose EmailServer
        /// comes from the legacy SMTP fields.
        /// </summary>
        public static Constructs.v10.AgentPropertiesConstruct ConvertAgentProperties900ToAgentProperties1000(Constructs.v9.AgentPropertiesConstruct AgentProperties900)
        {
            if (AgentProperties900 == null)
                return null;

            Constructs.v10.AgentPropertiesConstruct TempAgentProperties1000 = new Constructs.v10.AgentPropertiesConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(AgentProperties900, TempAgentProperties1000);

            TempAgentProperties1000.DefaultRunAsUserName = AgentProperties900.DefaultRunAsUserName;
            // DefaultRunAsPassword is copied unchanged, with no decryption.
            TempAgentProperties1000.DefaultRunAsPassword = AgentProperties900.DefaultRunAsPassword;
            TempAgentProperties1000.DefaultRunAsDomain = AgentProperties900.DefaultRunAsDomain;
            TempAgentProperties1000.LogonScript = AgentProperties900.LogonScript;
            TempAgentProperties1000.UnlockScript = AgentProperties900.UnlockScript;
            TempAgentProperties1000.LogonScriptKeystrokeDelay = AgentProperties900.LogonScriptKeystrokeDelay;
            TempAgentProperties1000.DefaultUserPropertiesSpecified = AgentProperties900.DefaultUserPropertiesSpecified;
            TempAgentProperties1000.DefaultUserPropertiesInheritancePath = AgentProperties900.DefaultUserPropertiesInheritancePath;

            TempAgentProperties1000.ShowTrayIcon = AgentProperties900.ShowTrayIcon;
            TempAgentProperties1000.ShowTrayIconMenu = AgentProperties900.ShowTrayIconMenu;
            TempAgentProperties1000.ShowRunningTaskWindow = AgentProperties900.ShowRunningTaskWindow;
            TempAgentProperties1000.RunningTaskWindowWithTitleBar = AgentProperties900.RunningTaskWindowWithTitleBar;
            TempAgentProperties1000.RunningTaskOnTop = AgentProperties900.RunningTaskOnTop;
            TempAgentProperties1000.RunningTaskWindowTransparent = AgentProperties900.RunningTaskWindowTransparent;
            TempAgentProperties1000.UseInterruptHotkey = AgentProperties900.UseInterruptHotkey;
            TempAgentProperties1000.InterruptHotkey = AgentProperties900.InterruptHotkey;
            TempAgentProperties1000.IndicatorsPropertiesSpecified = AgentProperties900.IndicatorsPropertiesSpecified;
            TempAgentProperties1000.IndicatorsPropertiesInheritancePath = AgentProperties900.IndicatorsPropertiesInheritancePath;

            TempAgentProperties1000.MIBLocation = AgentProperties900.MIBLocation;
            TempAgentProperties1000.SNMPTrapPort = AgentProperties900.SNMPTrapPort;
            TempAgentProperties1000.SNMPPropertiesSpecified = AgentProperties900.SNMPPropertiesSpecified;
            TempAgentProperties1000.SNMPPropertiesInheritancePath = AgentProperties900.SNMPPropertiesInheritancePath;

            TempAgentProperties1000.UseLowestCompletionState = AgentProperties900.UseLowestCompletionState;
            TempAgentProperties1000.LowestCompletionState = AgentProperties900.LowestCompletionState;
            TempAgentProperties1000.AgentPort = AgentProperties900.AgentPort;
            TempAgentProperties1000.TaskCacheFilePath = AgentProperties900.TaskCacheFilePath;
            // Two fixed substrings in the path are replaced in turn: first one folder name, then
            // the version 9 agent folder name, which becomes its version 10 form. A path
            // containing neither passes through unchanged. TaskCacheFilePath must be non-null.
            TempAgentProperties1000.TaskCacheFilePath = TempAgentProperties1000.TaskCacheFilePath.Replace("Northwind Vendor", "AutoMate");
            TempAgentProperties1000.TaskCacheFilePath = TempAgentProperties1000.TaskCacheFilePath.Replace("AutoMate BPA Agent 9", "AutoMate BPA Agent 10");
            TempAgentProperties1000.DisableForegroundTimeout = AgentProperties900.DisableForegroundTimeout;
            TempAgentProperties1000.SystemPropertiesSpecified = AgentProperties900.SystemPropertiesSpecified;
            TempAgentProperties1000.SystemPropertiesInheritancePath = AgentProperties900.SystemPropertiesInheritancePath;

            TempAgentProperties1000.SMTPServer = AgentProperties900.SMTPServer;
            TempAgentProperties1000.SMTPPort = AgentProperties900.SMTPPort;
            TempAgentProperties1000.SMTPUser = AgentProperties900.SMTPUser;
            // The legacy SMTP fields, password included, stay in their stored form. Only the
            // EmailServer built below gets a decrypted password.
            TempAgentProperties1000.SMTPPassword = AgentProperties900.SMTPPassword;
            TempAgentProperties1000.SMTPPropertiesSpecified = AgentProperties900.SMTPPropertiesSpecified;
            TempAgentProperties1000.SMTPPropertiesInheritancePath = AgentProperties900.SMTPPropertiesInheritancePath;
            TempAgentProperties1000.SocksType = AgentProperties900.SocksType;
            TempAgentProperties1000.ProxyHost = AgentProperties900.ProxyHost;
            TempAgentProperties1000.ProxyPort = AgentProperties900.ProxyPort;
            TempAgentProperties1000.ProxyUserID = AgentProperties900.ProxyUserID;
            TempAgentProperties1000.ProxyPassword = AgentProperties900.ProxyPassword;
            TempAgentProperties1000.ProxyPropertiesSpecified = AgentProperties900.ProxyPropertiesSpecified;
            TempAgentProperties1000.ProxyPropertiesInheritancePath = AgentProperties900.ProxyPropertiesInheritancePath;

            TempAgentProperties1000.StagingPropertiesSpecified = AgentProperties900.StagingPropertiesSpecified;
            TempAgentProperties1000.StagingPropertiesInheritancePath = AgentProperties900.StagingPropertiesInheritancePath;
            TempAgentProperties1000.MaxRunningTasks = AgentProperties900.MaxRunningTasks;
            TempAgentProperties1000.LoadManagementPropertiesSpecified = AgentProperties900.LoadManagementPropertiesSpecified;
            TempAgentProperties1000.LoadManagementPropertiesInheritancePath = AgentProperties900.LoadManagementPropertiesInheritancePath;
            TempAgentProperties1000.TaskIsolation = AgentProperties900.TaskIsolation;
            TempAgentProperties1000.TaskIsolationPropertiesSpecified = AgentProperties900.TaskIsolationPropertiesSpecified;
            TempAgentProperties1000.TaskIsolationPropertiesInheritancePath = AgentProperties900.TaskIsolationPropertiesInheritancePath;

            TempAgentProperties1000.EnableSAS = AgentProperties900.EnableSAS;

            foreach (Constructs.v9.ConstantConstruct TempObj in AgentProperties900.Constants)
            {
                Constructs.v10.ConstantConstruct TempConstruct = ConvertConstant900ToConstant1000(TempObj);
                TempAgentProperties1000.Constants.Add(TempConstruct);
            }

            // SQL connection constants are a separate list. They go through the same constant
            // converter, which decrypts marked values in place on the v9 objects.
            foreach (Constructs.v9.ConstantConstruct TempObj in AgentProperties900.SqlConnectionConstants)
            {
                Constructs.v10.ConstantConstruct TempConstruct = ConvertConstant900ToConstant1000(TempObj);
                TempAgentProperties1000.SqlConnectionConstants.Add(TempConstruct);
            }

            // The new email server is filled from the v9 SMTP fields, not from the v10 copies
            // above, so both start from the same stored values.
            var emailServer = new Constructs.v10.EmailServerConstruct();
            emailServer.EmailProtocol = Constructs.v10.SendEmailProtocol.Smtp;
            emailServer.Server = AgentProperties900.SMTPServer;
            emailServer.Port = AgentProperties900.SMTPPort;
            emailServer.UserName = AgentProperties900.SMTPUser;
            emailServer.Password = AgentProperties900.SMTPPassword;
            // The salted marker "#!ENCRYPTED!#" is tested first. A raw value that starts with it
            // cannot also start with "!ENCRYPTED!", because its first character is '#'. The second
            // test, however, runs on whatever the first step produced. Password must be non-null.
            if (emailServer.Password.StartsWith("#!ENCRYPTED!#"))
                emailServer.Password = Utilities.v10.StringManager.DecryptTripleDESSalted(emailServer.Password.Replace("#!ENCRYPTED!#", ""));
            if (emailServer.Password.StartsWith("!ENCRYPTED!"))
                emailServer.Password = Utilities.v10.StringManager.DecryptTripleDES(emailServer.Password.Replace("!ENCRYPTED!", ""));
            // A null, empty or whitespace-only user name gives "None", and any other name gives
            // "Auto". Example: SMTPUser "" yields None, while "ops" yields Auto.
            if (string.IsNullOrWhiteSpace(emailServer.UserName))
                emailServer.AuthenticationType = "None";
            else
                emailServer.AuthenticationType = "Auto";


            // A fresh ConfigurationConstruct is built to hold the email server; no other part of
            // it is set here.
            var configurationConstruct = new Constructs.v10.ConfigurationConstruct();
            configurationConstruct.EmailServer = emailServer;
            TempAgentProperties1000.ConfigurationConstruct = configurationConstruct;

            return TempAgentProperties1000;
        }

        /// <summary>
        /// Converts an agent group: automation base fields plus AgentIDs, which is assigned
        /// directly with no per-element conversion.
        /// </summary>
        public static Constructs.v10.AgentGroupConstruct ConvertAgentGroup900ToAgentGroup1000(Constructs.v9.AgentGroupConstruct AgentGroup900)
        {
            if (AgentGroup900 == null)
                return null;

            Constructs.v10.AgentGroupConstruct TempAgentGroup1000 = new Constructs.v10.AgentGroupConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(AgentGroup900, TempAgentGroup1000);

            TempAgentGroup1000.AgentIDs = AgentGroup900.AgentIDs;

            return TempAgentGroup1000;
        }

        #endregion Item

        #region Log

        /// <summary>
        /// Converts a general log event by copying the base fields and the event's own fields;
        /// there are no automation fields or nested data.
        /// </summary>
        public static Constructs.v10.GeneralEventConstruct ConvertGeneralEvent900ToGeneralEvent1000(Constructs.v9.GeneralEventConstruct GeneralEvent900)
        {
            if (GeneralEvent900 == null)
                return null;

            Constructs.v10.GeneralEventConstruct TempGeneralEvent1000 = new Constructs.v10.GeneralEventConstruct();

            CopyObjectConstruct900ToObjectConstruct1000(GeneralEvent900, TempGeneralEvent1000);

            TempGeneralEvent1000.Data = GeneralEvent900.Data;
            TempGeneralEvent1000.EventDateTime = GeneralEvent900.EventDateTime;
            TempGeneralEvent1000.EventText = GeneralEvent900.EventText;
            TempGeneralEvent1000.EventType = GeneralEvent900.EventType;
            TempGeneralEvent1000.PrimaryConstructID = GeneralEvent900.PrimaryConstructID;
            TempGeneralEvent1000.StatusType = GeneralEvent900.StatusType;
            TempGeneralEvent1000.UserID = GeneralEvent900.UserID;

            return TempGeneralEvent1000;
        }

        /// <summary>
        /// Converts an execution log record: the construct, agent and instance involved, the start
        /// and end times, and the result code and text.
        /// </summary>
        public static Constructs.v10.ExecutionEventConstruct ConvertExecutionEvent900ToExecutionEvent1000(Constructs.v9.ExecutionEventConstruct ExecutionEvent900)
        {
            if (ExecutionEvent900 == null)
                return null;

            Constructs.v10.ExecutionEventConstruct TempExecutionEvent1000 = new Constructs.v10.ExecutionEventConstruct();

            CopyObjectConstruct900ToObjectConstruct1000(ExecutionEvent900, TempExecutionEvent1000);

            TempExecutionEvent1000.AgentID = ExecutionEvent900.AgentID;
            TempExecutionEvent1000.ConstructID = ExecutionEvent900.ConstructID;
            TempExecutionEvent1000.EndDateTime = ExecutionEvent900.EndDateTime;
            TempExecutionEvent1000.InstanceID = ExecutionEvent900.InstanceID;
            TempExecutionEvent1000.StartDateTime = ExecutionEvent900.StartDateTime;
            TempExecutionEvent1000.ResultCode = ExecutionEvent900.ResultCode;
            TempExecutionEvent1000.ResultText = ExecutionEvent900.ResultText;

            return TempExecutionEvent1000;
        }

        #endregion Log

        #region Server

        /// <summary>
        /// Copies a group's server-wide permissions: the group ID and ten view and edit flags,
        /// after the base fields.
        /// </summary>
        public static Constructs.v10.SystemPermissionsConstruct ConvertSystemPermissions900ToSystemPermissions1000(Constructs.v9.SystemPermissionsConstruct SystemPermissions900)
        {
            if (SystemPermissions900 == null)
                return null;

            Constructs.v10.SystemPermissionsConstruct TempSystemPermissions1000 = new Constructs.v10.SystemPermissionsConstruct();

            CopyObjectConstruct900ToObjectConstruct1000(SystemPermissions900, TempSystemPermissions1000);

            TempSystemPermissions1000.DeployPermission = SystemPermissions900.DeployPermission;
            TempSystemPermissions1000.EditDefaultPropertiesPermission = SystemPermissions900.EditDefaultPropertiesPermission;
            TempSystemPermissions1000.EditLicensingPermission = SystemPermissions900.EditLicensingPermission;
            TempSystemPermissions1000.EditPreferencesPermission = SystemPermissions900.EditPreferencesPermission;
            TempSystemPermissions1000.EditServerSettingsPermission = SystemPermissions900.EditServerSettingsPermission;
            TempSystemPermissions1000.GroupID = SystemPermissions900.GroupID;
            TempSystemPermissions1000.ViewDefaultPropertiesPermission = SystemPermissions900.ViewDefaultPropertiesPermission;
            TempSystemPermissions1000.ViewLicensingPermission = SystemPermissions900.ViewLicensingPermission;
            TempSystemPermissions1000.ViewPreferencesPermission = SystemPermissions900.ViewPreferencesPermission;
            TempSystemPermissions1000.ViewReportsPermission = SystemPermissions900.ViewReportsPermission;
            TempSystemPermissions1000.ViewServerSettingsPermission = SystemPermissions900.ViewServerSettingsPermission;

            return TempSystemPermissions1000;
        }

        /// <summary>
        /// A folder has no fields beyond the automation base, so conversion is just the shared
        /// copy.
        /// </summary>
        public static Constructs.v10.FolderConstruct ConvertFolder900ToFolder1000(Constructs.v9.FolderConstruct Folder900)
        {
            if (Folder900 == null)
                return null;

            Constructs.v10.FolderConstruct TempFolder1000 = new Constructs.v10.FolderConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(Folder900, TempFolder1000);

            return TempFolder1000;
        }

        /// <summary>
        /// Converts a process record: automation base fields plus the command line.
        /// </summary>
        public static Constructs.v10.ProcessConstruct ConvertProcess900ToProcess1000(Constructs.v9.ProcessConstruct Process900)
        {
            if (Process900 == null)
                return null;

            Constructs.v10.ProcessConstruct TempProcess1000 = new Constructs.v10.ProcessConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(Process900, TempProcess1000);

            TempProcess1000.CommandLine = Process900.CommandLine;

            return TempProcess1000;
        }

        /// <summary>
        /// Fills an existing v10 workflow item from a v9 one. Triggers, waits and conditions reuse
        /// it before adding their own fields. Type is forced to WorkflowItem for every caller,
        /// while ConstructType keeps the v9 value, so ConstructType is what still tells the item
        /// kinds apart.
        /// </summary>
        public static void CopyWorkflowItem900ToWorkflowItem1000(Constructs.v9.WorkFlowItemConstruct WorkflowItem900, Constructs.v10.WorkFlowItemConstruct WorkflowItem1000)
        {
            CopyObjectConstruct900ToObjectConstruct1000(WorkflowItem900, WorkflowItem1000);

            WorkflowItem1000.WorkflowID = WorkflowItem900.WorkflowID;
            WorkflowItem1000.ConstructID = WorkflowItem900.ConstructID;
            WorkflowItem1000.ConstructType = WorkflowItem900.ConstructType;
            WorkflowItem1000.AgentID = WorkflowItem900.AgentID;
            WorkflowItem1000.Enabled = WorkflowItem900.Enabled;
            WorkflowItem1000.UseLabel = WorkflowItem900.UseLabel;
            WorkflowItem1000.Label = WorkflowItem900.Label;
            WorkflowItem1000.X = WorkflowItem900.X;
            WorkflowItem1000.Y = WorkflowItem900.Y;
            WorkflowItem1000.Width = WorkflowItem900.Width;
            WorkflowItem1000.Height = WorkflowItem900.Height;
            WorkflowItem1000.AgentID = WorkflowItem900.AgentID;

            WorkflowItem1000.Type = Constructs.v10.ConstructType.WorkflowItem;
        }

        /// <summary>
        /// Converts a plain workflow item with the shared item copy. The workflow converter uses it
        /// for every item kind that has no dedicated converter.
        /// </summary>
        public static Constructs.v10.WorkFlowItemConstruct ConvertWorkflowItem900ToWorkflowItem1000(Constructs.v9.WorkFlowItemConstruct WorkflowItem900)
        {
            if (WorkflowItem900 == null)
                return null;

            Constructs.v10.WorkFlowItemConstruct TempWorkflowItem1000 = new Constructs.v10.WorkFlowItemConstruct();

            CopyWorkflowItem900ToWorkflowItem1000(WorkflowItem900, TempWorkflowItem1000);

            return TempWorkflowItem1000;
        }

        /// <summary>
        /// Converts a link between workflow parts, with Type fixed to WorkflowLink. SourceID and
        /// DestinationID are copied as they stand; when the call comes from
        /// ConvertWorkflow900ToWorkflow1000, they already hold the remapped IDs.
        /// </summary>
        public static Constructs.v10.WorkFlowLinkConstruct ConvertWorkflowLink900ToWorkflowLink1000(Constructs.v9.WorkFlowLinkConstruct WorkflowLink900)
        {
            if (WorkflowLink900 == null)
                return null;

            Constructs.v10.WorkFlowLinkConstruct TempWorkflowLink1000 = new Constructs.v10.WorkFlowLinkConstruct();

            CopyObjectConstruct900ToObjectConstruct1000(WorkflowLink900, TempWorkflowLink1000);

            TempWorkflowLink1000.Type = Constructs.v10.ConstructType.WorkflowLink;
            TempWorkflowLink1000.WorkflowID = WorkflowLink900.WorkflowID;
            TempWorkflowLink1000.SourceID = WorkflowLink900.SourceID;
            TempWorkflowLink1000.DestinationID = WorkflowLink900.DestinationID;
            TempWorkflowLink1000.SourcePoint = WorkflowLink900.SourcePoint;
            TempWorkflowLink1000.DestinationPoint = WorkflowLink900.DestinationPoint;
            TempWorkflowLink1000.LinkType = WorkflowLink900.LinkType;
            TempWorkflowLink1000.ResultType = WorkflowLink900.ResultType;
            TempWorkflowLink1000.Value = WorkflowLink900.Value;

            return TempWorkflowLink1000;
        }

        /// <summary>
        /// Converts a workflow trigger item: the shared item copy plus TriggerType.
        /// </summary>
        public static Constructs.v10.WorkFlowTriggerConstruct ConvertWorkflowTrigger900ToWorkflowTrigger1000(Constructs.v9.WorkFlowTriggerConstruct WorkflowTrigger900)
        {
            if (WorkflowTrigger900 == null)
                return null;

            Constructs.v10.WorkFlowTriggerConstruct TempWorkflowTrigger1000 = new Constructs.v10.WorkFlowTriggerConstruct();

            CopyWorkflowItem900ToWorkflowItem1000(WorkflowTrigger900, TempWorkflowTrigger1000);

            TempWorkflowTrigger1000.TriggerType = WorkflowTrigger900.TriggerType;

            return TempWorkflowTrigger1000;
        }

        /// <summary>
        /// A wait item has no fields of its own, so only the shared item copy runs.
        /// </summary>
        public static Constructs.v10.WorkFlowWaitConstruct ConvertWorkflowWait900ToWorkflowWait1000(Constructs.v9.WorkFlowWaitConstruct WorkflowWait900)
        {
            if (WorkflowWait900 == null)
                return null;

            Constructs.v10.WorkFlowWaitConstruct TempWorkflowWait1000 = new Constructs.v10.WorkFlowWaitConstruct();

            CopyWorkflowItem900ToWorkflowItem1000(WorkflowWait900, TempWorkflowWait1000);

            return TempWorkflowWait1000;
        }

        /// <summary>
        /// Converts a condition item: the shared item copy plus its Expression.
        /// </summary>
        public static Constructs.v10.WorkFlowConditionConstruct ConvertWorkflowCondition900ToWorkflowCondition1000(Constructs.v9.WorkFlowConditionConstruct WorkflowCondition900)
        {
            if (WorkflowCondition900 == null)
                return null;

            Constructs.v10.WorkFlowConditionConstruct TempWorkflowCondition1000 = new Constructs.v10.WorkFlowConditionConstruct();

            CopyWorkflowItem900ToWorkflowItem1000(WorkflowCondition900, TempWorkflowCondition1000);

            TempWorkflowCondition1000.Expression = WorkflowCondition900.Expression;

            return TempWorkflowCondition1000;
        }

        /// <summary>
        /// Copies a workflow variable's eight fields. It does not call
        /// CopyObjectConstruct900ToObjectConstruct1000, so no ID, ParentID or ConstructAction is
        /// carried over.
        /// </summary>
        public static Constructs.v10.VariableConstruct ConvertVariable900ToVariable1000(Constructs.v9.VariableConstruct Variable900)
        {
            if (Variable900 == null)
                return null;

            Constructs.v10.VariableConstruct TempVariable1000 = new Constructs.v10.VariableConstruct();

            TempVariable1000.Name = Variable900.Name;
            TempVariable1000.DataType = Variable900.DataType;
            TempVariable1000.VariableType = Variable900.VariableType;
            TempVariable1000.InitalValue = Variable900.InitalValue;
            TempVariable1000.CurrentValue = Variable900.CurrentValue;
            TempVariable1000.Description = Variable900.Description;
            TempVariable1000.Private = Variable900.Private;
            TempVariable1000.Parameter = Variable900.Parameter;

            return TempVariable1000;
        }

        /// <summary>
        /// Converts a whole workflow. Every trigger and item gets a new ID, and links are rewired
        /// to those IDs through IDMap900To1000, so triggers and items must be processed before
        /// links. The new IDs, the WorkflowID and the link endpoints are written into the v9
        /// objects before each one is converted, which changes the input workflow.
        /// </summary>
        public static Constructs.v10.WorkFlowConstruct ConvertWorkflow900ToWorkflow1000(Constructs.v9.WorkFlowConstruct Workflow900)
        {
            if (Workflow900 == null)
                return null;

            Constructs.v10.WorkFlowConstruct TempWorkflow1000 = new Constructs.v10.WorkFlowConstruct();

            // Maps each trigger's or item's old ID to its new one. Dictionary.Add throws
            // ArgumentException on a repeated key, so two triggers or items with the same old ID
            // stop the conversion.
            Dictionary<string, string> IDMap900To1000 = new Dictionary<string, string>();

            // The workflow keeps its own ID; only its parts are renumbered.
            CopyAutomationConstruct900ToAutomationConstruct1000(Workflow900, TempWorkflow1000);

            TempWorkflow1000.ZoomFactor = Workflow900.ZoomFactor;

            // Link layout is fixed to Horizontal for every converted workflow rather than taken
            // from the v9 data.
            TempWorkflow1000.LinkType = Constructs.v10.LinkLayouts.Horizontal;


            foreach (Constructs.v9.WorkFlowTriggerConstruct TempWorkflowTrigger900 in Workflow900.Triggers)
            {
                // The old ID is read before NewID replaces it, so links that still use it can be
                // translated later. Example: a trigger with ID "a1" renumbered to "b7" gives the
                // map entry a1 to b7.
                string OldID = TempWorkflowTrigger900.ID;
                TempWorkflowTrigger900.NewID();
                IDMap900To1000.Add(OldID, TempWorkflowTrigger900.ID);

                // WorkflowID points at the owning workflow's ID, which the v10 workflow shares
                // because the base copy kept it.
                TempWorkflowTrigger900.WorkflowID = Workflow900.ID;

                Constructs.v10.WorkFlowTriggerConstruct TempWorkflowTrigger1000 = ConvertWorkflowTrigger900ToWorkflowTrigger1000(TempWorkflowTrigger900);

                if (TempWorkflowTrigger1000 != null)
                    TempWorkflow1000.Triggers.Add(TempWorkflowTrigger1000);
            }

            foreach (Constructs.v9.WorkFlowItemConstruct TempWorkflowItem900 in Workflow900.Items)
            {
                string OldID = TempWorkflowItem900.ID;
                // NewID is called on the v9 item itself, so the new ID carries into whichever
                // converter handles the item below.
                TempWorkflowItem900.NewID();
                IDMap900To1000.Add(OldID, TempWorkflowItem900.ID);

                TempWorkflowItem900.WorkflowID = Workflow900.ID;

                // Items are dispatched on ConstructType. Waits and conditions get their own
                // converter, and every other kind becomes a plain workflow item.
                switch (TempWorkflowItem900.ConstructType)
                {
                    case Constructs.v9.ConstructType.WorkflowWaitItem:
                        Constructs.v10.WorkFlowWaitConstruct TempWorkflowWait1000 = null;
                        // The wait is rebuilt as a fresh v9 wait object, field by field, from the
                        // generic item. This way the wait converter gets the right type even when
                        // the stored item is only a base WorkFlowItemConstruct. The ID it copies
                        // is the new one assigned above.
                        Constructs.v9.WorkFlowWaitConstruct TempWait900 = new Constructs.v9.WorkFlowWaitConstruct();
                        TempWait900.AgentID = TempWorkflowItem900.AgentID;
                        TempWait900.ConstructID = TempWorkflowItem900.ConstructID;
                        TempWait900.ConstructType = TempWorkflowItem900.ConstructType;
                        TempWait900.Enabled = TempWorkflowItem900.Enabled;
                        TempWait900.Height = TempWorkflowItem900.Height;
                        TempWait900.ID = TempWorkflowItem900.ID;
                        TempWait900.Label = TempWorkflowItem900.Label;
                        TempWait900.Name = TempWorkflowItem900.Name;
                        TempWait900.ParentID = TempWorkflowItem900.ParentID;
                        TempWait900.Type = TempWorkflowItem900.Type;
                        TempWait900.UseLabel = TempWorkflowItem900.UseLabel;
                        TempWait900.Width = TempWorkflowItem900.Width;
                        TempWait900.WorkflowID = TempWorkflowItem900.WorkflowID;
                        TempWait900.X = TempWorkflowItem900.X;
                        TempWait900.Y = TempWorkflowItem900.Y;
                        TempWorkflowWait1000 = ConvertWorkflowWait900ToWorkflowWait1000(TempWait900);

                        if (TempWorkflowWait1000 != null)
                            TempWorkflow1000.Items.Add(TempWorkflowWait1000);
                        break;
                    case Constructs.v9.ConstructType.WorkflowCondition:
                        Constructs.v10.WorkFlowConditionConstruct TempWorkflowCondition1000 = null;
                        // The as cast yields null when the item is not really a v9 condition
                        // object. The converter then returns null and the null check skips the
                        // item, although its ID is already in the map.
                        TempWorkflowCondition1000 = ConvertWorkflowCondition900ToWorkflowCondition1000(TempWorkflowItem900 as Constructs.v9.WorkFlowConditionConstruct);

                        if (TempWorkflowCondition1000 != null)
                            TempWorkflow1000.Items.Add(TempWorkflowCondition1000);
                        break;
                    default:
                        Constructs.v10.WorkFlowItemConstruct TempWorkflowItem1000 = null;
                        TempWorkflowItem1000 = ConvertWorkflowItem900ToWorkflowItem1000(TempWorkflowItem900);

                        if (TempWorkflowItem1000 != null)
                            TempWorkflow1000.Items.Add(TempWorkflowItem1000);
                        break;
                }

            }



            // Links are renumbered too, but their IDs are not added to the map, because link
            // endpoints refer only to triggers and items.
            foreach (Constructs.v9.WorkFlowLinkConstruct TempWorkflowLink900 in Workflow900.Links)
            {
                TempWorkflowLink900.NewID();

                // Endpoints are remapped only when both are present; a link with a null end keeps
                // both ends as they were. An endpoint with no map entry keeps its old ID.
                if (TempWorkflowLink900.SourceID != null && TempWorkflowLink900.DestinationID != null)
                {
                    if (IDMap900To1000.ContainsKey(TempWorkflowLink900.SourceID))
                        TempWorkflowLink900.SourceID = IDMap900To1000[TempWorkflowLink900.SourceID];

                    if (IDMap900To1000.ContainsKey(TempWorkflowLink900.DestinationID))
                        TempWorkflowLink900.DestinationID = IDMap900To1000[TempWorkflowLink900.DestinationID];
                }

                // Links get the same WorkflowID as triggers and items.
                TempWorkflowLink900.WorkflowID = Workflow900.ID;

                Constructs.v10.WorkFlowLinkConstruct TempWorkflowLink1000 = ConvertWorkflowLink900ToWorkflowLink1000(TempWorkflowLink900);

                if (TempWorkflowLink1000 != null)
                    TempWorkflow1000.Links.Add(TempWorkflowLink1000);
            }

            // Variables have no IDs in the map and are converted last; each one goes through
            // ConvertVariable900ToVariable1000, and a null result is skipped.
            foreach (Constructs.v9.VariableConstruct TempVariable900 in Workflow900.Variables)
            {
                Constructs.v10.VariableConstruct TempVariable1000 = ConvertVariable900ToVariable1000(TempVariable900);

                if (TempVariable1000 != null)
                    TempWorkflow1000.Variables.Add(TempVariable1000);
            }

            return TempWorkflow1000;
        }

        /// <summary>
        /// Converts a standalone trigger. A subtype converter chosen by TriggerType creates the v10
        /// object and fills its specific fields, then the shared automation and trigger fields are
        /// added on top.
        /// </summary>
        public static Constructs.v10.TriggerConstruct ConvertTrigger900ToTrigger1000(Constructs.v9.TriggerConstruct Trigger900)
        {
            if (Trigger900 == null)
                return null;

            Constructs.v10.TriggerConstruct TempTrigger1000 = null;

            // Every trigger must carry one of these twelve types and be an instance of the
            // matching v9 class. The as cast gives null on a mismatch, and the private converters
            // read their argument without a null check. A type outside the switch leaves
            // TempTrigger1000 null when it reaches the copy below.
            switch (Trigger900.TriggerType)
            {
                case Constructs.v9.TriggerType.EventLog:
                    TempTrigger1000 = ConvertEventLogTrigger900ToEventLogTrigger1000(Trigger900 as Constructs.v9.EventLogTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.File:
                    TempTrigger1000 = ConvertFileTrigger900ToFileTrigger1000(Trigger900 as Constructs.v9.FileTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.Idle:
                    TempTrigger1000 = ConvertIdleTrigger900ToIdleTrigger1000(Trigger900 as Constructs.v9.IdleTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.Key:
                    TempTrigger1000 = ConvertKeyTrigger900ToKeyTrigger1000(Trigger900 as Constructs.v9.KeyTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.Performance:
                    TempTrigger1000 = ConvertPerformanceTrigger900ToPerformanceTrigger1000(Trigger900 as Constructs.v9.PerformanceTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.Process:
                    TempTrigger1000 = ConvertProcessTrigger900ToProcessTrigger1000(Trigger900 as Constructs.v9.ProcessTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.Schedule:
                    TempTrigger1000 = ConvertScheduleTrigger900ToScheduleTrigger1000(Trigger900 as Constructs.v9.ScheduleTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.Service:
                    TempTrigger1000 = ConvertServiceTrigger900ToServiceTrigger1000(Trigger900 as Constructs.v9.ServiceTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.SNMP:
                    TempTrigger1000 = ConvertSNMPTrigger900ToSNMPTrigger1000(Trigger900 as Constructs.v9.SNMPTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.Startup:
                    TempTrigger1000 = ConvertStartupTrigger900ToStartupTrigger1000(Trigger900 as Constructs.v9.StartupTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.Window:
                    TempTrigger1000 = ConvertWindowTrigger900ToWindowTrigger1000(Trigger900 as Constructs.v9.WindowTriggerConstruct);
                    break;
                case Constructs.v9.TriggerType.WMI:
                    TempTrigger1000 = ConvertWMITrigger900ToWMITrigger1000(Trigger900 as Constructs.v9.WMITriggerConstruct);
                    break;
            }

            // Common automation fields, including the ID, are copied only after the subtype
            // converter returns.
            CopyAutomationConstruct900ToAutomationConstruct1000(Trigger900, TempTrigger1000);

            // The fields common to every trigger kind are set after the subtype converter has
            // returned.
            TempTrigger1000.AssociatedTaskID = Trigger900.AssociatedTaskID;
            TempTrigger1000.TriggerType = Trigger900.TriggerType;
            TempTrigger1000.TriggerAfter = Trigger900.TriggerAfter;
            TempTrigger1000.InstanceID = Trigger900.InstanceID;
            TempTrigger1000.Wait = Trigger900.Wait;
            TempTrigger1000.IgnoreExistingCondition = Trigger900.IgnoreExistingCondition;
            TempTrigger1000.Timeout = Trigger900.Timeout;
            TempTrigger1000.TimeoutUnit = Trigger900.TimeoutUnit;

            return TempTrigger1000;
        }

        /// <summary>
        /// Converts server properties: connection, certificate, SSL, IP filter, trimming and legacy
        /// SMTP settings. It then rebuilds the blocked IP list, converts both constant lists, and
        /// adds a v10 ConfigurationConstruct with an EmailServer built from the SMTP fields,
        /// decrypted the same way as for agent properties.
        /// </summary>
        public static Constructs.v10.ServerPropertiesConstruct ConvertServerProperties900ToServerProperties1000(Constructs.v9.ServerPropertiesConstruct ServerProperties900)
        {
            if (ServerProperties900 == null)
                return null;

            Constructs.v10.ServerPropertiesConstruct TempServerProperties1000 = new Constructs.v10.ServerPropertiesConstruct();

            CopyAutomationConstruct900ToAutomationConstruct1000(ServerProperties900, TempServerProperties1000);

            TempServerProperties1000.BlockListType = ServerProperties900.BlockListType;
            TempServerProperties1000.CertSearchType = ServerProperties900.CertSearchType;
            TempServerProperties1000.CertSearchValue = ServerProperties900.CertSearchValue;
            TempServerProperties1000.CertStoreLocation = ServerProperties900.CertStoreLocation;
            TempServerProperties1000.CertStoreName = ServerProperties900.CertStoreName;
            TempServerProperties1000.ConnectionString = ServerProperties900.ConnectionString;
            TempServerProperties1000.DataStore = ServerProperties900.DataStore;
            TempServerProperties1000.DefaultIPFiltersAllow = ServerProperties900.DefaultIPFiltersAllow;
            TempServerProperties1000.DefaultStaging = ServerProperties900.DefaultStaging;
            TempServerProperties1000.ErrorNotifyEmailFromAddress = ServerProperties900.ErrorNotifyEmailFromAddress;
            TempServerProperties1000.ErrorNotifyEmailToAddress = ServerProperties900.ErrorNotifyEmailToAddress;
            TempServerProperties1000.ErrorRunTaskName = ServerProperties900.ErrorRunTaskName;
            TempServerProperties1000.LowestCompletionState = ServerProperties900.LowestCompletionState;
            TempServerProperties1000.MaximumRunningWorkflows = ServerProperties900.MaximumRunningWorkflows;
            TempServerProperties1000.ServerPort = ServerProperties900.ServerPort;
            // SMTPPassword keeps its stored form here; only the EmailServer below gets the
            // decrypted password.
            TempServerProperties1000.SMTPPassword = ServerProperties900.SMTPPassword;
            TempServerProperties1000.SMTPPort = ServerProperties900.SMTPPort;
            TempServerProperties1000.SMTPServer = ServerProperties900.SMTPServer;
            TempServerProperties1000.SMTPUser = ServerProperties900.SMTPUser;
            TempServerProperties1000.TrimCount = ServerProperties900.TrimCount;
            TempServerProperties1000.TrimTimeFrame = ServerProperties900.TrimTimeFrame;
            TempServerProperties1000.UseIPFilters = ServerProperties900.UseIPFilters;
            TempServerProperties1000.UseLowestCompletionState = ServerProperties900.UseLowestCompletionState;
            TempServerProperties1000.UseSSL = ServerProperties900.UseSSL;
            TempServerProperties1000.WorkflowDelayAfterStartup = ServerProperties900.WorkflowDelayAfterStartup;
            // The list's BlockListType is set on the v10 list before any entries are added, so
            // BlockedIPList must already be non-null on both sides.
            TempServerProperties1000.BlockedIPList.BlockListType = ServerProperties900.BlockedIPList.BlockListType;

            // Each IP entry is rebuilt as a new v10 entry with its six fields. The enumeration
            // casts every element to the v9 IPBlockEntry type.
            foreach (Constructs.v9.IPBlockEntry TempEntry in ServerProperties900.BlockedIPList)
            {
                Constructs.v10.IPBlockEntry TempIP = new Constructs.v10.IPBlockEntry();

                TempIP.BlockType = TempEntry.BlockType;
                TempIP.FilterIPAddress = TempEntry.FilterIPAddress;
                TempIP.FilterIPSubnet = TempEntry.FilterIPSubnet;
                TempIP.Hostname = TempEntry.Hostname;
                TempIP.IPAddressString = TempEntry.IPAddressString;
                TempIP.IPSubnetString = TempEntry.IPSubnetString;

                TempServerProperties1000.BlockedIPList.Add(TempIP);
            }

            foreach (Constructs.v9.ConstantConstruct TempObj in ServerProperties900.Constants)
            {
                Constructs.v10.ConstantConstruct TempConstruct = ConvertConstant900ToConstant1000(TempObj);
                TempServerProperties1000.Constants.Add(TempConstruct);
            }

            foreach (Constructs.v9.ConstantConstruct TempObj in ServerProperties900.SqlConnectionConstants)
            {
                Constructs.v10.ConstantConstruct TempConstruct = ConvertConstant900ToConstant1000(TempObj);
                TempServerProperties1000.SqlConnectionConstants.Add(TempConstruct);
            }

            var emailServer = new Constructs.v10.EmailServerConstruct();
            emailServer.EmailProtocol = Constructs.v10.SendEmailProtocol.Smtp;
            emailServer.Server = ServerProperties900.SMTPServer;
            emailServer.Port = ServerProperties900.SMTPPort;
            emailServer.UserName = ServerProperties900.SMTPUser;
            emailServer.Password = ServerProperties900.SMTPPassword;
            // Uses the same two-step marker handling as the agent converter: salted prefix first,
            // then the plain prefix, each removed by Replace before decryption. Password must be
            // non-null.
            if (emailServer.Password.StartsWith("#!ENCRYPTED!#"))
                emailServer.Password = Utilities.v10.StringManager.DecryptTripleDESSalted(emailServer.Password.Replace("#!ENCRYPTED!#", ""));
            if (emailServer.Password.StartsWith("!ENCRYPTED!"))
                emailServer.Password = Utilities.v10.StringManager.DecryptTripleDES(emailServer.Password.Replace("!ENCRYPTED!", ""));
            // A blank user name means authentication "None"; any other name means "Auto".
            if (string.IsNullOrWhiteSpace(emailServer.UserName))
                emailServer.AuthenticationType = "None";
            else
                emailServer.AuthenticationType = "Auto";


            var configurationConstruct = new Constructs.v10.ConfigurationConstruct();
            configurationConstruct.EmailServer = emailServer;
            TempServerProperties1000.ConfigurationConstruct = configurationConstruct;

            return TempServerProperties1000;
        }

        #region Triggers

        /// <summary>
        /// Creates the v10 event log trigger with only its own match criteria;
        /// ConvertTrigger900ToTrigger1000 adds the shared fields afterwards. The argument is read
        /// without a null check, as in every private trigger converter here.
        /// </summary>
        private static Constructs.v10.EventLogTriggerConstruct ConvertEventLogTrigger900ToEventLogTrigger1000(Constructs.v9.EventLogTriggerConstruct EventLogTrigger900)
        {
            Constructs.v10.EventLogTriggerConstruct TempTrigger1000 = new Constructs.v10.EventLogTriggerConstruct();

            TempTrigger1000.LogType = EventLogTrigger900.LogType;
            TempTrigger1000.EventSource = EventLogTrigger900.EventSource;
            TempTrigger1000.EventType = EventLogTrigger900.EventType;
            TempTrigger1000.EventCategory = EventLogTrigger900.EventCategory;
            TempTrigger1000.EventDescription = EventLogTrigger900.EventDescription;

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies the watched folder, the subfolder and wait options, the change kinds, the count
        /// and size thresholds, the include and exclude filters, and the credentials. Password is
        /// copied as stored.
        /// </summary>
        private static Constructs.v10.FileTriggerConstruct ConvertFileTrigger900ToFileTrigger1000(Constructs.v9.FileTriggerConstruct FileTrigger900)
        {
            Constructs.v10.FileTriggerConstruct TempTrigger1000 = new Constructs.v10.FileTriggerConstruct();

            TempTrigger1000.Folder = FileTrigger900.Folder;
            TempTrigger1000.SubFolders = FileTrigger900.SubFolders;
            TempTrigger1000.WaitForAccess = FileTrigger900.WaitForAccess;
            TempTrigger1000.PollingInterval = FileTrigger900.PollingInterval;
            TempTrigger1000.FileAdded = FileTrigger900.FileAdded;
            TempTrigger1000.FileRemoved = FileTrigger900.FileRemoved;
            TempTrigger1000.FileModified = FileTrigger900.FileModified;
            TempTrigger1000.FileCount = FileTrigger900.FileCount;
            TempTrigger1000.FileSize = FileTrigger900.FileSize;
            TempTrigger1000.FolderSize = FileTrigger900.FolderSize;
            TempTrigger1000.Include = FileTrigger900.Include;
            TempTrigger1000.Exclude = FileTrigger900.Exclude;
            TempTrigger1000.UserMode = FileTrigger900.UserMode;
            TempTrigger1000.UserName = FileTrigger900.UserName;
            TempTrigger1000.Password = FileTrigger900.Password;
            TempTrigger1000.Domain = FileTrigger900.Domain;

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies only Delay and Measure; all shared trigger fields are added by the caller.
        /// </summary>
        private static Constructs.v10.IdleTriggerConstruct ConvertIdleTrigger900ToIdleTrigger1000(Constructs.v9.IdleTriggerConstruct IdleTrigger900)
        {
            Constructs.v10.IdleTriggerConstruct TempTrigger1000 = new Constructs.v10.IdleTriggerConstruct();

            TempTrigger1000.Delay = IdleTrigger900.Delay;
            TempTrigger1000.Measure = IdleTrigger900.Measure;

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies the key settings, Keys and KeyType, with the EraseText, PassThrough, Process and
        /// Foreground options.
        /// </summary>
        private static Constructs.v10.KeyTriggerConstruct ConvertKeyTrigger900ToKeyTrigger1000(Constructs.v9.KeyTriggerConstruct KeyTrigger900)
        {
            Constructs.v10.KeyTriggerConstruct TempTrigger1000 = new Constructs.v10.KeyTriggerConstruct();

            TempTrigger1000.KeyType = KeyTrigger900.KeyType;
            TempTrigger1000.Keys = KeyTrigger900.Keys;
            TempTrigger1000.EraseText = KeyTrigger900.EraseText;
            TempTrigger1000.PassThrough = KeyTrigger900.PassThrough;
            TempTrigger1000.Process = KeyTrigger900.Process;
            TempTrigger1000.Foreground = KeyTrigger900.Foreground;

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies the counter path, the comparison and the time window. TimePeriodString is copied
        /// along with TimePeriod and TimePeriodUnit, not derived from them.
        /// </summary>
        private static Constructs.v10.PerformanceTriggerConstruct ConvertPerformanceTrigger900ToPerformanceTrigger1000(Constructs.v9.PerformanceTriggerConstruct PerformanceTrigger900)
        {
            Constructs.v10.PerformanceTriggerConstruct TempTrigger1000 = new Constructs.v10.PerformanceTriggerConstruct();

            TempTrigger1000.CategoryName = PerformanceTrigger900.CategoryName;
            TempTrigger1000.CounterName = PerformanceTrigger900.CounterName;
            TempTrigger1000.InstanceName = PerformanceTrigger900.InstanceName;
            TempTrigger1000.MachineName = PerformanceTrigger900.MachineName;
            TempTrigger1000.Operator = PerformanceTrigger900.Operator;
            TempTrigger1000.Amount = PerformanceTrigger900.Amount;
            TempTrigger1000.TimePeriod = PerformanceTrigger900.TimePeriod;
            TempTrigger1000.TimePeriodUnit = PerformanceTrigger900.TimePeriodUnit;
            TempTrigger1000.AnyProcessInApplication = PerformanceTrigger900.AnyProcessInApplication;
            TempTrigger1000.AnyThreadInProcess = PerformanceTrigger900.AnyThreadInProcess;
            TempTrigger1000.AnyThreadInstanceInApplication = PerformanceTrigger900.AnyThreadInstanceInApplication;
            TempTrigger1000.TimePeriodString = PerformanceTrigger900.TimePeriodString;

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies the process name, the action and the matching options Exclude, TriggerOnce and
        /// Started.
        /// </summary>
        private static Constructs.v10.ProcessTriggerConstruct ConvertProcessTrigger900ToProcessTrigger1000(Constructs.v9.ProcessTriggerConstruct ProcessTrigger900)
        {
            Constructs.v10.ProcessTriggerConstruct TempTrigger1000 = new Constructs.v10.ProcessTriggerConstruct();

            TempTrigger1000.Action = ProcessTrigger900.Action;
            TempTrigger1000.ProcessName = ProcessTrigger900.ProcessName;
            TempTrigger1000.Exclude = ProcessTrigger900.Exclude;
            TempTrigger1000.TriggerOnce = ProcessTrigger900.TriggerOnce;
            TempTrigger1000.Started = ProcessTrigger900.Started;

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies the schedule's timing fields, then converts its Exclude list the same way as
        /// automation exclusion schedules. HolidayList is assigned directly.
        /// </summary>
        private static Constructs.v10.ScheduleTriggerConstruct ConvertScheduleTrigger900ToScheduleTrigger1000(Constructs.v9.ScheduleTriggerConstruct ScheduleTrigger900)
        {
            Constructs.v10.ScheduleTriggerConstruct TempTrigger1000 = new Constructs.v10.ScheduleTriggerConstruct();

            TempTrigger1000.ScheduleType = ScheduleTrigger900.ScheduleType;
            TempTrigger1000.Possible = ScheduleTrigger900.Possible;
            TempTrigger1000.NextLaunchDate = ScheduleTrigger900.NextLaunchDate;
            TempTrigger1000.Frequency = ScheduleTrigger900.Frequency;
            TempTrigger1000.MonthInterval = ScheduleTrigger900.MonthInterval;
            TempTrigger1000.Measure = ScheduleTrigger900.Measure;
            TempTrigger1000.StartTime = ScheduleTrigger900.StartTime;
            TempTrigger1000.OnTaskLate = ScheduleTrigger900.OnTaskLate;
            TempTrigger1000.Reschedule = ScheduleTrigger900.Reschedule;
            TempTrigger1000.End = ScheduleTrigger900.End;
            TempTrigger1000.LastLaunchDate = ScheduleTrigger900.LastLaunchDate;
            TempTrigger1000.Day = ScheduleTrigger900.Day;
            TempTrigger1000.Month = ScheduleTrigger900.Month;
            TempTrigger1000.HolidayList = ScheduleTrigger900.HolidayList;

            // Exclude must be non-null, because this loop has no null or empty guard, unlike the
            // automation copy. An entry of neither exact type adds null, which keeps positions
            // aligned with the source.
            for (int i = 0; i < ScheduleTrigger900.Exclude.Count; i++)
            {
                object schedule = ScheduleTrigger900.Exclude[i];
                Constructs.v10.ExclusionPeriod newSchedule = null;

                if (schedule.GetType() == typeof(Constructs.v9.ExcludeSchedule))
                {
                    // The owner's ID is read from the v9 trigger: ConvertTrigger900ToTrigger1000
                    // copies it onto TempTrigger1000 only after this call returns.
                    newSchedule = ConvertExcludeSchedule900ToExclusionPeriod1000((Constructs.v9.ExcludeSchedule)schedule);

                    //ExcludeSchedules never had a property that to which construct they belong, this gets around that limitation
                    newSchedule.ConstructID = ScheduleTrigger900.ID;
                }
                else if (schedule.GetType() == typeof(Constructs.v9.ExclusionPeriod))
                {
                    // An ExclusionPeriod keeps its own stored ConstructID.
                    newSchedule = ConvertExclusionPeriod900ToExclusionPeriod1000((Constructs.v9.ExclusionPeriod)schedule);
                }

                TempTrigger1000.Exclude.Add(newSchedule);
            }

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies the service name, the action and the started flag. Exclude is assigned directly
        /// here, with no schedule conversion as in the schedule trigger.
        /// </summary>
        private static Constructs.v10.ServiceTriggerConstruct ConvertServiceTrigger900ToServiceTrigger1000(Constructs.v9.ServiceTriggerConstruct ServiceTrigger900)
        {
            Constructs.v10.ServiceTriggerConstruct TempTrigger1000 = new Constructs.v10.ServiceTriggerConstruct();

            TempTrigger1000.Action = ServiceTrigger900.Action;
            TempTrigger1000.ServiceName = ServiceTrigger900.ServiceName;
            TempTrigger1000.Exclude = ServiceTrigger900.Exclude;
            TempTrigger1000.Started = ServiceTrigger900.Started;

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies the sender IP range, the community, the enterprise and trap type filters, and the
        /// OID and timetick text forms.
        /// </summary>
        private static Constructs.v10.SNMPTriggerConstruct ConvertSNMPTrigger900ToSNMPTrigger1000(Constructs.v9.SNMPTriggerConstruct SNMPTrigger900)
        {
            Constructs.v10.SNMPTriggerConstruct TempTrigger1000 = new Constructs.v10.SNMPTriggerConstruct();

            TempTrigger1000.IPStart = SNMPTrigger900.IPStart;
            TempTrigger1000.IPEnd = SNMPTrigger900.IPEnd;
            TempTrigger1000.Community = SNMPTrigger900.Community;
            TempTrigger1000.Enterprise = SNMPTrigger900.Enterprise;
            TempTrigger1000.GenericType = SNMPTrigger900.GenericType;
            TempTrigger1000.SpecificType = SNMPTrigger900.SpecificType;
            TempTrigger1000.OIDStringNotation = SNMPTrigger900.OIDStringNotation;
            TempTrigger1000.TimetickStringNotation = SNMPTrigger900.TimetickStringNotation;

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies the two startup options, ServiceStarts and User.
        /// </summary>
        private static Constructs.v10.StartupTriggerConstruct ConvertStartupTrigger900ToStartupTrigger1000(Constructs.v9.StartupTriggerConstruct StartupTrigger900)
        {
            Constructs.v10.StartupTriggerConstruct TempTrigger1000 = new Constructs.v10.StartupTriggerConstruct();

            TempTrigger1000.ServiceStarts = StartupTrigger900.ServiceStarts;
            TempTrigger1000.User = StartupTrigger900.User;

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies the window match values and their check flags, then converts each child control
        /// rule in turn.
        /// </summary>
        private static Constructs.v10.WindowTriggerConstruct ConvertWindowTrigger900ToWindowTrigger1000(Constructs.v9.WindowTriggerConstruct WindowTrigger900)
        {
            Constructs.v10.WindowTriggerConstruct TempTrigger1000 = new Constructs.v10.WindowTriggerConstruct();

            TempTrigger1000.Action = WindowTrigger900.Action;
            TempTrigger1000.Delay = WindowTrigger900.Delay;
            TempTrigger1000.Title = WindowTrigger900.Title;
            TempTrigger1000.Class = WindowTrigger900.Class;
            TempTrigger1000.Handle = WindowTrigger900.Handle;
            TempTrigger1000.HoldFocus = WindowTrigger900.HoldFocus;
            TempTrigger1000.TriggerOnce = WindowTrigger900.TriggerOnce;
            TempTrigger1000.ChildWindow = WindowTrigger900.ChildWindow;
            TempTrigger1000.ContainsControls = WindowTrigger900.ContainsControls;
            TempTrigger1000.CheckTitle = WindowTrigger900.CheckTitle;
            TempTrigger1000.CheckClass = WindowTrigger900.CheckClass;
            TempTrigger1000.CheckHandle = WindowTrigger900.CheckHandle;
            TempTrigger1000.WindowParams = WindowTrigger900.WindowParams;

            // WindowControl must be non-null. Each element is cast to the v9 control type and
            // converted by ConvertWindowControl900ToWindowControl1000.
            foreach (Constructs.v9.WindowControl TempControl in WindowTrigger900.WindowControl)
            {
                Constructs.v10.WindowControl TempControl1000 = ConvertWindowControl900ToWindowControl1000(TempControl);
                TempTrigger1000.WindowControl.Add(TempControl1000);
            }

            return TempTrigger1000;
        }

        /// <summary>
        /// Copies one control rule: its name, class, value, type and position, each with its own
        /// Check flag. The argument must be non-null.
        /// </summary>
        private static Constructs.v10.WindowControl ConvertWindowControl900ToWindowControl1000(Constructs.v9.WindowControl WindowControl900)
        {
            Constructs.v10.WindowControl TempControl1000 = new Constructs.v10.WindowControl();

            TempControl1000.Name = WindowControl900.Name;
            TempControl1000.Class = WindowControl900.Class;
            TempControl1000.Value = WindowControl900.Value;
            TempControl1000.Type = WindowControl900.Type;
            TempControl1000.Xpos = WindowControl900.Xpos;
            TempControl1000.Ypos = WindowControl900.Ypos;
            TempControl1000.CheckName = WindowControl900.CheckName;
            TempControl1000.CheckClass = WindowControl900.CheckClass;
            TempControl1000.CheckValue = WindowControl900.CheckValue;
            TempControl1000.CheckType = WindowControl900.CheckType;
            TempControl1000.CheckPosition = WindowControl900.CheckPosition;

            return TempControl1000;
        }

        /// <summary>
        /// Copies the target machine, namespace, WQL query, credentials and polling interval.
        /// Password is copied as stored.
        /// </summary>
        private static Constructs.v10.WMITriggerConstruct ConvertWMITrigger900ToWMITrigger1000(Constructs.v9.WMITriggerConstruct WMITrigger900)
        {
            Constructs.v10.WMITriggerConstruct TempTrigger1000 = new Constructs.v10.WMITriggerConstruct();

            TempTrigger1000.MachineName = WMITrigger900.MachineName;
            TempTrigger1000.Namespace = WMITrigger900.Namespace;
            TempTrigger1000.WQLQuery = WMITrigger900.WQLQuery;
            TempTrigger1000.Username = WMITrigger900.Username;
            TempTrigger1000.Password = WMITrigger900.Password;
            TempTrigger1000.IntervalInSeconds = WMITrigger900.IntervalInSeconds;

            return TempTrigger1000;
        }

        #endregion Triggers

        #endregion Server
    }
}
