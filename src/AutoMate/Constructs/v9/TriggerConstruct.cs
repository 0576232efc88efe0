/*
 * Base of all trigger kinds. The XmlInclude list lets XmlSerializer write and read any of the
 * twelve subclasses through a TriggerConstruct reference, naming the subclass in xsi:type. A
 * subclass left off the list makes serializing through a base reference fail.
 */
using System.Xml.Serialization;

namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 condition (trigger): the fields every kind shares. TriggerType tells which
    /// subclass carries the kind's own fields.
    /// </summary>
    [XmlInclude(typeof(EventLogTriggerConstruct))]
    [XmlInclude(typeof(FileTriggerConstruct))]
    [XmlInclude(typeof(IdleTriggerConstruct))]
    [XmlInclude(typeof(KeyTriggerConstruct))]
    [XmlInclude(typeof(PerformanceTriggerConstruct))]
    [XmlInclude(typeof(ProcessTriggerConstruct))]
    [XmlInclude(typeof(ScheduleTriggerConstruct))]
    [XmlInclude(typeof(ServiceTriggerConstruct))]
    [XmlInclude(typeof(SNMPTriggerConstruct))]
    [XmlInclude(typeof(StartupTriggerConstruct))]
    [XmlInclude(typeof(WindowTriggerConstruct))]
    [XmlInclude(typeof(WMITriggerConstruct))]
    public class TriggerConstruct : AutomationConstruct
    {
        public TriggerConstruct()
        {
            // Subclass constructors run after this one and set TriggerType. A plain
            // TriggerConstruct keeps the enum's default TriggerType.
            Type = v10.ConstructType.Trigger;
        }

        public string AssociatedTaskID { get; set; }

        public v10.TriggerType TriggerType { get; set; }

        public int TriggerAfter { get; set; }

        public string InstanceID { get; set; }

        public bool Wait { get; set; }

        public bool IgnoreExistingCondition { get; set; }

        public int Timeout { get; set; }

        /// <summary>
        /// Timeout and TimeoutUnit are plain ints with no check here, so zero or negative values
        /// are stored as given.
        /// </summary>
        public int TimeoutUnit { get; set; }
    }
}
