namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// A version 8 agent: a machine that runs tasks.
    /// </summary>
    public class AgentConstruct : AutomationConstruct
    {
        public AgentConstruct()
        {
            Type = v10.ConstructType.Agent;
        }

        public string IDWhenLastConnected { get; set; }

        public int AgentType { get; set; }

        public string MachineNameWhenLastConnected { get; set; }
    }
}
