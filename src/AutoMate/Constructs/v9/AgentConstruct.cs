namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 agent: a machine that runs tasks.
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
