/*
 * Gives the twelve trigger kinds version 9 names. Each is a const alias of the v10.TriggerType
 * member with the same name, so TriggerType.Schedule and v10.TriggerType.Schedule compare equal.
 * The subclass constructors set TriggerType from the v10 members directly.
 */
namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// The version 9 names of the trigger kinds. Each is the shared version 10 value.
    /// </summary>
    public static class TriggerType
    {
        /// <summary>
        /// Being const, each alias can serve as a switch case label on
        /// TriggerConstruct.TriggerType.
        /// </summary>
        public const v10.TriggerType EventLog = v10.TriggerType.EventLog;
        public const v10.TriggerType File = v10.TriggerType.File;
        public const v10.TriggerType Idle = v10.TriggerType.Idle;
        public const v10.TriggerType Key = v10.TriggerType.Key;
        public const v10.TriggerType Performance = v10.TriggerType.Performance;
        public const v10.TriggerType Process = v10.TriggerType.Process;
        public const v10.TriggerType Schedule = v10.TriggerType.Schedule;
        public const v10.TriggerType Service = v10.TriggerType.Service;
        public const v10.TriggerType SNMP = v10.TriggerType.SNMP;
        public const v10.TriggerType Startup = v10.TriggerType.Startup;
        public const v10.TriggerType Window = v10.TriggerType.Window;
        public const v10.TriggerType WMI = v10.TriggerType.WMI;
    }
}
