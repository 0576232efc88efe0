using System;

namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// An exclusion schedule kept inside the owning construct's list, with no ID
    /// and no owner of its own.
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
