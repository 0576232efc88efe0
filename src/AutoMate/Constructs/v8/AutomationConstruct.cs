using System;
using System.Collections;
using System.Xml.Serialization;

namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// Base of the version 8 records that run or are edited by users: run state, audit dates and
    /// exclusions.
    /// </summary>
    public class AutomationConstruct : ObjectConstruct
    {
        public AutomationConstruct()
        {
            ExclusionSchedules = new ArrayList();
        }

        public int CompletionState { get; set; }

        public string CreatedBy { get; set; }

        public DateTime CreatedOn { get; set; }

        public bool Empty { get; set; }

        public bool Enabled { get; set; }

        public DateTime EndedOn { get; set; }

        public DateTime ModifiedOn { get; set; }

        public string Notes { get; set; }

        public bool Removed { get; set; }

        public int ResultCode { get; set; }

        public string ResultText { get; set; }

        public DateTime StartedOn { get; set; }

        public int Version { get; set; }

        public DateTime VersionDate { get; set; }

        /// <summary>
        /// Holds the ExcludeSchedule entries of the record.
        /// </summary>
        [XmlArrayItem(typeof(ExcludeSchedule))]
        public ArrayList ExclusionSchedules { get; set; }
    }
}
