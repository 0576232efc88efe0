/*
 * Records one general log entry. EventType and StatusType are int codes, and an unset
 * EventDateTime holds DateTime.MinValue rather than null.
 */
using System;

namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// An entry of the version 8 general event log.
    /// </summary>
    public class GeneralEventConstruct : ObjectConstruct
    {
        public GeneralEventConstruct()
        {
            Type = v10.ConstructType.GeneralEvent;
        }

        public string Data { get; set; }

        public DateTime EventDateTime { get; set; }

        public string EventText { get; set; }

        public int EventType { get; set; }

        public string PrimaryConstructID { get; set; }

        public int StatusType { get; set; }

        public string UserID { get; set; }
    }
}
