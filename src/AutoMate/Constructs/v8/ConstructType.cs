/*
 * Gives version 8 code its own names for record kinds while the stored values stay those of the
 * shared version 10 enum, so each v8 name compares equal to the v10 value it stands for. Because
 * these are const, their values are copied into calling code at compile time, and callers must be
 * rebuilt if the v10 values change.
 */
namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// The version 8 names of the record kinds. Each is the shared version 10 value stored for
    /// that kind.
    /// </summary>
    public static class ConstructType
    {
        public const v10.ConstructType Folder = v10.ConstructType.Folder;
        public const v10.ConstructType Task = v10.ConstructType.Task;
        public const v10.ConstructType Process = v10.ConstructType.Process;
        public const v10.ConstructType WorkFlow = v10.ConstructType.Workflow;
        /// <summary>
        /// AppEventCondition is the v8 name for the v10 Trigger kind, and WorkFlow above maps to
        /// v10 Workflow despite the different case.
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
        public const v10.ConstructType GeneralEvent = v10.ConstructType.GeneralEvent;
        public const v10.ConstructType ExecutionEvent = v10.ConstructType.ExecutionEvent;
    }
}
