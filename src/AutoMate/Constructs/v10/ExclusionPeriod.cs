using System;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A period in which the owning construct (ConstructID) must not run.
    /// </summary>
    public class ExclusionPeriod : ObjectConstruct
    {
        public ExclusionPeriod()
        {
            Type = ConstructType.Exclusion;
        }

        public string ConstructID { get; set; }

        public int Day { get; set; }

        public DateTime EndTime { get; set; }

        public int Frequency { get; set; }

        public string HolidayCountry { get; set; }

        public int Months { get; set; }

        public int Scalar { get; set; }

        public int ScheduleType { get; set; }

        /// <summary>
        /// The kind of the owning construct.
        /// </summary>
        public ConstructType SourceType { get; set; }

        public DateTime StartTime { get; set; }

        public int Weeks { get; set; }

        public string RemoveID { get; set; }

        /// <summary>
        /// Builds an exclusion period from a legacy schedule: the old Type becomes ScheduleType and
        /// SourceType is Exclusion. The owner (ConstructID) is left for the caller to set.
        /// </summary>
        public static ExclusionPeriod FromExcludeSchedule(ExcludeSchedule Schedule)
        {
            if (Schedule == null)
                return null;

            ExclusionPeriod TempExclusionPeriod = new ExclusionPeriod();

            TempExclusionPeriod.ScheduleType = Schedule.Type;
            TempExclusionPeriod.Day = Schedule.Day;
            TempExclusionPeriod.StartTime = Schedule.StartTime;
            TempExclusionPeriod.EndTime = Schedule.EndTime;
            TempExclusionPeriod.HolidayCountry = Schedule.HolidayCountry;
            TempExclusionPeriod.Frequency = Schedule.Frequency;
            TempExclusionPeriod.Scalar = Schedule.Scalar;
            TempExclusionPeriod.Weeks = Schedule.Weeks;
            TempExclusionPeriod.Months = Schedule.Months;
            TempExclusionPeriod.SourceType = ConstructType.Exclusion;

            return TempExclusionPeriod;
        }
    }
}
