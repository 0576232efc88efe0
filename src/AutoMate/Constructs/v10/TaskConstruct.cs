namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A task: its script (AML) and, when loaded with it, its properties.
    /// </summary>
    public class TaskConstruct : AutomationConstruct
    {
        public TaskConstruct()
        {
            Type = ConstructType.Task;
        }

        public string AML { get; set; }

        public TaskPropertiesConstruct TaskProperties { get; set; }
    }
}
