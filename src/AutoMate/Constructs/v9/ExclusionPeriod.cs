/*
 * Stores an exclusion as a record of its own, with an ID and the owning construct's ID.
 * ExcludeSchedule lacks both, and ScheduleTriggerConstruct.Exclude may hold either shape.
 */
using System;

namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A period in which the owning construct (ConstructID) must not run.
    /// </summary>
    public class ExclusionPeriod : ObjectConstruct
    {
        public ExclusionPeriod()
        {
            Type = v10.ConstructType.Exclusion;
        }

        public string ConstructID { get; set; }

        public int Day { get; set; }

        public DateTime EndTime { get; set; }

        public int Frequency { get; set; }

        public string HolidayCountry { get; set; }

        public int Months { get; set; }

        public int Scalar { get; set; }

        /// <summary>
        /// ObjectConstruct.Type already holds the record kind. The int schedule kind that
        /// ExcludeSchedule keeps in its Type property sits here as ScheduleType.
        /// </summary>
        public int ScheduleType { get; set; }

        public v10.ConstructType SourceType { get; set; }

        public DateTime StartTime { get; set; }

        public int Weeks { get; set; }

        public string RemoveID { get; set; }
    }
}
