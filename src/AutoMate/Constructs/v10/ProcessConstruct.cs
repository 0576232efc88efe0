namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A process: a command line run by an agent.
    /// </summary>
    public class ProcessConstruct : AutomationConstruct
    {
        public ProcessConstruct()
        {
            Type = ConstructType.Process;
        }

        public string CommandLine { get; set; }
    }
}
