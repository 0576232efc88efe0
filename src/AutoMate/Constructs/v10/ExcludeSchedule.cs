using System;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// The legacy exclusion shape an older package may still carry in an exclusion list. It has
    /// no ID and no owner; ExclusionPeriod.FromExcludeSchedule turns it into an ExclusionPeriod.
    /// </summary>
    public class ExcludeSchedule
    {
        public int Type { get; set; }

        public int Day { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string HolidayCountry { get; set; }

        public int Frequency { get; set; }

        public int Scalar { get; set; }

        public int Weeks { get; set; }

        public int Months { get; set; }
    }
}
