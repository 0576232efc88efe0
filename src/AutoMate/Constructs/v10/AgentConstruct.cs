/*
 * Describes an agent by its type and by the ID and machine name kept from its last connection.
 */
namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A machine that runs tasks.
    /// </summary>
    public class AgentConstruct : AutomationConstruct
    {
        public AgentConstruct()
        {
            // Without this line, Type stays Folder, the enum default.
            Type = ConstructType.Agent;
        }

        public string IDWhenLastConnected { get; set; }

        public int AgentType { get; set; }

        public string MachineNameWhenLastConnected { get; set; }
    }
}
