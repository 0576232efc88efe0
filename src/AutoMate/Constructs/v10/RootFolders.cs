namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// The root folder of all tasks.
    /// </summary>
    public static class TasksConstruct
    {
        public const string Guid = "{E893A7FD-2758-4315-9181-93F8728332E5}";
    }

    /// <summary>
    /// The root folder of all conditions (triggers).
    /// </summary>
    public static class TriggersConstruct
    {
        public const string Guid = "{5B00CA35-3EFB-41ea-95C0-D8B50B9BFA9F}";
    }

    /// <summary>
    /// The root folder of all processes.
    /// </summary>
    public static class ProcessesConstruct
    {
        public const string Guid = "{8E19BEB0-9625-4810-AF6E-5EAD7069E83C}";
    }

    /// <summary>
    /// The root folder of all workflows.
    /// </summary>
    public static class WorkflowsConstruct
    {
        public const string Guid = "{589D12C2-1282-4466-B7E3-FE547509AF31}";
    }
}
