/*
 * Holds a workflow's defaults in two groups, default agent and error notification, each with a
 * Specified flag and an InheritancePath string. It also has a Constants list, which the
 * constructor creates empty. All other members start unset.
 */
using System.Collections.Generic;

namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// Version 8 defaults of a workflow (ParentID is the workflow).
    /// </summary>
    public class WorkflowPropertiesConstruct : AutomationConstruct
    {
        public WorkflowPropertiesConstruct()
        {
            Type = v10.ConstructType.WorkFlowProperties;
            Constants = new List<ConstantConstruct>();
        }

        public string DefaultAgentID { get; set; }

        public bool DefaultAgentPropertiesSpecified { get; set; }

        public string DefaultAgentPropertiesInheritancePath { get; set; }

        public string ErrorNotifyEmailToAddress { get; set; }

        public string ErrorNotifyEmailFromAddress { get; set; }

        public string ErrorRunTaskName { get; set; }

        public bool ErrorNotificationPropertiesSpecified { get; set; }

        public string ErrorNotificationPropertiesInheritancePath { get; set; }

        /// <summary>
        /// Not null on a new record, though a caller may still assign null.
        /// </summary>
        public List<ConstantConstruct> Constants { get; set; }
    }
}
