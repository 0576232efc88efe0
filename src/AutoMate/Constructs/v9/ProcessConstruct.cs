namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 process: a command line run by an agent.
    /// </summary>
    public class ProcessConstruct : AutomationConstruct
    {
        public ProcessConstruct()
        {
            Type = v10.ConstructType.Process;
        }

        public string CommandLine { get; set; }
    }
}
