namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// The kind of a record. Every version's records and data managers use this one enum; the
    /// upper-case names are older spellings equal to their Pascal-case twins.
    /// </summary>
    public enum ConstructType
    {
        Folder,
        Task,
        Process,
        Trigger,
        Workflow,
        User,
        Role,
        Agent,
        AgentGroup,
        AgentProperties,
        WorkFlowProperties,
        TaskProperties,
        WorkFlowItemProperties,
        ItemPermissions,
        SystemPermissions,
        ApiPermissions,
        Exclusion,
        GeneralEvent,
        ExecutionEvent,
        ServerProperties,
        Constant,
        BPASystem,
        WorkflowItem,
        WorkflowWaitItem,
        WorkflowCondition,
        WorkflowLink,
        Variable,
        Package,

        FOLDER = Folder,
        TASK = Task,
        PROCESS = Process,
        TRIGGER = Trigger,
        WORKFLOW = Workflow,
        AGENT = Agent,
        WORKFLOW_PROPERTIES = WorkFlowProperties,
        WORK_FLOW_PROPERTIES = WorkFlowProperties,
        TASK_PROPERTIES = TaskProperties,
        WORKFLOW_ITEM_PROPERTIES = WorkFlowItemProperties,
        /// <summary>
        /// Conditions are stored as triggers.
        /// </summary>
        AppEventCondition = Trigger,
    }
}
