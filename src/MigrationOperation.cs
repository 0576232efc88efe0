/*
 * Declares the contract an import routine relies on and a bit-flag enumeration of stored tables.
 * IImportHelper provides a locally unique name within a folder, a permission check, and composite
 * task or workflow properties built from IDs plus a caller-supplied prototype. Tables members can
 * be OR-combined to name several tables in one value.
 */
using System;
using System.Data.SqlClient;
using System.Security.Cryptography;
using MySql.Data.MySqlClient;
using Oracle.ManagedDataAccess.Client;

using AutoMate.Constructs.v10;
using AutoMate.BPAServer.DataManager.v10;
using AutoMate.BPAServer.DataManager;

namespace AutoMate.BPAServer.Migration.v10
{
    public interface IImportHelper
    {
        string FindLocallyUniqueName(string FolderID, string ConstructName, ConstructType ConstructType);
        bool ValidateOperation(ObjectConstruct Construct, string UserID, ItemPermissionType Operation);
        TaskPropertiesConstruct GetCompositeTaskProperties(string TaskID, string AgentID, string WorkflowID, string ServerID, TaskPropertiesConstruct Prototype);
        WorkflowPropertiesConstruct GetCompositeWorkflowProperties(string WorkflowID, string ServerID, WorkflowPropertiesConstruct Prototype);
    }

    /// <summary>
    /// Each member is a distinct power of two, so Folders | Tasks gives 0x3 and HasFlag tests
    /// membership; with [Flags], ToString lists the combined names.
    /// </summary>
    [Flags]
    public enum Tables
    {
        Folders = 0x1,
        Tasks = 0x2,
        Processes = 0x4,
        Workflows = 0x8,
        Triggers = 0x10,
        Users = 0x20,
        UserGroups = 0x40,
        Agents = 0x80,
        AgentGroups = 0x100,
        AgentProperties = 0x200,
        WorkflowProperties = 0x400,
        TaskProperties = 0x800,
        ItemPermissions = 0x1000,
        SystemPermissions = 0x2000,
        GeneralEvents = 0x4000,
        ExecutionEvents = 0x8000,
        WorkflowItemProperties = 0x10000,
        ServerProperties = 0x20000,
        Exclusions = 0x40000,
        ApiPermissions = 0x80000,
    }
}
