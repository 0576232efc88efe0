/*
 * Defines one subclass of TriggerConstruct per kind of condition, each adding only its own
 * settings. Every constructor first runs the TriggerConstruct constructor, which sets Type to
 * Trigger, and then stamps its own TriggerType, so a newly built instance already reports its
 * kind. ScheduleTriggerConstruct and WindowTriggerConstruct also create their lists empty. All
 * other members keep their defaults until set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// Fires on an event log entry.
    /// </summary>
    public class EventLogTriggerConstruct : TriggerConstruct
    {
        public EventLogTriggerConstruct()
        {
            // Assigned after the base constructor has run, so this value, not the enum's default,
            // is what a new instance carries. A caller or serializer can still overwrite it.
            TriggerType = v10.TriggerType.EventLog;
        }

        public string LogType { get; set; }

        public string EventSource { get; set; }

        public int EventType { get; set; }

        public string EventCategory { get; set; }

        public string EventDescription { get; set; }
    }

    /// <summary>
    /// Fires on changes in a folder.
    /// </summary>
    public class FileTriggerConstruct : TriggerConstruct
    {
        public FileTriggerConstruct()
        {
            TriggerType = v10.TriggerType.File;
        }

        public string Folder { get; set; }

        public bool SubFolders { get; set; }

        public bool WaitForAccess { get; set; }

        /// <summary>
        /// A bare integer. This class fixes no unit for it.
        /// </summary>
        public int PollingInterval { get; set; }

        public bool FileAdded { get; set; }

        public bool FileRemoved { get; set; }

        public bool FileModified { get; set; }

        /// <summary>
        /// FileCount, FileSize and FolderSize are int, so each tops out at int.MaxValue
        /// (2,147,483,647).
        /// </summary>
        public int FileCount { get; set; }

        public int FileSize { get; set; }

        public int FolderSize { get; set; }

        public string Include { get; set; }

        /// <summary>
        /// Here Exclude is a string. In ProcessTriggerConstruct and ServiceTriggerConstruct it is a
        /// bool, and in ScheduleTriggerConstruct it is a list, so code reading Exclude must know
        /// which subclass it holds.
        /// </summary>
        public string Exclude { get; set; }

        public int UserMode { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Domain { get; set; }
    }

    /// <summary>
    /// Fires when the machine has been idle for a while.
    /// </summary>
    public class IdleTriggerConstruct : TriggerConstruct
    {
        public IdleTriggerConstruct()
        {
            TriggerType = v10.TriggerType.Idle;
        }

        /// <summary>
        /// Delay and Measure are separate integers. This class does not combine them into one
        /// duration.
        /// </summary>
        public int Delay { get; set; }

        public int Measure { get; set; }
    }

    /// <summary>
    /// Fires on a keystroke combination.
    /// </summary>
    public class KeyTriggerConstruct : TriggerConstruct
    {
        public KeyTriggerConstruct()
        {
            TriggerType = v10.TriggerType.Key;
        }

        public int KeyType { get; set; }

        /// <summary>
        /// Kept as one string, with KeyType as a separate integer beside it.
        /// </summary>
        public string Keys { get; set; }

        public bool EraseText { get; set; }

        public bool PassThrough { get; set; }

        public string Process { get; set; }

        public bool Foreground { get; set; }
    }

    /// <summary>
    /// Fires when a performance counter crosses a threshold.
    /// </summary>
    public class PerformanceTriggerConstruct : TriggerConstruct
    {
        public PerformanceTriggerConstruct()
        {
            TriggerType = v10.TriggerType.Performance;
        }

        public string CategoryName { get; set; }

        public string CounterName { get; set; }

        public string InstanceName { get; set; }

        public string MachineName { get; set; }

        public int Operator { get; set; }

        public int Amount { get; set; }

        public int TimePeriod { get; set; }

        public int TimePeriodUnit { get; set; }

        public bool AnyProcessInApplication { get; set; }

        public bool AnyThreadInProcess { get; set; }

        public bool AnyThreadInstanceInApplication { get; set; }

        /// <summary>
        /// Stored alongside TimePeriod and TimePeriodUnit. Nothing in this class keeps the three in
        /// step.
        /// </summary>
        public string TimePeriodString { get; set; }
    }

    /// <summary>
    /// Fires when a process starts or ends.
    /// </summary>
    public class ProcessTriggerConstruct : TriggerConstruct
    {
        public ProcessTriggerConstruct()
        {
            TriggerType = v10.TriggerType.Process;
        }

        public int Action { get; set; }

        public string ProcessName { get; set; }

        /// <summary>
        /// A bool here, unlike the list of the same name in ScheduleTriggerConstruct.
        /// </summary>
        public bool Exclude { get; set; }

        public bool TriggerOnce { get; set; }

        public bool Started { get; set; }
    }

    /// <summary>
    /// Fires on a schedule; Exclude lists the periods in which it does not fire.
    /// </summary>
    public class ScheduleTriggerConstruct : TriggerConstruct
    {
        public ScheduleTriggerConstruct()
        {
            TriggerType = v10.TriggerType.Schedule;
            // Starts as an empty ArrayList rather than null. Because the list is untyped, the
            // XmlArrayItem attribute on Exclude is what tells XmlSerializer its items are
            // ExcludeSchedule, and an item of any other type cannot be serialized.
            Exclude = new ArrayList();
        }

        public int ScheduleType { get; set; }

        public bool Possible { get; set; }

        /// <summary>
        /// DateTime is a value type, so an unset date here, in StartTime, End or LastLaunchDate
        /// reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime NextLaunchDate { get; set; }

        public int Frequency { get; set; }

        public int MonthInterval { get; set; }

        public int Measure { get; set; }

        public DateTime StartTime { get; set; }

        public int OnTaskLate { get; set; }

        public int Reschedule { get; set; }

        public DateTime End { get; set; }

        public DateTime LastLaunchDate { get; set; }

        public int Day { get; set; }

        public int Month { get; set; }

        public string HolidayList { get; set; }

        /// <summary>
        /// Holds ExcludeSchedule entries.
        /// </summary>
        [XmlArrayItem(typeof(ExcludeSchedule))]
        public ArrayList Exclude { get; set; }
    }

    /// <summary>
    /// Fires when a service starts or stops.
    /// </summary>
    public class ServiceTriggerConstruct : TriggerConstruct
    {
        public ServiceTriggerConstruct()
        {
            TriggerType = v10.TriggerType.Service;
        }

        public int Action { get; set; }

        public string ServiceName { get; set; }

        /// <summary>
        /// Same shape as the Action, Exclude and Started fields of ProcessTriggerConstruct, but
        /// keyed by ServiceName instead of ProcessName.
        /// </summary>
        public bool Exclude { get; set; }

        public bool Started { get; set; }
    }

    /// <summary>
    /// Fires on an SNMP trap.
    /// </summary>
    public class SNMPTriggerConstruct : TriggerConstruct
    {
        public SNMPTriggerConstruct()
        {
            TriggerType = v10.TriggerType.SNMP;
        }

        /// <summary>
        /// IPStart and IPEnd are strings. This class neither parses them nor checks their order.
        /// </summary>
        public string IPStart { get; set; }

        public string IPEnd { get; set; }

        public string Community { get; set; }

        public string Enterprise { get; set; }

        public int GenericType { get; set; }

        public int SpecificType { get; set; }

        public bool OIDStringNotation { get; set; }

        public bool TimetickStringNotation { get; set; }
    }

    /// <summary>
    /// Fires when the service starts or a user logs on.
    /// </summary>
    public class StartupTriggerConstruct : TriggerConstruct
    {
        public StartupTriggerConstruct()
        {
            TriggerType = v10.TriggerType.Startup;
        }

        public bool ServiceStarts { get; set; }

        /// <summary>
        /// A bool flag alongside ServiceStarts, not a user name.
        /// </summary>
        public bool User { get; set; }
    }

    /// <summary>
    /// Fires on a window event; WindowControl lists the controls the window must contain.
    /// </summary>
    public class WindowTriggerConstruct : TriggerConstruct
    {
        public WindowTriggerConstruct()
        {
            TriggerType = v10.TriggerType.Window;
            // The property shares its name with its element type. In List<WindowControl> the name
            // still means the type, because a type argument is looked up as a type, not as a
            // member.
            WindowControl = new List<WindowControl>();
        }

        public int Action { get; set; }

        public int Delay { get; set; }

        public string Title { get; set; }

        public string Class { get; set; }

        public int Handle { get; set; }

        public bool HoldFocus { get; set; }

        public bool TriggerOnce { get; set; }

        public bool ChildWindow { get; set; }

        public bool ContainsControls { get; set; }

        public bool CheckTitle { get; set; }

        public bool CheckClass { get; set; }

        /// <summary>
        /// CheckTitle, CheckClass and CheckHandle pair with Title, Class and Handle, much as the
        /// Check flags in WindowControl pair with that class's own fields.
        /// </summary>
        public bool CheckHandle { get; set; }

        public string WindowParams { get; set; }

        public List<WindowControl> WindowControl { get; set; }
    }

    /// <summary>
    /// Fires on the result of a WMI query.
    /// </summary>
    public class WMITriggerConstruct : TriggerConstruct
    {
        public WMITriggerConstruct()
        {
            TriggerType = v10.TriggerType.WMI;
        }

        public string MachineName { get; set; }

        public string Namespace { get; set; }

        public string WQLQuery { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The only member among these triggers whose name states its unit.
        /// </summary>
        public int IntervalInSeconds { get; set; }
    }
}
