/*
 * Holds a node's or a workflow's settings: distribution, error causes and on-error handling, each
 * flagged by its own Specified bool, plus one bool per failure kind for agents, agent subsets,
 * tasks and triggers. The constructor sets only the kind. Every flag starts false, the counts at
 * zero and the ID strings at null.
 */
namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// Version 8 settings of one workflow node or of a whole workflow (ParentID is the owner):
    /// agent distribution and which failures count as errors.
    /// </summary>
    public class WorkflowItemPropertiesConstruct : AutomationConstruct
    {
        public WorkflowItemPropertiesConstruct()
        {
            Type = v10.ConstructType.WorkFlowItemProperties;
        }

        public bool AgentDisabled { get; set; }

        public bool AgentGroupDisabled { get; set; }

        public bool AgentGroupEmpty { get; set; }

        public bool AgentGroupSubsetErrors { get; set; }

        public bool AgentIncompatible { get; set; }

        public bool AgentStaging { get; set; }

        public bool AgentUnavailable { get; set; }

        /// <summary>
        /// A string reference only. Nothing here checks it against a condition record.
        /// </summary>
        public string ConditionID { get; set; }

        public bool DistributionPropertiesSpecified { get; set; }

        public int DistributionType { get; set; }

        public bool ErrorCausesPropertiesSpecified { get; set; }

        /// <summary>
        /// ErrorsCount and ErrorsPercentage are separate integers. This class does not limit the
        /// percentage to 0 through 100.
        /// </summary>
        public int ErrorsCount { get; set; }

        public int ErrorsPercentage { get; set; }

        public bool FailWorkflow { get; set; }

        /// <summary>
        /// A plain string. Nothing in this class updates it when an agent is picked.
        /// </summary>
        public string LastRoundRobinAgentID { get; set; }

        public int OnErrorAction { get; set; }

        public bool OnErrorPropertiesSpecified { get; set; }

        public bool SubsetAgentDisabled { get; set; }

        public bool SubsetAgentIncompatible { get; set; }

        public bool SubsetAgentStaging { get; set; }

        public bool SubsetAgentUnavailable { get; set; }

        public bool TaskAborted { get; set; }

        public bool TaskDisabled { get; set; }

        public bool TaskRuntimeFailure { get; set; }

        public bool TaskStopped { get; set; }

        public bool TaskTimedOut { get; set; }

        public bool TaskUnbuilt { get; set; }

        public bool TriggerDisabled { get; set; }

        public bool TriggerEvaluationFailure { get; set; }

        public bool TriggerStopped { get; set; }

        public bool TriggerTimedOut { get; set; }

        public bool TriggerUnbuilt { get; set; }
    }
}
