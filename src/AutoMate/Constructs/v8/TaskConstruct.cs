namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// A version 8 task: its script (AML) and, when loaded with it, its properties.
    /// </summary>
    public class TaskConstruct : AutomationConstruct
    {
        public TaskConstruct()
        {
            Type = v10.ConstructType.Task;
        }

        public string AML { get; set; }

        public TaskPropertiesConstruct TaskProperties { get; set; }
    }
}
