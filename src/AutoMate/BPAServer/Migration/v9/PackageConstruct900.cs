/*
 * Holds a version 9 package as XmlSerializer builds it when ImportManager.ConvertXmlToPackage
 * reads the exported XML, with one list per kind of object. The serializer first calls the
 * parameterless constructor and then fills whichever lists the XML contains.
 */
using System.Collections.Generic;
using AutoMate.Constructs.v9;

namespace AutoMate.BPAServer.Migration.v9
{
    /// <summary>
    /// A version 9 export package: the exported objects with their properties and permissions.
    /// Its XML root element is PackageConstruct900.
    /// </summary>
    public class PackageConstruct900
    {
        /// <summary>
        /// Starts every list empty, so an element missing from the XML leaves an empty list rather
        /// than null, and callers can loop over all nine lists without null checks.
        /// </summary>
        public PackageConstruct900()
        {
            Folders = new List<FolderConstruct>();
            ItemPermissions = new List<ItemPermissionsConstruct>();
            TaskProperties = new List<TaskPropertiesConstruct>();
            Tasks = new List<TaskConstruct>();
            Triggers = new List<TriggerConstruct>();
            WorkFlowProperties = new List<WorkflowPropertiesConstruct>();
            WorkflowItemProperties = new List<WorkflowItemPropertiesConstruct>();
            WorkFlows = new List<WorkFlowConstruct>();
            Processes = new List<ProcessConstruct>();
        }

        public List<FolderConstruct> Folders { get; set; }

        public List<ItemPermissionsConstruct> ItemPermissions { get; set; }

        public List<TaskPropertiesConstruct> TaskProperties { get; set; }

        public List<TaskConstruct> Tasks { get; set; }

        public List<TriggerConstruct> Triggers { get; set; }

        public List<WorkflowPropertiesConstruct> WorkFlowProperties { get; set; }

        public List<WorkflowItemPropertiesConstruct> WorkflowItemProperties { get; set; }

        public List<WorkFlowConstruct> WorkFlows { get; set; }

        public List<ProcessConstruct> Processes { get; set; }
    }
}
