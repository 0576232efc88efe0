using System;

namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// An entry of the version 9 execution log: one run of a construct on an agent.
    /// </summary>
    public class ExecutionEventConstruct : ObjectConstruct
    {
        public ExecutionEventConstruct()
        {
            Type = v10.ConstructType.ExecutionEvent;
        }

        public string AgentID { get; set; }

        public string ConstructID { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public string InstanceID { get; set; }

        public int ResultCode { get; set; }

        public string ResultText { get; set; }
    }
}
