using System;
using AutoMate.Constructs.v10;

namespace AutoMate.BPAServer.DataManager
{
    /// <summary>
    /// The tables of a store, the same for versions 7 to 10: one table per record kind with the
    /// columns ID (key), ParentID, Name, ConstructID (only where a kind belongs to another
    /// construct) and RecordXml (the record serialized as XML); a bpasystem table holding the
    /// schema version; and, in version 7 stores only, a Steps table holding each task's AML.
    /// </summary>
    public static class StoreLayout
    {
        public const string SystemTable = "bpasystem";
        public const string StepsTable = "Steps";

        public const string IDColumn = "ID";
        public const string ParentIDColumn = "ParentID";
        public const string NameColumn = "Name";
        public const string ConstructIDColumn = "ConstructID";
        public const string RecordColumn = "RecordXml";
        public const string SchemaVersionColumn = "SchemaVersion";
        public const string TaskIDColumn = "TaskID";
        public const string AmlColumn = "AML";

        /// <summary>
        /// Every record table, in the order of the migration's Tables enum, then the constants.
        /// </summary>
        public static readonly string[] RecordTables =
        {
            "Folders", "Tasks", "Processes", "Workflows", "Triggers", "Users", "UserGroups", "Agents",
            "AgentGroups", "AgentProperties", "WorkflowProperties", "TaskProperties", "ItemPermissions",
            "SystemPermissions", "GeneralEvents", "ExecutionEvents", "WorkflowItemProperties",
            "ServerProperties", "Exclusions", "ApiPermissions", "Constants"
        };

        /// <summary>
        /// The table that holds records of the given kind.
        /// </summary>
        public static string TableFor(ConstructType Type)
        {
            // The enum's upper-case aliases share these values, so each kind is listed once.
            switch (Type)
            {
                case ConstructType.Folder: return "Folders";
                case ConstructType.Task: return "Tasks";
                case ConstructType.Process: return "Processes";
                case ConstructType.Workflow: return "Workflows";
                case ConstructType.Trigger: return "Triggers";
                case ConstructType.User: return "Users";
                case ConstructType.Role: return "UserGroups";
                case ConstructType.Agent: return "Agents";
                case ConstructType.AgentGroup: return "AgentGroups";
                case ConstructType.AgentProperties: return "AgentProperties";
                case ConstructType.WorkFlowProperties: return "WorkflowProperties";
                case ConstructType.TaskProperties: return "TaskProperties";
                case ConstructType.ItemPermissions: return "ItemPermissions";
                case ConstructType.SystemPermissions: return "SystemPermissions";
                case ConstructType.GeneralEvent: return "GeneralEvents";
                case ConstructType.ExecutionEvent: return "ExecutionEvents";
                case ConstructType.WorkFlowItemProperties: return "WorkflowItemProperties";
                case ConstructType.ServerProperties: return "ServerProperties";
                case ConstructType.Exclusion: return "Exclusions";
                case ConstructType.ApiPermissions: return "ApiPermissions";
                case ConstructType.Constant: return "Constants";
                default:
                    throw new ArgumentException("No table holds records of kind " + Type + ".", "Type");
            }
        }

        /// <summary>
        /// True for the tables whose records belong to another construct and so carry its ID in
        /// the ConstructID column.
        /// </summary>
        public static bool HasConstructID(string Table)
        {
            return Table == "ItemPermissions" || Table == "Exclusions";
        }
    }
}
