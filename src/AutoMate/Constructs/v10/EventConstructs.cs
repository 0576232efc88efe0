using System;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// An entry of the general event log.
    /// </summary>
    public class GeneralEventConstruct : ObjectConstruct
    {
        public GeneralEventConstruct()
        {
            Type = ConstructType.GeneralEvent;
        }

        public string Data { get; set; }

        public DateTime EventDateTime { get; set; }

        public string EventText { get; set; }

        public int EventType { get; set; }

        public string PrimaryConstructID { get; set; }

        public int StatusType { get; set; }

        public string UserID { get; set; }
    }

    /// <summary>
    /// An entry of the execution log: one run of a construct on an agent.
    /// </summary>
    public class ExecutionEventConstruct : ObjectConstruct
    {
        public ExecutionEventConstruct()
        {
            Type = ConstructType.ExecutionEvent;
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
