namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// A version 8 process: a command line run by an agent.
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
