namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 task: its script (AML) and, when loaded with it, its properties.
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
