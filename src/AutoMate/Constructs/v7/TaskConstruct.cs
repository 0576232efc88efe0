namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// A version 7 task and its properties. The store keeps the script (AML) apart from the task
    /// row; the caller fills AML in from the data manager's GetSteps.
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
