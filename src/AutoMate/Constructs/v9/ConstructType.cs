/*
 * Gives each version 9 record-kind name a value of the shared v10.ConstructType enum. Version 9
 * code can use its own names while ObjectConstruct.Type holds only v10 values, so a check such as
 * record.Type == ConstructType.Task compares v10 values directly. Most names match their v10
 * member. WorkFlow and AppEventCondition are spelled differently from theirs.
 */
namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// The version 9 names of the record kinds. Each is the shared version 10 value stored for
    /// that kind.
    /// </summary>
    public static class ConstructType
    {
        /// <summary>
        /// Each entry is a compile-time constant of the v10 enum. It can appear in switch case
        /// labels and attribute arguments, and it compares with ObjectConstruct.Type without a
        /// cast.
        /// </summary>
        public const v10.ConstructType Folder = v10.ConstructType.Folder;
        public const v10.ConstructType Task = v10.ConstructType.Task;
        public const v10.ConstructType Process = v10.ConstructType.Process;
        /// <summary>
        /// The version 9 spelling WorkFlow maps to the v10 member Workflow. Both names stand for
        /// the same stored value.
        /// </summary>
        public const v10.ConstructType WorkFlow = v10.ConstructType.Workflow;
        /// <summary>
        /// AppEventCondition names the value that TriggerConstruct's constructor stores in Type
        /// (v10.ConstructType.Trigger), so version 9 conditions and v10 triggers share one kind.
        /// </summary>
        public const v10.ConstructType AppEventCondition = v10.ConstructType.Trigger;
        public const v10.ConstructType User = v10.ConstructType.User;
        public const v10.ConstructType Role = v10.ConstructType.Role;
        public const v10.ConstructType Agent = v10.ConstructType.Agent;
        public const v10.ConstructType AgentGroup = v10.ConstructType.AgentGroup;
        public const v10.ConstructType AgentProperties = v10.ConstructType.AgentProperties;
        public const v10.ConstructType WorkFlowProperties = v10.ConstructType.WorkFlowProperties;
        public const v10.ConstructType TaskProperties = v10.ConstructType.TaskProperties;
        public const v10.ConstructType WorkFlowItemProperties = v10.ConstructType.WorkFlowItemProperties;
        public const v10.ConstructType ItemPermissions = v10.ConstructType.ItemPermissions;
        public const v10.ConstructType SystemPermissions = v10.ConstructType.SystemPermissions;
        public const v10.ConstructType Exclusion = v10.ConstructType.Exclusion;
        public const v10.ConstructType GeneralEvent = v10.ConstructType.GeneralEvent;
        public const v10.ConstructType ExecutionEvent = v10.ConstructType.ExecutionEvent;
        public const v10.ConstructType ServerProperties = v10.ConstructType.ServerProperties;
        public const v10.ConstructType Constant = v10.ConstructType.Constant;
        public const v10.ConstructType BPASystem = v10.ConstructType.BPASystem;
        public const v10.ConstructType WorkflowItem = v10.ConstructType.WorkflowItem;
        public const v10.ConstructType WorkflowWaitItem = v10.ConstructType.WorkflowWaitItem;
        public const v10.ConstructType WorkflowCondition = v10.ConstructType.WorkflowCondition;
        public const v10.ConstructType WorkflowLink = v10.ConstructType.WorkflowLink;
    }
}
