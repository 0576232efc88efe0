using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// An export package: the exported objects with their properties and permissions.
    /// </summary>
    public class PackageConstruct1000 : ObjectConstruct
    {
        public PackageConstruct1000()
        {
            Type = ConstructType.Package;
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

        /// <summary>
        /// Reads a package from its XML. Throws when the XML is not a version 10 package (for
        /// example a version 9 package, whose root element differs).
        /// </summary>
        public PackageConstruct1000 DeserializeFromXml(string Xml)
        {
            XmlSerializer Serializer = new XmlSerializer(typeof(PackageConstruct1000));
            using (StringReader Reader = new StringReader(Xml))
            {
                return (PackageConstruct1000)Serializer.Deserialize(Reader);
            }
        }
    }
}
