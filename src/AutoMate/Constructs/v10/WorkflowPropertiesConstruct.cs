/*
 * Holds a workflow's default agent, error notification settings and constants. Each of the two
 * settings groups pairs a Specified flag with an InheritancePath string. The constant list starts
 * empty.
 */
using System.Collections.Generic;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// Defaults of a workflow (ParentID is the workflow): default agent, error notification and
    /// constants.
    /// </summary>
    public class WorkflowPropertiesConstruct : AutomationConstruct
    {
        public WorkflowPropertiesConstruct()
        {
            Type = ConstructType.WorkFlowProperties;
            // Starts empty so a new record has no constants rather than a null list.
            Constants = new List<ConstantConstruct>();
        }

        public string DefaultAgentID { get; set; }

        /// <summary>
        /// The flag and the inheritance path are separate fields; neither is derived from the other
        /// or from DefaultAgentID.
        /// </summary>
        public bool DefaultAgentPropertiesSpecified { get; set; }

        public string DefaultAgentPropertiesInheritancePath { get; set; }

        public string ErrorNotifyEmailToAddress { get; set; }

        public string ErrorNotifyEmailFromAddress { get; set; }

        public string ErrorRunTaskName { get; set; }

        public bool ErrorNotificationPropertiesSpecified { get; set; }

        public string ErrorNotificationPropertiesInheritancePath { get; set; }

        public List<ConstantConstruct> Constants { get; set; }
    }
}
