/*
 * Imports exported automation packages (folders, tasks, triggers, processes and workflows, with
 * their permissions and property records) into the server store over two calls. A first call with
 * an empty conflict list only detects ID and name clashes and returns one conflict entry per
 * construct. A second call, carrying those entries with resolutions chosen, writes the constructs,
 * renaming, re-IDing, overwriting or skipping each as its resolution says. ImportPackages drives
 * both passes, the Detect methods serve the first and the Import methods the second. A shared
 * old-to-new ID map carries re-IDed constructs into the children and workflow items imported after
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AutoMate.Constructs.v10;
using AutoMate.BPAServer.DataManager.v10;

namespace AutoMate.BPAServer.Migration.v10
{
    /// <summary>
    /// Holds no per-request state of its own; the data manager and import helper fields must both
    /// be assigned through the setters before ImportPackages runs. If the helper is unset, its
    /// wrappers throw NotSupportedException. The Detect and Import methods catch that and turn it
    /// into a failed result.
    /// </summary>
    public class ImportManager
    {
        /// <summary>
        /// Raised by each Import method right after the main construct record is created, and
        /// before its permissions, properties and exclusions are written. Handlers receive the
        /// importing user and the session ID that ImportPackages passed in as the connection ID.
        /// </summary>
        public delegate void OnConstructImportedEvent(AutomationConstruct theConstruct, String UserID, String ConnectionID);
        public event OnConstructImportedEvent OnConstructImported;
        /// <summary>
        /// Raised at the very end of a successful ImportWorkflow, once the workflow and all its
        /// item property records are stored. It is not raised for skipped workflows or for
        /// workflows whose import failed part way.
        /// </summary>
        public delegate void OnWorkflowModifiedEvent(WorkFlowConstruct ModifiedWorkflow);
        public event OnWorkflowModifiedEvent OnWorkflowModified;

        /// <summary>
        /// Write-only injection point for the store used for every lookup, create, update and
        /// delete in this class. A null value makes any later data access throw, which the Detect
        /// and Import methods catch.
        /// </summary>
        public BPAServerDataManager DataManager
        {
            set { m_DataManager = value; }
        }

        /// <summary>
        /// Write-only injection point for the helper behind naming, rights checks and composite
        /// property lookups. Leaving it null makes the four private wrappers throw
        /// NotSupportedException.
        /// </summary>
        public IImportHelper ImportHelper
        {
            set { m_ImportHelper = value; }
        }

        /// <summary>
        /// Asks the helper for a name, for the given construct type, that does not clash within the
        /// given folder. The Detect methods store it as the conflict's NewName. RENAME and
        /// ASSIGNNEWID resolutions later apply it in the Import methods.
        /// </summary>
        private String FindLocallyUniqueName(String FolderID, String ConstructName, ConstructType ConstructType)
        {
            String Result;
            if (m_ImportHelper != null)
            {
                Result = m_ImportHelper.FindLocallyUniqueName(FolderID, ConstructName, ConstructType);
            }
            else
            {throw new NotSupportedException();}
            return Result;
        }

        /// <summary>
        /// Returns the helper's verdict on whether the user may perform the operation on the
        /// construct. The Import methods check CREATE on the incoming construct, and DELETE on the
        /// stored construct before an OVERWRITE removes it.
        /// </summary>
        private Boolean ValidateOperation(ObjectConstruct Construct, String UserID, ItemPermissionType Operation)
        {
            Boolean Result;
            if (m_ImportHelper != null)
            {
                Result = m_ImportHelper.ValidateOperation(Construct, UserID, Operation);
            }
            else
            {throw new NotSupportedException();}
            return Result;
        }

        /// <summary>
        /// Passes the lookup straight to the helper. The OVERWRITE branches of ImportTask and
        /// ImportWorkflow call it with only the first ID set and the rest null, to find the task
        /// properties record to delete.
        /// </summary>
        private TaskPropertiesConstruct GetCompositeTaskProperties(String TaskID, String AgentID, String WorkflowID, String ServerID, TaskPropertiesConstruct Prototype)
        {
            TaskPropertiesConstruct Result;
            if (m_ImportHelper != null)
            {
                Result = m_ImportHelper.GetCompositeTaskProperties(TaskID, AgentID, WorkflowID, ServerID, Prototype);
            }
            else
            { throw new NotSupportedException(); }
            return Result;
        }

        /// <summary>
        /// Same pattern as the task variant. ImportWorkflow's OVERWRITE branch uses it with only
        /// the workflow ID, to find the stored workflow properties record to delete.
        /// </summary>
        private WorkflowPropertiesConstruct GetCompositeWorkflowProperties(String WorkflowID, String ServerID, WorkflowPropertiesConstruct Prototype)
        {
            WorkflowPropertiesConstruct Result;
            if (m_ImportHelper != null)
            {
                Result = m_ImportHelper.GetCompositeWorkflowProperties(WorkflowID, ServerID, Prototype);
            }
            else
            { throw new NotSupportedException(); }
            return Result;
        }

        /// <summary>
        /// True when the construct's ParentID names a folder carried in the same package, so the
        /// construct should stay inside that imported folder. Otherwise the caller places it under
        /// the security parent for its type. Example: a task whose ParentID equals the ID of one of
        /// the package's folders returns true. A task whose ParentID is the tasks root GUID returns
        /// false unless the package itself holds a folder with that ID. The comparison is exact
        /// string equality, and the loop is linear in the package's folder count.
        /// </summary>
        private Boolean ShouldUseConstructsParentID(AutomationConstruct theConstruct, PackageConstruct1000 thePackage)
        {
            foreach(FolderConstruct theFolder in thePackage.Folders)
            {
                if (theConstruct.ParentID == theFolder.ID)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Runs one of two passes chosen by whether Request.ImportConflicts is empty. In the
        /// detection pass, each construct of each package is checked and a conflict entry is
        /// appended to the response. Nothing is written. In the import pass, the constructs are
        /// written in a fixed order: folders, tasks, triggers, processes, workflows. Workflows come
        /// last so their items can be relinked to any task, trigger or process given a new ID
        /// earlier in the same request. The first failure returns at once. Nothing here removes
        /// records already written by earlier items or packages.
        /// </summary>
        public ImportPackagesResponse ImportPackages(ImportPackagesRequest Request, String CurrentUserID, String SessionID)
        {
            //Required input Data: Request.PackagesXml, Request.FolderID, CurrentUserID
            ImportPackagesResponse Response = new ImportPackagesResponse();
            String UserID = CurrentUserID;
            String FolderID = Request.FolderID;
            // Maps an imported construct's ID to the resolved conflict for it, so each Import
            // method can find its resolution by the construct's package ID. A construct with no
            // entry is imported with a null conflict, which means a plain create.
            Dictionary<String, ImportConflict> CachedAnalysis = new Dictionary<String, ImportConflict>();

            foreach (ImportConflict Conflict in Request.ImportConflicts)
            {
                if (Conflict != null)
                {
                    // NO_CONFLICT entries are left out, so those constructs reach the Import
                    // methods with no conflict at all. Two kept entries with the same imported ID
                    // make Dictionary.Add throw ArgumentException, which is not caught in this
                    // method.
                    if (Conflict.ConflictType != ImportConflictType.NO_CONFLICT)
                        CachedAnalysis.Add(Conflict.ImportedObjectInfo.ID, Conflict);
                }
            }

            // Groups permission records by the ID of the construct they belong to. It is declared
            // outside the package loop, so the groups keep growing across all packages in the
            // request.
            Dictionary<String, List<ItemPermissionsConstruct>> Permissions = new Dictionary<String, List<ItemPermissionsConstruct>>();
            // Passed by reference to every Import method. They add the name of a construct refused
            // for lack of rights before returning false.
            List<String> NamesOfObjectsNotImported = new List<string>();
            // Shared by reference across every package and construct type in the request.
            // ImportFolder adds entries for ASSIGNNEWID. The other Import methods add entries for
            // UPDATE and ASSIGNNEWID. The loops below use it to move children under their parent's
            // new ID. ImportWorkflow uses it to relink items to re-IDed constructs. Dictionary.Add
            // throws on a second entry for the same old ID, and the Import methods' catch turns
            // that into a failed import.
            Dictionary<string, string> OldIDToNewID = new Dictionary<string, string>();

            foreach (String XmlPackage in Request.PackagesXml)
            {
                // Accepts v10 package XML or, through a fallback, v9 package XML. A null result
                // ends the request with the generic error at the bottom of this loop.
                PackageConstruct1000 Package = ConvertXmlToPackage(XmlPackage);
                if (Package != null)
                {
                    //Load the permissions into a map, where key=constructid and value = iempermissions.
                    foreach (ItemPermissionsConstruct ItemPermission in Package.ItemPermissions)
                    {
                        // Appends to an existing group or starts a new one. Example: two
                        // permission records for construct "A" in this package, plus one in an
                        // earlier package, give a list of three under "A". All three are written
                        // when "A" is imported.
                        if (Permissions.ContainsKey(ItemPermission.ConstructID) == true)
                        {
                            List<ItemPermissionsConstruct> TempPermissions = Permissions[ItemPermission.ConstructID];
                            TempPermissions.Add(ItemPermission);
                        }
                        else
                        {
                            List<ItemPermissionsConstruct> TempPermissions = new List<ItemPermissionsConstruct>();
                            TempPermissions.Add(ItemPermission);
                            Permissions.Add(ItemPermission.ConstructID, TempPermissions);
                        }
                    }

                    //If the conflict list is empty, then this is the first time importing the package.
                    if (Request.ImportConflicts.Count == 0)
                    {
                        // Detection pass for folders. Each folder is checked against
                        // Request.FolderID, the target folder, whatever ParentID the folder
                        // carries.
                        foreach (FolderConstruct Folder in Package.Folders)
                        {
                            ImportConflict Result = DetectFolderImportConflict(Folder, FolderID);
                            // An exception during detection abandons the whole request with the
                            // generic error, dropping the conflicts gathered so far. A null result
                            // would be added to the list below, but the Detect methods shown here
                            // return a non-null conflict.
                            if (Result != null && Result.ConflictType == ImportConflictType.EXCEPTION_OCCURRED)
                            {
                                Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;
                                Response.ResponseResult = false;
                                return Response;
                            }
                            else
                            {
                                // NO_CONFLICT results are added too. Sending the list back
                                // non-empty is what selects the import pass on the next call, even
                                // when nothing clashed.
                                Response.ImportConflicts.Add(Result);
                            }
                        }
                    }
                    else
                    {
                        // Counts how many of the three kinds (workflows, tasks, triggers) the
                        // package holds. Processes are not counted.
                        int workflowFlag = 0;
                        int taskFlag = 0;
                        int triggerFlag = 0;
                        if (Package.WorkFlows.Count > 0)
                            workflowFlag = 1;
                        if (Package.Tasks.Count > 0)
                            taskFlag = 1;
                        if (Package.Triggers.Count > 0)
                            triggerFlag = 1;
                        bool multitype = false;
                        // Example: 2 workflows, 3 tasks and 0 triggers give 1 + 1 + 0 = 2, so
                        // multitype is true. A package holding only tasks gives 1 and stays
                        // single-type.
                        if ((workflowFlag + taskFlag + triggerFlag) > 1)
                            multitype = true;
                        foreach (FolderConstruct Folder in Package.Folders)
                        {
                            //A package folder imported under a new ID takes its contents along
                            if (Folder.ParentID != null && OldIDToNewID.ContainsKey(Folder.ParentID))
                                Folder.ParentID = OldIDToNewID[Folder.ParentID];
                            // Null when the package carries no permissions for this folder.
                            // ImportFolder then writes none.
                            List<ItemPermissionsConstruct> TempPermissions = null;
                            if (Permissions.ContainsKey(Folder.ID))
                                TempPermissions = Permissions[Folder.ID];

                            // A missing entry means detection found no conflict for this folder,
                            // or the client removed it. ImportFolder then creates the folder as
                            // new.
                            ImportConflict ConflictToResolveBy = null;
                            if (CachedAnalysis.ContainsKey(Folder.ID))
                                ConflictToResolveBy = CachedAnalysis[Folder.ID];

                            Boolean Result = false;
                            String Error = String.Empty;
                            // For a multi-type package, the folder's own parent is passed on, so
                            // ImportFolder leaves a root-level folder at its root GUID. For a
                            // single-type package, the requested target folder is passed, and
                            // root-level folders are moved under it.
                            if (multitype)
                                Result = ImportFolder(Folder, TempPermissions, ConflictToResolveBy, Package.Type, Folder.ParentID, UserID, SessionID, ref NamesOfObjectsNotImported, ref Error, ref OldIDToNewID);
                            else
                                Result = ImportFolder(Folder, TempPermissions, ConflictToResolveBy, Package.Type, FolderID, UserID, SessionID, ref NamesOfObjectsNotImported, ref Error, ref OldIDToNewID);

                            // Error is non-empty only when a rights check refused the folder.
                            // Exceptions inside ImportFolder leave it empty, so the generic error
                            // text is used instead.
                            if (Result == false)
                            {
                                if (Error != string.Empty)
                                    Response.ResponseErrorText = Error;
                                else
                                    Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;

                                Response.ResponseResult = false;
                                return Response;
                            }
                        }
                    }

                    // Tasks not inside one of the package's own folders go under the tasks root
                    // GUID. They go under the target folder instead when the request says that
                    // folder holds tasks.
                    String TaskSecurityParent = TasksConstruct.Guid;
                    if (Request.FolderContentsType == ConstructType.TASK)
                        TaskSecurityParent = FolderID;

                    // Detection pass for tasks, run after the folder detection above for the same
                    // package.
                    if (Request.ImportConflicts.Count == 0)
                    {
                        foreach (TaskConstruct TempTask in Package.Tasks)
                        {
                            String ParentID = TaskSecurityParent;
                            // A task inside a packaged folder is checked against that folder's ID.
                            // Other tasks are checked against the security parent chosen above.
                            if (ShouldUseConstructsParentID(TempTask, Package))
                                ParentID = TempTask.ParentID;

                            // Name clashes are searched among stored tasks whose parent is
                            // ParentID. The search finds nothing if the packaged folder is not
                            // stored yet.
                            ImportConflict Result = DetectTaskImportConflict(TempTask, ParentID);
                            if (Result != null && Result.ConflictType == ImportConflictType.EXCEPTION_OCCURRED)
                            {
                                Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;
                                Response.ResponseResult = false;
                                return Response;
                            }
                            else
                            {
                                Response.ImportConflicts.Add(Result);
                            }
                        }
                    }
                    else
                    {
                        // Maps a task ID to its properties record. Properties records reference
                        // their owner through ParentID, so that is the key.
                        Dictionary<string, TaskPropertiesConstruct> TaskPropertiesHashtable = new Dictionary<string, TaskPropertiesConstruct>();

                        foreach (TaskPropertiesConstruct TempTaskProperties in Package.TaskProperties)
                        {
                            // When several properties records share a parent, the first one in
                            // package order is kept and the rest are ignored.
                            if (!TaskPropertiesHashtable.ContainsKey(TempTaskProperties.ParentID))
                                TaskPropertiesHashtable.Add(TempTaskProperties.ParentID, TempTaskProperties);
                        }

                        foreach (TaskConstruct TempTask in Package.Tasks)
                        {
                            //A package folder imported under a new ID takes its contents along
                            if (TempTask.ParentID != null && OldIDToNewID.ContainsKey(TempTask.ParentID))
                                TempTask.ParentID = OldIDToNewID[TempTask.ParentID];
                            // The remap above must run before ShouldUseConstructsParentID. That
                            // method compares against the IDs on the package's folder objects,
                            // which ImportFolder has already renewed, so only the remapped
                            // ParentID still matches its folder.
                            String ParentID = TaskSecurityParent;
                            if (ShouldUseConstructsParentID(TempTask, Package))
                                ParentID = TempTask.ParentID;

                            // Null when the package has no properties record for this task.
                            // ImportTask then writes none.
                            TaskPropertiesConstruct TempTaskProperties = null;
                            if (TaskPropertiesHashtable.ContainsKey(TempTask.ID))
                                TempTaskProperties = TaskPropertiesHashtable[TempTask.ID];

                            List<ItemPermissionsConstruct> TempPermissions = null;
                            if (Permissions.ContainsKey(TempTask.ID))
                                TempPermissions = Permissions[TempTask.ID];

                            ImportConflict ConflictToResolveBy = null;
                            if (CachedAnalysis.ContainsKey(TempTask.ID))
                                ConflictToResolveBy = CachedAnalysis[TempTask.ID];

                            Boolean Result = false;
                            String Error = String.Empty;
                            // ParentID here is only the fallback used by ImportTask when the
                            // task's own ParentID is the tasks root GUID or empty.
                            Result = ImportTask(TempTask, TempTaskProperties, TempPermissions, ConflictToResolveBy, Package.Type, ParentID, UserID, SessionID, ref NamesOfObjectsNotImported, ref Error, ref OldIDToNewID);
                            if (Result == false)
                            {
                                if (Error != string.Empty)
                                    Response.ResponseErrorText = Error;
                                else
                                    Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;

                                Response.ResponseResult = false;
                                return Response;
                            }
                        }
                    }

                    // Triggers outside packaged folders go under the triggers root GUID, or under
                    // the target folder when the request says it holds triggers.
                    String TriggerSecurityParent = TriggersConstruct.Guid;
                    if (Request.FolderContentsType == ConstructType.Trigger)
                        TriggerSecurityParent = FolderID;

                    if (Request.ImportConflicts.Count == 0)
                    {
                        // Detection pass for triggers. It follows the same placement rule as
                        // tasks.
                        foreach (TriggerConstruct Trigger in Package.Triggers)
                        {
                            string ParentId = TriggerSecurityParent;
                            if (ShouldUseConstructsParentID(Trigger, Package))
                                ParentId = Trigger.ParentID;

                            // The check is made against ParentId, so a trigger inside a packaged
                            // folder is compared with that folder's stored siblings.
                            ImportConflict Conflict = DetectTriggerImportConflict(Trigger, ParentId);
                            if (Conflict != null && Conflict.ConflictType == ImportConflictType.EXCEPTION_OCCURRED)
                            {
                                Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;
                                Response.ResponseResult = false;
                                return Response;
                            }
                            else
                            {
                                Response.ImportConflicts.Add(Conflict);
                            }
                        }
                    }
                    else
                    {
                        // Import pass for triggers. Triggers have no separate properties records,
                        // so only permissions and the conflict are looked up.
                        foreach (TriggerConstruct Trigger in Package.Triggers)
                        {
                            //A package folder imported under a new ID takes its contents along
                            if (Trigger.ParentID != null && OldIDToNewID.ContainsKey(Trigger.ParentID))
                                Trigger.ParentID = OldIDToNewID[Trigger.ParentID];
                            // The remap above runs first for the same reason as in the task loop:
                            // the package's folder objects already carry their new IDs.
                            String ParentID = TriggerSecurityParent;
                            if (ShouldUseConstructsParentID(Trigger, Package))
                                ParentID = Trigger.ParentID;

                            List<ItemPermissionsConstruct> TempPermissions = null;
                            if (Permissions.ContainsKey(Trigger.ID))
                                TempPermissions = Permissions[Trigger.ID];

                            ImportConflict ConflictToResolveBy = null;
                            if (CachedAnalysis.ContainsKey(Trigger.ID))
                                ConflictToResolveBy = CachedAnalysis[Trigger.ID];

                            Boolean Result = false;
                            String Error = String.Empty;
                            // A trigger given a new ID is added to OldIDToNewID. The workflow
                            // import later uses that entry to repoint workflow items that
                            // referenced the trigger.
                            Result = ImportTrigger(Trigger, TempPermissions, ConflictToResolveBy, Package.Type, ParentID, UserID, SessionID, ref NamesOfObjectsNotImported, ref Error, ref OldIDToNewID);
                            if (Result == false)
                            {
                                if (Error != string.Empty)
                                    Response.ResponseErrorText = Error;
                                else
                                    Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;

                                Response.ResponseResult = false;
                                return Response;
                            }
                        }
                    }

                    // Processes outside packaged folders go under the processes root GUID, or
                    // under the target folder when the request says it holds processes.
                    String ProcessSecurityParent = ProcessesConstruct.Guid;
                    if (Request.FolderContentsType == ConstructType.Process)
                        ProcessSecurityParent = FolderID;

                    if (Request.ImportConflicts.Count == 0)
                    {
                        // Detection pass for processes, with the same placement rule as tasks and
                        // triggers.
                        foreach (ProcessConstruct Process in Package.Processes)
                        {
                            string ParentId = ProcessSecurityParent;
                            if (ShouldUseConstructsParentID(Process, Package))
                                ParentId = Process.ParentID;

                            ImportConflict Conflict = DetectProcessImportConflict(Process, ParentId);
                            if (Conflict != null && Conflict.ConflictType == ImportConflictType.EXCEPTION_OCCURRED)
                            {
                                Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;
                                Response.ResponseResult = false;
                                return Response;
                            }
                            else
                            {
                                Response.ImportConflicts.Add(Conflict);
                            }
                        }
                    }
                    else
                    {
                        // Import pass for processes, mirroring the trigger loop. It runs before
                        // workflows so their items can be relinked to re-IDed processes.
                        foreach (ProcessConstruct Process in Package.Processes)
                        {
                            //A package folder imported under a new ID takes its contents along
                            if (Process.ParentID != null && OldIDToNewID.ContainsKey(Process.ParentID))
                                Process.ParentID = OldIDToNewID[Process.ParentID];
                            String ParentID = ProcessSecurityParent;
                            if (ShouldUseConstructsParentID(Process, Package))
                                ParentID = Process.ParentID;

                            List<ItemPermissionsConstruct> TempPermissions = null;
                            if (Permissions.ContainsKey(Process.ID))
                                TempPermissions = Permissions[Process.ID];

                            ImportConflict ConflictToResolveBy = null;
                            if (CachedAnalysis.ContainsKey(Process.ID))
                                ConflictToResolveBy = CachedAnalysis[Process.ID];

                            Boolean Result = false;
                            String Error = String.Empty;
                            // On success, the process and its permissions and exclusions are
                            // stored. Any ID change is recorded in OldIDToNewID.
                            Result = ImportProcess(Process, TempPermissions, ConflictToResolveBy, Package.Type, ParentID, UserID, SessionID, ref NamesOfObjectsNotImported, ref Error, ref OldIDToNewID);
                            if (Result == false)
                            {
                                if (Error != string.Empty)
                                    Response.ResponseErrorText = Error;
                                else
                                    Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;

                                Response.ResponseResult = false;
                                return Response;
                            }
                        }
                    }

                    // Workflows outside packaged folders go under the workflows root GUID, or
                    // under the target folder when the request says it holds workflows.
                    String WorkflowSecurityParent = WorkflowsConstruct.Guid;
                    if (Request.FolderContentsType == ConstructType.Workflow)
                    {
                        WorkflowSecurityParent = FolderID;
                    }

                    if (Request.ImportConflicts.Count == 0)
                    {
                        foreach (WorkFlowConstruct WorkFlow in Package.WorkFlows)
                        {
                            string ParentID = WorkflowSecurityParent;

                            // Unlike the other kinds, detection also rewrites the workflow's
                            // ParentID to the security parent when it is not in a packaged folder.
                            // This changes the in-memory package only; a later import call
                            // deserializes the XML again.
                            if (ShouldUseConstructsParentID(WorkFlow, Package))
                                ParentID = WorkFlow.ParentID;
                            else
                                WorkFlow.ParentID = WorkflowSecurityParent;
                            // With the ParentID set above, the ID and name checks in
                            // DetectWorkflowImportConflict run against the folder the workflow
                            // would land in.
                            ImportConflict Conflict = DetectWorkflowImportConflict(WorkFlow, ParentID);

                            if (Conflict != null && Conflict.ConflictType == ImportConflictType.EXCEPTION_OCCURRED)
                            {
                                Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;
                                Response.ResponseResult = false;
                                return Response;
                            }
                            else
                            {
                                Response.ImportConflicts.Add(Conflict);
                            }
                        }
                    }
                    else
                    {
                        // Maps a workflow ID to its workflow properties record, keeping the first
                        // record per owner.
                        Dictionary<String, WorkflowPropertiesConstruct> WorkflowPropertiesHashtable = new Dictionary<string, WorkflowPropertiesConstruct>();

                        foreach (WorkflowPropertiesConstruct TempWorkflowProperties in Package.WorkFlowProperties)
                        {
                            if (!WorkflowPropertiesHashtable.ContainsKey(TempWorkflowProperties.ParentID))
                                WorkflowPropertiesHashtable.Add(TempWorkflowProperties.ParentID, TempWorkflowProperties);
                        }

                        // Rebuilt here from the same package data as the task loop's table, so
                        // workflows can find task properties records whose owner is a workflow ID.
                        Dictionary<String, TaskPropertiesConstruct> TaskPropertiesHashtable = new Dictionary<string, TaskPropertiesConstruct>();
                        foreach (TaskPropertiesConstruct TempTaskProperties in Package.TaskProperties)
                        {
                            if (!TaskPropertiesHashtable.ContainsKey(TempTaskProperties.ParentID))
                                TaskPropertiesHashtable.Add(TempTaskProperties.ParentID, TempTaskProperties);
                        }

                        // Holds workflow item properties for whole workflows and for individual
                        // items and triggers, all keyed by owner ID. It is passed into
                        // ImportWorkflow, which re-keys entries when items get new IDs. Those
                        // changes stay visible to later workflows in the same package.
                        Dictionary<String, WorkflowItemPropertiesConstruct> WorkflowItemPropertiesHashtable = new Dictionary<string, WorkflowItemPropertiesConstruct>();
                        foreach (WorkflowItemPropertiesConstruct TempWorkflowItemProperties in Package.WorkflowItemProperties)
                        {
                            if (!WorkflowItemPropertiesHashtable.ContainsKey(TempWorkflowItemProperties.ParentID))
                                WorkflowItemPropertiesHashtable.Add(TempWorkflowItemProperties.ParentID, TempWorkflowItemProperties);
                        }

                        foreach (WorkFlowConstruct WorkFlow in Package.WorkFlows)
                        {
                            //A package folder imported under a new ID takes its contents along
                            if (WorkFlow.ParentID != null && OldIDToNewID.ContainsKey(WorkFlow.ParentID))
                                WorkFlow.ParentID = OldIDToNewID[WorkFlow.ParentID];
                            String ParentID = WorkflowSecurityParent;
                            // As in detection, a workflow outside the package's folders is placed
                            // under the security parent. Its own ParentID is overwritten with that
                            // parent, so ImportWorkflow's root check sees the final value.
                            if (ShouldUseConstructsParentID(WorkFlow, Package)) 
                                ParentID = WorkFlow.ParentID; 
                            else
                                WorkFlow.ParentID = WorkflowSecurityParent;

                            // The lookups below use the workflow's package ID. They must run
                            // before ImportWorkflow, which may give the workflow a new ID.
                            WorkflowPropertiesConstruct TempWorkflowProperties = null;
                            if (WorkflowPropertiesHashtable.ContainsKey(WorkFlow.ID))
                                TempWorkflowProperties = WorkflowPropertiesHashtable[WorkFlow.ID];

                            // A workflow can own a task properties record. It is found in the task
                            // properties table by the workflow's ID.
                            TaskPropertiesConstruct TempTaskProperties = null;
                            if (TaskPropertiesHashtable.ContainsKey(WorkFlow.ID))
                                TempTaskProperties = TaskPropertiesHashtable[WorkFlow.ID];

                            // The properties record for the workflow as a whole. Per-item records
                            // stay in the table and are matched inside ImportWorkflow.
                            WorkflowItemPropertiesConstruct TempWorkflowItemProperties = null;
                            if (WorkflowItemPropertiesHashtable.ContainsKey(WorkFlow.ID))
                                TempWorkflowItemProperties = WorkflowItemPropertiesHashtable[WorkFlow.ID];

                            List<ItemPermissionsConstruct> TempPermissions = null;
                            if (Permissions.ContainsKey(WorkFlow.ID))
                                TempPermissions = Permissions[WorkFlow.ID];

                            ImportConflict ConflictToResolveBy = null;
                            if (CachedAnalysis.ContainsKey(WorkFlow.ID))
                                ConflictToResolveBy = CachedAnalysis[WorkFlow.ID];

                            Boolean Result = false;
                            String Error = String.Empty;
                            // The whole item properties table is passed along with the record for
                            // this workflow. ImportWorkflow needs the table to re-key item records
                            // and to create them after the workflow is stored.
                            Result = ImportWorkflow(WorkFlow, TempWorkflowProperties, TempTaskProperties, TempWorkflowItemProperties, TempPermissions,
                                  WorkflowItemPropertiesHashtable, ConflictToResolveBy, Package.Type, ParentID, UserID, SessionID, ref NamesOfObjectsNotImported, ref Error, ref OldIDToNewID);
                            if (Result == false)
                            {
                                if (Error != string.Empty)
                                    Response.ResponseErrorText = Error;
                                else
                                    Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;

                                Response.ResponseResult = false;
                                return Response;
                            }
                        }
                    }
                }
                else
                {
                    // The XML matched neither the v10 nor the v9 package format. Packages before
                    // this one in the request have already been processed.
                    Response.ResponseErrorText = Migration.v10.Properties.Resources.ThereWasAnErrorDuringTheImport;
                    Response.ResponseResult = false;
                    return Response;
                }
            }
            // Reached when every package passed its pass. In the detection pass the response
            // carries one conflict entry per construct checked.
            return Response;
        }

        /// <summary>
        /// Tries the v10 package format first and then falls back to converting a v9 package.
        /// Returns null when neither yields a package. Needs neither the data manager nor the
        /// import helper, so it can be called on its own.
        /// </summary>
        public PackageConstruct1000 ConvertXmlToPackage(String ExportedPackageXml)
        {
            PackageConstruct1000 Result = null;

            try
            {
                PackageConstruct1000 Package = new PackageConstruct1000();
                // Any exception from deserialization or from the cast is swallowed below, leaving
                // Result null and triggering the v9 fallback.
                Package = (PackageConstruct1000)Package.DeserializeFromXml(ExportedPackageXml);
                Result = Package;
            }
            catch (Exception) { }

            if (Result == null)
            {
                // A v9 import manager does the v9 parsing. A null from it leaves Result null, and
                // ImportPackages reports the generic error.
                Migration.v9.PackageConstruct900 Package900 = new Migration.v9.ImportManager().ConvertXmlToPackage(ExportedPackageXml);
                if (Package900 != null)
                {
                    PackageConstruct1000 Package1000 = new PackageConstruct1000();

                    // Each v9 collection is converted item by item. An item the converter returns
                    // as null is dropped, so the v10 package may hold fewer entries than the v9
                    // one.
                    foreach (Constructs.v9.FolderConstruct Construct900 in Package900.Folders)
                    {
                        FolderConstruct Construct1000 = ConversionManager.ConvertFolder900ToFolder1000(Construct900);
                        if (Construct1000 != null)
                            Package1000.Folders.Add(Construct1000);
                    }

                    foreach (Constructs.v9.ItemPermissionsConstruct Construct900 in Package900.ItemPermissions)
                    {
                        ItemPermissionsConstruct Construct1000 = ConversionManager.ConvertItemPermissions900ToItemPermissions1000(Construct900);
                        if (Construct1000 != null)
                            Package1000.ItemPermissions.Add(Construct1000);
                    }

                    // Task properties are converted before tasks. Both keep the owner link through
                    // ParentID that ImportPackages uses to pair them.
                    foreach (Constructs.v9.TaskPropertiesConstruct Construct900 in Package900.TaskProperties)
                    {
                        TaskPropertiesConstruct Construct1000 = ConversionManager.ConvertTaskProperties900ToTaskProperties1000(Construct900);
                        if (Construct1000 != null)
                            Package1000.TaskProperties.Add(Construct1000);
                    }

                    foreach (Constructs.v9.TaskConstruct Construct900 in Package900.Tasks)
                    {
                        TaskConstruct Construct1000 = ConversionManager.ConvertTask900ToTask1000(Construct900);
                        if (Construct1000 != null)
                            Package1000.Tasks.Add(Construct1000);
                    }

                    foreach (Constructs.v9.TriggerConstruct Construct900 in Package900.Triggers)
                    {
                        TriggerConstruct Construct1000 = ConversionManager.ConvertTrigger900ToTrigger1000(Construct900);
                        if (Construct1000 != null)
                            Package1000.Triggers.Add(Construct1000);
                    }

                    foreach (Constructs.v9.WorkflowPropertiesConstruct Construct900 in Package900.WorkFlowProperties)
                    {
                        WorkflowPropertiesConstruct Construct1000 = ConversionManager.ConvertWorkflowProperties900ToWorkflowProperties1000(Construct900);
                        if (Construct1000 != null)
                            Package1000.WorkFlowProperties.Add(Construct1000);
                    }

                    // Workflow item properties are converted separately from workflows.
                    // ImportPackages pairs them with workflows and items by ParentID.
                    foreach (Constructs.v9.WorkflowItemPropertiesConstruct Construct900 in Package900.WorkflowItemProperties)
                    {
                        WorkflowItemPropertiesConstruct Construct1000 = ConversionManager.ConvertWorkflowItemProperties900ToWorkflowItemProperties1000(Construct900);
                        if (Construct1000 != null)
                            Package1000.WorkflowItemProperties.Add(Construct1000);
                    }

                    foreach (Constructs.v9.WorkFlowConstruct Construct900 in Package900.WorkFlows)
                    {
                        WorkFlowConstruct Construct1000 = ConversionManager.ConvertWorkflow900ToWorkflow1000(Construct900);
                        if (Construct1000 != null)
                            Package1000.WorkFlows.Add(Construct1000);
                    }

                    foreach (Constructs.v9.ProcessConstruct Construct900 in Package900.Processes)
                    {
                        ProcessConstruct Construct1000 = ConversionManager.ConvertProcess900ToProcess1000(Construct900);
                        if (Construct1000 != null)
                            Package1000.Processes.Add(Construct1000);
                    }

                    // Only reached when the v9 parse succeeded. An empty v9 package yields an
                    // empty v10 package rather than null.
                    Result = Package1000;
                }
            }

            return Result;
        }

        /// <summary>
        /// Classifies one incoming folder in three steps. First, a stored folder with the same ID
        /// gives ID_CONFLICT, raised to NAME_AND_ID_CONFLICT when the names also match. Second, a
        /// sibling folder under ParentFolderID with the same name gives NAME_CONFLICT. Otherwise
        /// the result is NO_CONFLICT. Name comparisons ignore case through ToLower. Any exception
        /// gives EXCEPTION_OCCURRED.
        /// </summary>
        private ImportConflict DetectFolderImportConflict(FolderConstruct ImportingFolder, String ParentFolderID)
        {
            ImportConflict TempImportConflict = new ImportConflict();
            String TempFolderID = ParentFolderID;

            if (ImportingFolder.ParentID == WorkflowsConstruct.Guid ||
                ImportingFolder.ParentID == TasksConstruct.Guid ||
                ImportingFolder.ParentID == TriggersConstruct.Guid)
            {
                TempFolderID = ParentFolderID;
            }

            try
            {
                //First check if there's a conflict on the ID
                FolderConstruct ExistingFolder = (FolderConstruct)m_DataManager.GetRecord(ImportingFolder.ID, ConstructType.FOLDER);
                // The ID check takes priority. When it hits, the folder is not also tested for a
                // name clash among siblings.
                if (ExistingFolder != null)
                {
                    TempImportConflict.ConflictType = ImportConflictType.ID_CONFLICT;
                    // Both sides are recorded so the client can show the incoming folder and the
                    // stored one it collides with.
                    TempImportConflict.ImportedObjectInfo = new AutomationObjectInfoConstruct(ImportingFolder);
                    TempImportConflict.ExistingObjectInfo = new AutomationObjectInfoConstruct(ExistingFolder);

                    // Example: stored "Reports" and incoming "REPORTS" with the same ID compare
                    // equal after ToLower, so the type becomes NAME_AND_ID_CONFLICT and a unique
                    // name is proposed.
                    if (ExistingFolder.Name.ToLower() == ImportingFolder.Name.ToLower())
                    {
                        //It's an ID conflict, but the names are identical as well
                        TempImportConflict.ConflictType = ImportConflictType.NAME_AND_ID_CONFLICT;
                        // A plain ID_CONFLICT gets no NewName. A RENAME or ASSIGNNEWID resolution
                        // on it would apply whatever NewName the client supplies.
                        TempImportConflict.NewName = FindLocallyUniqueName(ParentFolderID, ImportingFolder.Name, ImportingFolder.Type);
                    }
                    return TempImportConflict;
                }

                //Now iterate through all the existing objects in the same folder and look for name conflicts
                ConstructCollection TempCollection = m_DataManager.GetConstructsByParentID(ConstructType.FOLDER, TempFolderID);
                // Linear scan of the stored folders under the target parent. The first
                // case-insensitive name match decides the result.
                for (int i = 0; i < TempCollection.Count; i++)
                {
                    FolderConstruct OrigFolder = (FolderConstruct)TempCollection[i];
                    if (OrigFolder.Name.ToLower() == ImportingFolder.Name.ToLower())
                    {
                        //It's a name confict.
                        TempImportConflict.ConflictType = ImportConflictType.NAME_CONFLICT;
                        TempImportConflict.ImportedObjectInfo = new AutomationObjectInfoConstruct(ImportingFolder);
                        TempImportConflict.ExistingObjectInfo = new AutomationObjectInfoConstruct(OrigFolder);
                        // The proposed name is unique within TempFolderID, the same folder that
                        // was scanned.
                        TempImportConflict.NewName = FindLocallyUniqueName(TempFolderID, ImportingFolder.Name, ImportingFolder.Type);
                        return TempImportConflict;
                    }
                }

                // Only ConflictType is set on this path; the object info fields are not filled in
                // here.
                TempImportConflict.ConflictType = ImportConflictType.NO_CONFLICT;
                return TempImportConflict;
            }
            catch (Exception e)
            {
                // Covers store failures and a missing helper alike. ImportPackages aborts the
                // detection pass on this type.
                TempImportConflict.ConflictType = ImportConflictType.EXCEPTION_OCCURRED;
                return TempImportConflict;
            }
        }

        /// <summary>
        /// Same three-step classification as the folder version: ID clash, then a case-insensitive
        /// name clash among stored tasks under ParentFolderID, then NO_CONFLICT. Exceptions give
        /// EXCEPTION_OCCURRED.
        /// </summary>
        private ImportConflict DetectTaskImportConflict(TaskConstruct ImportingTask, String ParentFolderID)
        {
            ImportConflict TempImportConflict = new ImportConflict();
            String TempFolderID = ParentFolderID;

            if (ImportingTask.ParentID == TasksConstruct.Guid)
                TempFolderID = ParentFolderID;

            try
            {
                //First check if there's a conflict on the ID
                TaskConstruct ExistingTask = (TaskConstruct)m_DataManager.GetRecord(ImportingTask.ID, ConstructType.TASK);
                // A non-null stored task with the incoming ID is an ID clash whatever folder it
                // sits in.
                if (ExistingTask != null)
                {
                    TempImportConflict.ConflictType = ImportConflictType.ID_CONFLICT;
                    TempImportConflict.ImportedObjectInfo = new AutomationObjectInfoConstruct(ImportingTask);
                    TempImportConflict.ExistingObjectInfo = new AutomationObjectInfoConstruct(ExistingTask);
                    if (ExistingTask.Name.ToLower() == ImportingTask.Name.ToLower())
                    {
                        //It's an ID conflict, but the names are identical as well
                        TempImportConflict.ConflictType = ImportConflictType.NAME_AND_ID_CONFLICT;
                        // Unlike the folder version, the unique name is sought in TempFolderID.
                        // Here that holds the same value as ParentFolderID.
                        TempImportConflict.NewName = FindLocallyUniqueName(TempFolderID, ImportingTask.Name, ImportingTask.Type);
                    }
                    return TempImportConflict;
                }

                //Now iterate through all the existing objects in the same folder and look for name conflicts
                ConstructCollection TempCollection = m_DataManager.GetConstructsByParentID(ConstructType.TASK, TempFolderID);
                // Only tasks stored directly under TempFolderID are compared. Same-named tasks in
                // other folders do not count as conflicts.
                for (int i = 0; i < TempCollection.Count; i++)
                {
                    TaskConstruct OrigTask = (TaskConstruct)TempCollection[i];
                    if (OrigTask.Name.ToLower() == ImportingTask.Name.ToLower())
                    {
                        //It's a name confict.
                        TempImportConflict.ConflictType = ImportConflictType.NAME_CONFLICT;
                        TempImportConflict.ImportedObjectInfo = new AutomationObjectInfoConstruct(ImportingTask);
                        TempImportConflict.ExistingObjectInfo = new AutomationObjectInfoConstruct(OrigTask);
                        TempImportConflict.NewName = FindLocallyUniqueName(TempFolderID, ImportingTask.Name, ImportingTask.Type);
                        return TempImportConflict;
                    }
                }

                TempImportConflict.ConflictType = ImportConflictType.NO_CONFLICT;
                return TempImportConflict;
            }
            catch (Exception e)
            {
                TempImportConflict.ConflictType = ImportConflictType.EXCEPTION_OCCURRED;
                return TempImportConflict;
            }
        }

        /// <summary>
        /// Same classification for triggers, using the Trigger construct type for both the ID
        /// lookup and the sibling scan.
        /// </summary>
        private ImportConflict DetectTriggerImportConflict(TriggerConstruct ImportingTrigger, String ParentFolderID)
        {
            ImportConflict TempImportConflict = new ImportConflict();
            String TempFolderID = ParentFolderID;

            if (ImportingTrigger.ParentID == TriggersConstruct.Guid)
                TempFolderID = ParentFolderID;

            try
            {
                //First check if there's a conflict on the ID
                TriggerConstruct ExistingTrigger = (TriggerConstruct)m_DataManager.GetRecord(ImportingTrigger.ID, ConstructType.Trigger);
                // An existing trigger with the incoming ID takes priority over any name clash
                // among siblings.
                if (ExistingTrigger != null)
                {
                    TempImportConflict.ConflictType = ImportConflictType.ID_CONFLICT;
                    TempImportConflict.ImportedObjectInfo = new AutomationObjectInfoConstruct(ImportingTrigger);
                    TempImportConflict.ExistingObjectInfo = new AutomationObjectInfoConstruct(ExistingTrigger);
                    if (ExistingTrigger.Name.ToLower() == ImportingTrigger.Name.ToLower())
                    {
                        //It's an ID conflict, but the names are identical as well
                        TempImportConflict.ConflictType = ImportConflictType.NAME_AND_ID_CONFLICT;
                        TempImportConflict.NewName = FindLocallyUniqueName(TempFolderID, ImportingTrigger.Name, ImportingTrigger.Type);
                    }
                    return TempImportConflict;
                }

                //Now iterate through all the existing objects in the same folder and look for name conflicts
                ConstructCollection TempCollection = m_DataManager.GetConstructsByParentID(ConstructType.Trigger, TempFolderID);
                // Case-insensitive name scan over stored triggers under TempFolderID. The first
                // match returns NAME_CONFLICT with a proposed unique name.
                for (int i = 0; i < TempCollection.Count; i++)
                {
                    TriggerConstruct OrigTrigger = (TriggerConstruct)TempCollection[i];
                    if (OrigTrigger.Name.ToLower() == ImportingTrigger.Name.ToLower())
                    {
                        //It's a name confict.
                        TempImportConflict.ConflictType = ImportConflictType.NAME_CONFLICT;
                        TempImportConflict.ImportedObjectInfo = new AutomationObjectInfoConstruct(ImportingTrigger);
                        TempImportConflict.ExistingObjectInfo = new AutomationObjectInfoConstruct(OrigTrigger);
                        TempImportConflict.NewName = FindLocallyUniqueName(TempFolderID, ImportingTrigger.Name, ImportingTrigger.Type);
                        return TempImportConflict;
                    }
                }

                TempImportConflict.ConflictType = ImportConflictType.NO_CONFLICT;
                return TempImportConflict;
            }
            catch (Exception e)
            {
                TempImportConflict.ConflictType = ImportConflictType.EXCEPTION_OCCURRED;
                return TempImportConflict;
            }
        }

        /// <summary>
        /// Same classification for processes, using the Process construct type for the lookup and
        /// the scan.
        /// </summary>
        private ImportConflict DetectProcessImportConflict(ProcessConstruct ImportingProcess, String ParentFolderID)
        {
            ImportConflict TempImportConflict = new ImportConflict();
            String TempFolderID = ParentFolderID;

            if (ImportingProcess.ParentID == ProcessesConstruct.Guid)
                TempFolderID = ParentFolderID;

            try
            {
                //First check if there's a conflict on the ID
                ProcessConstruct ExistingProcess = (ProcessConstruct)m_DataManager.GetRecord(ImportingProcess.ID, ConstructType.Process);
                // ID clash first. NAME_AND_ID_CONFLICT when the stored process's name also matches
                // ignoring case.
                if (ExistingProcess != null)
                {
                    TempImportConflict.ConflictType = ImportConflictType.ID_CONFLICT;
                    TempImportConflict.ImportedObjectInfo = new AutomationObjectInfoConstruct(ImportingProcess);
                    TempImportConflict.ExistingObjectInfo = new AutomationObjectInfoConstruct(ExistingProcess);
                    if (ExistingProcess.Name.ToLower() == ImportingProcess.Name.ToLower())
                    {
                        //It's an ID conflict, but the names are identical as well
                        TempImportConflict.ConflictType = ImportConflictType.NAME_AND_ID_CONFLICT;
                        TempImportConflict.NewName = FindLocallyUniqueName(TempFolderID, ImportingProcess.Name, ImportingProcess.Type);
                    }
                    return TempImportConflict;
                }

                //Now iterate through all the existing objects in the same folder and look for name conflicts
                ConstructCollection TempCollection = m_DataManager.GetConstructsByParentID(ConstructType.Process, TempFolderID);
                // Name scan over stored processes under TempFolderID. The first case-insensitive
                // match wins.
                for (int i = 0; i < TempCollection.Count; i++)
                {
                    ProcessConstruct OrigProcess = (ProcessConstruct)TempCollection[i];
                    if (OrigProcess.Name.ToLower() == ImportingProcess.Name.ToLower())
                    {
                        //It's a name confict.
                        TempImportConflict.ConflictType = ImportConflictType.NAME_CONFLICT;
                        TempImportConflict.ImportedObjectInfo = new AutomationObjectInfoConstruct(ImportingProcess);
                        TempImportConflict.ExistingObjectInfo = new AutomationObjectInfoConstruct(OrigProcess);
                        TempImportConflict.NewName = FindLocallyUniqueName(TempFolderID, ImportingProcess.Name, ImportingProcess.Type);
                        return TempImportConflict;
                    }
                }

                TempImportConflict.ConflictType = ImportConflictType.NO_CONFLICT;
                return TempImportConflict;
            }
            catch (Exception)
            {
                TempImportConflict.ConflictType = ImportConflictType.EXCEPTION_OCCURRED;
                return TempImportConflict;
            }
        }

        /// <summary>
        /// Same classification for workflows. For packages whose workflows are not in a packaged
        /// folder, ImportPackages has already set the workflow's ParentID to the security parent.
        /// </summary>
        private ImportConflict DetectWorkflowImportConflict(WorkFlowConstruct ImportingWorkflow, String ParentFolderID)
        {
            ImportConflict TempImportConflict = new ImportConflict();
            String TempFolderID = ParentFolderID;

            if (ImportingWorkflow.ParentID == WorkflowsConstruct.Guid)
                TempFolderID = ParentFolderID;

            try
            {
                //First check if there's a conflict on the ID
                WorkFlowConstruct ExistingWorkflow = (WorkFlowConstruct)m_DataManager.GetRecord(ImportingWorkflow.ID, ConstructType.WORKFLOW);
                // A stored workflow with the incoming ID is an ID clash regardless of its folder.
                if (ExistingWorkflow != null)
                {
                    TempImportConflict.ConflictType = ImportConflictType.ID_CONFLICT;
                    TempImportConflict.ImportedObjectInfo = new AutomationObjectInfoConstruct(ImportingWorkflow);
                    TempImportConflict.ExistingObjectInfo = new AutomationObjectInfoConstruct(ExistingWorkflow);
                    if (ExistingWorkflow.Name.ToLower() == ImportingWorkflow.Name.ToLower())
                    {
                        //It's an ID conflict, but the names are identical as well
                        TempImportConflict.ConflictType = ImportConflictType.NAME_AND_ID_CONFLICT;
                        TempImportConflict.NewName = FindLocallyUniqueName(TempFolderID, ImportingWorkflow.Name, ImportingWorkflow.Type);
                    }
                    return TempImportConflict;
                }

                //Now iterate through all the existing objects in the same folder and look for name conflicts
                ConstructCollection TempCollection = m_DataManager.GetConstructsByParentID(ConstructType.WORKFLOW, TempFolderID);
                // Case-insensitive name scan over stored workflows in the target folder.
                for (int i = 0; i < TempCollection.Count; i++)
                {
                    WorkFlowConstruct OrigWorkflow = (WorkFlowConstruct)TempCollection[i];
                    if (OrigWorkflow.Name.ToLower() == ImportingWorkflow.Name.ToLower())
                    {
                        //It's a name confict.
                        TempImportConflict.ConflictType = ImportConflictType.NAME_CONFLICT;
                        TempImportConflict.ImportedObjectInfo = new AutomationObjectInfoConstruct(ImportingWorkflow);
                        TempImportConflict.ExistingObjectInfo = new AutomationObjectInfoConstruct(OrigWorkflow);
                        TempImportConflict.NewName = FindLocallyUniqueName(TempFolderID, ImportingWorkflow.Name, ImportingWorkflow.Type);
                        return TempImportConflict;
                    }
                }

                TempImportConflict.ConflictType = ImportConflictType.NO_CONFLICT;
                return TempImportConflict;
            }
            catch (Exception e)
            {
                TempImportConflict.ConflictType = ImportConflictType.EXCEPTION_OCCURRED;
                return TempImportConflict;
            }
        }

        /// <summary>
        /// Writes one folder after a CREATE rights check, applying the conflict's resolution.
        /// QUIETSKIP and STATESKIP return true without writing anything. OVERWRITE and UPDATE
        /// update the stored record in place. RENAME, ASSIGNNEWID and no conflict create a new
        /// record. Permissions are then written under the folder's final ID. Returns false on
        /// refusal or on any exception.
        /// </summary>
        private Boolean ImportFolder(FolderConstruct ImportingFolder, List<ItemPermissionsConstruct> FolderPermissions,
                                     ImportConflict theImportConflict, ConstructType PackageVersion,
                                     String ParentFolderID, String UserID, String ConnectionID, ref List<String> NamesOfObjectsNotImported, ref String ErrorMessage, ref Dictionary<string, string> OldIDToNewID)
        {
            try
            {
                // A refusal records the folder name and the rights error text, which
                // ImportPackages puts on the response.
                Boolean ValidateCreateResult = ValidateOperation(ImportingFolder, UserID, ItemPermissionType.CREATE);
                if (ValidateCreateResult == false)
                {
                    NamesOfObjectsNotImported.Add(ImportingFolder.Name);
                    ErrorMessage = Migration.v10.Properties.Resources.YouDoNotHaveTheRightsToImportAnItem;
                    return false;
                }

                // All three timestamps take the import time in UTC, replacing the values carried
                // in the package.
                ImportingFolder.CreatedOn = DateTime.UtcNow;
                ImportingFolder.ModifiedOn = DateTime.UtcNow;
                ImportingFolder.LastModifiedOn = DateTime.UtcNow;

                // A folder sitting directly under one of the four root GUIDs is moved to
                // ParentFolderID. For multi-type packages ImportPackages passes the folder's own
                // parent here, so the folder stays where it was.
                if (ImportingFolder.ParentID == WorkflowsConstruct.Guid ||
                    ImportingFolder.ParentID == TasksConstruct.Guid ||
                    ImportingFolder.ParentID == ProcessesConstruct.Guid ||
                    ImportingFolder.ParentID == TriggersConstruct.Guid)
                {
                    ImportingFolder.ParentID = ParentFolderID;
                }

                if (theImportConflict != null)
                {
                    // A resolution type not listed in this switch falls through to the create path
                    // below, like no conflict at all.
                    switch (theImportConflict.ResolutionType)
                    {
                        case ConflictResolutionType.OVERWRITE:
                            break;
                        case ConflictResolutionType.UPDATE:
                            break;
                        case ConflictResolutionType.RENAME:
                            // RENAME keeps the package ID and takes the proposed name. It is then
                            // created, not updated.
                            ImportingFolder.Name = theImportConflict.NewName;
                            break;
                        case ConflictResolutionType.ASSIGNNEWID:
                            ImportingFolder.Name = theImportConflict.NewName;
                            //Store the link so the folder's contents follow it to its new ID
                            String TempID = ImportingFolder.ID;
                            // NewID replaces the folder's ID in place. The map entry lets
                            // ImportPackages re-parent nested folders, tasks, triggers, processes
                            // and workflows that named the old ID.
                            ImportingFolder.NewID();
                            OldIDToNewID.Add(TempID, ImportingFolder.ID);
                            break;
                        // Skips still count as success, so ImportPackages goes on to the next
                        // folder. The folder's permissions are not written.
                        case ConflictResolutionType.QUIETSKIP:
                            return true;
                        case ConflictResolutionType.STATESKIP:
                            return true;
                    }
                }

                //Only OVERWRITE and UPDATE keep the stored folder; a renamed folder or one with a new ID is a new record
                if (theImportConflict != null && (theImportConflict.ResolutionType == ConflictResolutionType.OVERWRITE || theImportConflict.ResolutionType == ConflictResolutionType.UPDATE))
                {
                    // Updates the stored record that has this folder's ID. CreatedBy is left as
                    // stored rather than set to the importing user.
                    m_DataManager.UpdateRecord(ImportingFolder, UserID);
                }
                else
                {
                    // Only newly created folders are stamped with the importing user as creator.
                    ImportingFolder.CreatedBy = UserID;
                    m_DataManager.CreateRecord(ImportingFolder);
                }

                // Fired after the folder record exists and before its permissions are written.
                if (OnConstructImported != null)
                    OnConstructImported(ImportingFolder, UserID, ConnectionID);

                if (FolderPermissions != null)
                {
                    foreach (ItemPermissionsConstruct TempItemPermissions in FolderPermissions)
                    {
                        // Each permission record is pointed at the folder's current ID, which is
                        // the new one after ASSIGNNEWID, and then created.
                        TempItemPermissions.ConstructID = ImportingFolder.ID;
                        m_DataManager.CreateRecord(TempItemPermissions);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Any exception, including NotSupportedException from an unset helper, ends here
                // as false. ErrorMessage stays empty, so ImportPackages reports the generic error.
                return false;
            }
        }

        /// <summary>
        /// Writes one task after a CREATE rights check. Skips return true with nothing written.
        /// OVERWRITE deletes the stored task and its dependants, then creates the incoming one with
        /// its package ID. UPDATE and ASSIGNNEWID give the task and its dependants fresh IDs,
        /// leaving the stored task in place. RENAME changes only the name. The task, its steps,
        /// properties, permissions and exclusion periods are then created. Returns false on refusal
        /// or on any exception.
        /// </summary>
        private Boolean ImportTask(TaskConstruct ImportingTask, TaskPropertiesConstruct theTaskProperties, List<ItemPermissionsConstruct> TaskPermissions,
                                   ImportConflict theImportConflict, ConstructType PackageVersion,
                                   String ParentFolderID, String UserID, String ConnectionID, ref List<String> NamesOfObjectsNotImported, ref String ErrorMessage, ref Dictionary<string, string> OldIDToNewID)
        {
            try
            {
                // The CREATE check runs before the resolution is looked at, so a refused user
                // cannot even skip.
                Boolean ValidateCreateResult = ValidateOperation(ImportingTask, UserID, ItemPermissionType.CREATE);
                if (ValidateCreateResult == false)
                {
                    NamesOfObjectsNotImported.Add(ImportingTask.Name);
                    ErrorMessage = Migration.v10.Properties.Resources.YouDoNotHaveTheRightsToImportAnItem;
                    return false;
                }

                if (theImportConflict != null)
                {
                    switch (theImportConflict.ResolutionType)
                    {
                        case ConflictResolutionType.STATESKIP:
                            return true;
                        case ConflictResolutionType.QUIETSKIP:
                            return true;
                        // Overwrite removes the task named in the conflict's existing-object info,
                        // which may differ from the incoming ID after a pure name clash.
                        case ConflictResolutionType.OVERWRITE:
                            {
                                //Find the conflicting Construct.
                                TaskConstruct ConflictingConstruct = (TaskConstruct)m_DataManager.GetRecord(theImportConflict.ExistingObjectInfo.ID, ConstructType.TASK);
                                // If the stored task is already gone, nothing is deleted and the
                                // incoming task is created as if there were no conflict.
                                if (ConflictingConstruct == null)
                                    break;

                                // Deleting requires its own right. A user who may create but not
                                // delete the stored task gets the rights error, and nothing has
                                // been removed yet.
                                if (ValidateOperation(ConflictingConstruct, UserID, ItemPermissionType.DELETE) == false)
                                {
                                    NamesOfObjectsNotImported.Add(ImportingTask.Name);
                                    ErrorMessage = Migration.v10.Properties.Resources.YouDoNotHaveTheRightsToImportAnItem;
                                    return false;
                                }

                                // The task record is deleted first, then its properties,
                                // permissions and exclusion periods, each looked up by the stored
                                // task's ID.
                                m_DataManager.DeleteRecord(ConflictingConstruct.ID, ConflictingConstruct.Type, UserID);

                                // The helper is asked only with the stored task's ID, and a
                                // returned properties record is deleted.
                                TaskPropertiesConstruct ConflictingChildConstruct = GetCompositeTaskProperties(theImportConflict.ExistingObjectInfo.ID, null, null, null, null);
                                if (ConflictingChildConstruct != null)
                                    m_DataManager.DeleteRecord(ConflictingChildConstruct.ID, ConflictingChildConstruct.Type, UserID);

                                // Every stored permission record of the old task is removed so the
                                // package's permissions replace them rather than add to them.
                                List<ItemPermissionsConstruct> ConflictingItemPermissions = m_DataManager.GetAllItemPermissionsForItem(theImportConflict.ExistingObjectInfo.ID);
                                if (ConflictingItemPermissions != null)
                                {
                                    foreach (ItemPermissionsConstruct TempItemPermissions in ConflictingItemPermissions)
                                        m_DataManager.DeleteRecord(TempItemPermissions.ID, TempItemPermissions.Type, UserID);
                                }

                                // Exclusion periods of the old task are removed in the same way
                                // before the package's own periods are written below.
                                List<ExclusionPeriod> TempExcludeSchedules = m_DataManager.GetAllItemExclusionsForItem(theImportConflict.ExistingObjectInfo.ID, ConstructType.TASK);
                                if (TempExcludeSchedules != null)
                                {
                                    foreach (ExclusionPeriod TempExcludeSchedule in TempExcludeSchedules)
                                        m_DataManager.DeleteRecord(TempExcludeSchedule.ID, TempExcludeSchedule.Type, UserID);
                                }

                                break;
                            }
                        // UPDATE shares this branch. It gives new IDs but keeps the incoming name,
                        // so the stored task with the old ID stays untouched alongside the new
                        // one.
                        case ConflictResolutionType.UPDATE:
                        case ConflictResolutionType.ASSIGNNEWID:
                            {
                                //Create new IDs for everything. Essentially treating it as a brand new import task, then update the parentID for all children
                                if (theImportConflict.ResolutionType == ConflictResolutionType.ASSIGNNEWID)
                                    ImportingTask.Name = theImportConflict.NewName;

                                //Store the link in a dictionary and send it back to the calling function to fix the workflow objects
                                String TempID = ImportingTask.ID;
                                // The old-to-new entry is what lets ImportWorkflow point workflow
                                // items at this task's new ID later in the same request.
                                ImportingTask.NewID();
                                OldIDToNewID.Add(TempID, ImportingTask.ID);

                                // The dependants also get new IDs so their creation below does not
                                // reuse IDs already held by the stored task's dependants.
                                if (theTaskProperties != null)
                                    theTaskProperties.NewID();
                                if (TaskPermissions != null)
                                {
                                    foreach (ItemPermissionsConstruct TempPermission in TaskPermissions)
                                        TempPermission.NewID();
                                }
                                if (ImportingTask.ExclusionSchedules != null)
                                {
                                    foreach (ExclusionPeriod TempExcludeSchedule in ImportingTask.ExclusionSchedules)
                                        TempExcludeSchedule.NewID();
                                }
                            }
                            break;
                        // RENAME keeps the package ID. Creation below uses that ID unchanged.
                        case ConflictResolutionType.RENAME:
                            ImportingTask.Name = theImportConflict.NewName;
                            break;
                    }
                }

                // Creator and all three timestamps are reset to the importing user and the current
                // UTC time on every path that reaches here.
                ImportingTask.CreatedBy = UserID;
                ImportingTask.CreatedOn = DateTime.UtcNow;
                ImportingTask.ModifiedOn = DateTime.UtcNow;
                ImportingTask.LastModifiedOn = DateTime.UtcNow;

                // A task at the tasks root, or with an empty parent, moves to the parent chosen by
                // ImportPackages. A task already in a specific folder keeps it.
                if (ImportingTask.ParentID == TasksConstruct.Guid || ImportingTask.ParentID == String.Empty)
                {
                    ImportingTask.ParentID = ParentFolderID;
                }

                // Created under the task's final ID, which is either the package ID or the new
                // one.
                m_DataManager.CreateRecord(ImportingTask);
                // The steps are stored separately from the task record, keyed by the final task
                // ID. They must be written after any NewID call above.
                m_DataManager.SetSteps(ImportingTask.ID, ImportingTask.AML);

                if (OnConstructImported != null)
                    OnConstructImported(ImportingTask, UserID, ConnectionID);

                // The properties record is re-pointed at the task's final ID so it follows a
                // renewed task ID.
                if (theTaskProperties != null)
                {
                    theTaskProperties.CreatedBy = UserID;
                    theTaskProperties.ParentID = ImportingTask.ID;
                    m_DataManager.CreateRecord(theTaskProperties);
                }

                // Permission records are attached to the final task ID; under UPDATE or
                // ASSIGNNEWID they already carry fresh IDs of their own.
                if (TaskPermissions != null)
                {
                    foreach (ItemPermissionsConstruct ItemPermissions in TaskPermissions)
                    {
                        ItemPermissions.ConstructID = ImportingTask.ID;
                        m_DataManager.CreateRecord(ItemPermissions);
                    }
                }

                // Each exclusion period is tied to the task by ID and type before being created.
                if (ImportingTask.ExclusionSchedules != null)
                {
                    foreach (ExclusionPeriod theExcludeSchedule in ImportingTask.ExclusionSchedules)
                    {
                        theExcludeSchedule.ConstructID = ImportingTask.ID;
                        theExcludeSchedule.SourceType = ImportingTask.Type;
                        m_DataManager.CreateRecord(theExcludeSchedule);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Any exception ends as false with ErrorMessage left as it was. Records written
                // before the exception stay written.
                return false;
            }
        }

        /// <summary>
        /// Same flow as ImportTask for triggers, without properties or steps. The difference is the
        /// exclusion list: it may hold legacy ExcludeSchedule objects. Those are converted into
        /// ExclusionPeriod records when written.
        /// </summary>
        private Boolean ImportTrigger(TriggerConstruct ImportingTrigger, List<ItemPermissionsConstruct> TriggerPermissions,
                                      ImportConflict theImportConflict, ConstructType PackageVersion,
                                      String ParentFolderID, String UserID, String ConnectionID, ref List<String> NamesOfObjectsNotImported, ref String ErrorMessage, ref Dictionary<string, string> OldIDToNewID)
        {
            try
            {
                Boolean ValidateCreateResult = ValidateOperation(ImportingTrigger, UserID, ItemPermissionType.CREATE);
                if (ValidateCreateResult == false)
                {
                    NamesOfObjectsNotImported.Add(ImportingTrigger.Name);
                    ErrorMessage = Migration.v10.Properties.Resources.YouDoNotHaveTheRightsToImportAnItem;
                    return false;
                }

                if (theImportConflict != null)
                {
                    switch (theImportConflict.ResolutionType)
                    {
                        case ConflictResolutionType.STATESKIP:
                            return true;
                        case ConflictResolutionType.QUIETSKIP:
                            return true;
                        case ConflictResolutionType.OVERWRITE:
                            {
                                //Find the conflicting Construct.
                                TriggerConstruct ConflictingConstruct = (TriggerConstruct)m_DataManager.GetRecord(theImportConflict.ExistingObjectInfo.ID, ConstructType.Trigger);
                                // A missing stored trigger means nothing is deleted, and the
                                // incoming trigger is created as if unconflicted.
                                if (ConflictingConstruct == null)
                                    break;

                                if (ValidateOperation(ConflictingConstruct, UserID, ItemPermissionType.DELETE) == false)
                                {
                                    NamesOfObjectsNotImported.Add(ImportingTrigger.Name);
                                    ErrorMessage = Migration.v10.Properties.Resources.YouDoNotHaveTheRightsToImportAnItem;
                                    return false;
                                }

                                // The trigger record is removed first, then its permissions and
                                // exclusion periods, all found by the stored trigger's ID.
                                m_DataManager.DeleteRecord(ConflictingConstruct.ID, ConflictingConstruct.Type, UserID);

                                List<ItemPermissionsConstruct> ConflictingItemPermissions = m_DataManager.GetAllItemPermissionsForItem(theImportConflict.ExistingObjectInfo.ID);
                                if (ConflictingItemPermissions != null)
                                {
                                    foreach (ItemPermissionsConstruct TempItemPermissions in ConflictingItemPermissions)
                                        m_DataManager.DeleteRecord(TempItemPermissions.ID, TempItemPermissions.Type, UserID);
                                }

                                List<ExclusionPeriod> TempExcludeSchedules = m_DataManager.GetAllItemExclusionsForItem(theImportConflict.ExistingObjectInfo.ID, ConstructType.Trigger);
                                if (TempExcludeSchedules != null)
                                {
                                    foreach (ExclusionPeriod TempExcludeSchedule in TempExcludeSchedules)
                                        m_DataManager.DeleteRecord(TempExcludeSchedule.ID, TempExcludeSchedule.Type, UserID);
                                }

                                break;
                            }
                        case ConflictResolutionType.UPDATE:
                        case ConflictResolutionType.ASSIGNNEWID:
                            {
                                // UPDATE keeps the name; ASSIGNNEWID also takes the proposed name.
                                // Both give the trigger a new ID.
                                if (theImportConflict.ResolutionType == ConflictResolutionType.ASSIGNNEWID)
                                    ImportingTrigger.Name = theImportConflict.NewName;

                                //Store the link in a dictionary and send it back to the calling function to fix the workflow objects
                                String TempID = ImportingTrigger.ID;
                                // The recorded mapping lets ImportWorkflow repoint workflow items
                                // that referenced this trigger's package ID.
                                ImportingTrigger.NewID();
                                OldIDToNewID.Add(TempID, ImportingTrigger.ID);

                                if (TriggerPermissions != null)
                                {
                                    foreach (ItemPermissionsConstruct TempPermission in TriggerPermissions)
                                        TempPermission.NewID();
                                }
                                if (ImportingTrigger.ExclusionSchedules != null)
                                {
                                    //A legacy ExcludeSchedule has no ID; it becomes a new ExclusionPeriod below
                                    foreach (ExclusionPeriod TempExcludeSchedule in ImportingTrigger.ExclusionSchedules.OfType<ExclusionPeriod>())
                                        TempExcludeSchedule.NewID();
                                }
                                break;
                            }
                        case ConflictResolutionType.RENAME:
                            ImportingTrigger.Name = theImportConflict.NewName;
                            break;
                    }
                }

                ImportingTrigger.CreatedBy = UserID;
                ImportingTrigger.CreatedOn = DateTime.UtcNow;
                ImportingTrigger.ModifiedOn = DateTime.UtcNow;
                ImportingTrigger.LastModifiedOn = DateTime.UtcNow;

                // A trigger at the triggers root, or with an empty parent, moves to the parent
                // chosen by ImportPackages.
                if (ImportingTrigger.ParentID == TriggersConstruct.Guid || ImportingTrigger.ParentID == String.Empty)
                {
                    ImportingTrigger.ParentID = ParentFolderID;
                }

                // Created under the final ID. The event below is fired before permissions and
                // exclusions are written.
                m_DataManager.CreateRecord(ImportingTrigger);
                if (OnConstructImported != null)
                    OnConstructImported(ImportingTrigger, UserID, ConnectionID);

                if (TriggerPermissions != null)
                {
                    foreach (ItemPermissionsConstruct ItemPermissions in TriggerPermissions)
                    {
                        ItemPermissions.ConstructID = ImportingTrigger.ID;
                        m_DataManager.CreateRecord(ItemPermissions);
                    }
                }

                // Entries are handled by their exact runtime type. ExcludeSchedule entries are
                // converted with FromExcludeSchedule, and ExclusionPeriod entries are used as they
                // are.
                if (ImportingTrigger.ExclusionSchedules != null)
                {
                    for (int i = 0; i < ImportingTrigger.ExclusionSchedules.Count; i++)
                    {
                        Object theExcludeSchedule = ImportingTrigger.ExclusionSchedules[i];
                        ExclusionPeriod theExcludePeriod = null;
                        // The check is GetType() equality, so a subclass of either type does not
                        // match either branch.
                        if (theExcludeSchedule.GetType() == typeof(ExcludeSchedule))
                        {
                            theExcludePeriod = ExclusionPeriod.FromExcludeSchedule((ExcludeSchedule)theExcludeSchedule);
                        }
                        else if (theExcludeSchedule.GetType() == typeof(ExclusionPeriod))
                        {
                            theExcludePeriod = (ExclusionPeriod)theExcludeSchedule;
                        }

                        // The resulting period is tied to the trigger's final ID and type before
                        // it is created.
                        theExcludePeriod.ConstructID = ImportingTrigger.ID;
                        theExcludePeriod.SourceType = ImportingTrigger.Type;
                        m_DataManager.CreateRecord(theExcludePeriod);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Same flow as ImportTrigger for processes. Exclusion schedules are read directly as
        /// ExclusionPeriod, with no legacy conversion.
        /// </summary>
        private Boolean ImportProcess(ProcessConstruct ImportingProcess, List<ItemPermissionsConstruct> ProcessPermissions,
                                      ImportConflict theImportConflict, ConstructType PackageVersion,
                                      String ParentFolderID, String UserID, String ConnectionID, ref List<String> NamesOfObjectsNotImported, ref String ErrorMessage, ref Dictionary<string, string> OldIDToNewID)
        {
            try
            {
                Boolean ValidateCreateResult = ValidateOperation(ImportingProcess, UserID, ItemPermissionType.CREATE);
                if (ValidateCreateResult == false)
                {
                    NamesOfObjectsNotImported.Add(ImportingProcess.Name);
                    ErrorMessage = Migration.v10.Properties.Resources.YouDoNotHaveTheRightsToImportAnItem;
                    return false;
                }

                if (theImportConflict != null)
                {
                    switch (theImportConflict.ResolutionType)
                    {
                        case ConflictResolutionType.STATESKIP:
                            return true;
                        case ConflictResolutionType.QUIETSKIP:
                            return true;
                        case ConflictResolutionType.OVERWRITE:
                            {
                                //Find the conflicting Construct.
                                ProcessConstruct ConflictingConstruct = (ProcessConstruct)m_DataManager.GetRecord(theImportConflict.ExistingObjectInfo.ID, ConstructType.Process);
                                // If the stored process has already been removed, nothing is
                                // deleted and the incoming process is created as is.
                                if (ConflictingConstruct == null)
                                    break;

                                if (ValidateOperation(ConflictingConstruct, UserID, ItemPermissionType.DELETE) == false)
                                {
                                    NamesOfObjectsNotImported.Add(ImportingProcess.Name);
                                    ErrorMessage = Migration.v10.Properties.Resources.YouDoNotHaveTheRightsToImportAnItem;
                                    return false;
                                }

                                // The process record goes first, then its permissions and
                                // exclusion periods, looked up by the stored process's ID.
                                m_DataManager.DeleteRecord(ConflictingConstruct.ID, ConflictingConstruct.Type, UserID);

                                List<ItemPermissionsConstruct> ConflictingItemPermissions = m_DataManager.GetAllItemPermissionsForItem(theImportConflict.ExistingObjectInfo.ID);
                                if (ConflictingItemPermissions != null)
                                {
                                    foreach (ItemPermissionsConstruct TempItemPermissions in ConflictingItemPermissions)
                                        m_DataManager.DeleteRecord(TempItemPermissions.ID, TempItemPermissions.Type, UserID);
                                }

                                List<ExclusionPeriod> TempExcludeSchedules = m_DataManager.GetAllItemExclusionsForItem(theImportConflict.ExistingObjectInfo.ID, ConstructType.Process);
                                if (TempExcludeSchedules != null)
                                {
                                    foreach (ExclusionPeriod TempExcludeSchedule in TempExcludeSchedules)
                                        m_DataManager.DeleteRecord(TempExcludeSchedule.ID, TempExcludeSchedule.Type, UserID);
                                }

                                break;
                            }
                        case ConflictResolutionType.UPDATE:
                        case ConflictResolutionType.ASSIGNNEWID:
                            {
                                // UPDATE and ASSIGNNEWID both renew the process ID, and the
                                // mapping is recorded for workflow items. Only ASSIGNNEWID
                                // renames.
                                if (theImportConflict.ResolutionType == ConflictResolutionType.ASSIGNNEWID)
                                    ImportingProcess.Name = theImportConflict.NewName;

                                //Store the link in a dictionary and send it back to the calling function to fix the workflow objects
                                String TempID = ImportingProcess.ID;
                                ImportingProcess.NewID();
                                OldIDToNewID.Add(TempID, ImportingProcess.ID);

                                if (ProcessPermissions != null)
                                {
                                    foreach (ItemPermissionsConstruct TempPermission in ProcessPermissions)
                                        TempPermission.NewID();
                                }
                                if (ImportingProcess.ExclusionSchedules != null)
                                {
                                    foreach (ExclusionPeriod TempExcludeSchedule in ImportingProcess.ExclusionSchedules)
                                        TempExcludeSchedule.NewID();
                                }
                                break;
                            }
                        case ConflictResolutionType.RENAME:
                            ImportingProcess.Name = theImportConflict.NewName;
                            break;
                    }
                }

                ImportingProcess.CreatedBy = UserID;
                ImportingProcess.CreatedOn = DateTime.UtcNow;
                ImportingProcess.ModifiedOn = DateTime.UtcNow;
                ImportingProcess.LastModifiedOn = DateTime.UtcNow;

                // A process at the processes root, or with an empty parent, moves to the parent
                // chosen by ImportPackages.
                if (ImportingProcess.ParentID == ProcessesConstruct.Guid || ImportingProcess.ParentID == String.Empty)
                {
                    ImportingProcess.ParentID = ParentFolderID;
                }

                m_DataManager.CreateRecord(ImportingProcess);
                if (OnConstructImported != null)
                    OnConstructImported(ImportingProcess, UserID, ConnectionID);

                if (ProcessPermissions != null)
                {
                    foreach (ItemPermissionsConstruct ItemPermissions in ProcessPermissions)
                    {
                        ItemPermissions.ConstructID = ImportingProcess.ID;
                        m_DataManager.CreateRecord(ItemPermissions);
                    }
                }

                // Each exclusion period is attached to the process's final ID and type, then
                // created.
                if (ImportingProcess.ExclusionSchedules != null)
                {
                    foreach (ExclusionPeriod theExcludeSchedule in ImportingProcess.ExclusionSchedules)
                    {
                        theExcludeSchedule.ConstructID = ImportingProcess.ID;
                        theExcludeSchedule.SourceType = ImportingProcess.Type;
                        m_DataManager.CreateRecord(theExcludeSchedule);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes one workflow after a CREATE rights check and a resolution step. The resolution
        /// step works like ImportTask's, but UPDATE and ASSIGNNEWID also renew the IDs of every
        /// item, trigger, link and variable and rewire their cross-references. Item agent
        /// references are then repaired by name, and items that point at tasks, triggers or
        /// processes re-IDed earlier in the request are relinked. The workflow and its dependant
        /// records are created last. Returns false on refusal or on any exception.
        /// </summary>
        private Boolean ImportWorkflow(WorkFlowConstruct ImportingWorkflow, WorkflowPropertiesConstruct theWorkflowProperties, TaskPropertiesConstruct theTaskProperties, WorkflowItemPropertiesConstruct theWorkflowItemProperties, List<ItemPermissionsConstruct> WorkflowPermissions, Dictionary<String, WorkflowItemPropertiesConstruct> WorkflowItemPropertiesHashtable,
                                  ImportConflict theImportConflict, ConstructType PackageVersion,
                                  String ParentFolderID, String UserID, String ConnectionID, ref List<String> NamesOfObjectsNotImported, ref String ErrorMessage, ref Dictionary<string, string> OldIDToNewID)
        {
            try
            {
                // As in the other Import methods, the CREATE check comes before any skip
                // resolution is considered.
                Boolean ValidateCreateResult = ValidateOperation(ImportingWorkflow, UserID, ItemPermissionType.CREATE);
                if (ValidateCreateResult == false)
                {
                    NamesOfObjectsNotImported.Add(ImportingWorkflow.Name);
                    ErrorMessage = Migration.v10.Properties.Resources.YouDoNotHaveTheRightsToImportAnItem;
                    return false;
                }

                if (theImportConflict != null)
                {
                    switch (theImportConflict.ResolutionType)
                    {
                        case ConflictResolutionType.STATESKIP:
                            return true;
                        case ConflictResolutionType.QUIETSKIP:
                            return true;
                        case ConflictResolutionType.OVERWRITE:
                            {
                                //Find the conflicting Construct.
                                WorkFlowConstruct ConflictingConstruct = (WorkFlowConstruct)m_DataManager.GetRecord(theImportConflict.ExistingObjectInfo.ID, ConstructType.WORKFLOW);
                                // With the stored workflow already gone, nothing is deleted and
                                // the incoming workflow is created as if unconflicted.
                                if (ConflictingConstruct == null)
                                    break;

                                if (ValidateOperation(ConflictingConstruct, UserID, ItemPermissionType.DELETE) == false)
                                {
                                    NamesOfObjectsNotImported.Add(ImportingWorkflow.Name);
                                    ErrorMessage = Migration.v10.Properties.Resources.YouDoNotHaveTheRightsToImportAnItem;
                                    return false;
                                }

                                // The stored workflow record is deleted first. Its dependants are
                                // then looked up by its ID, and ConflictingConstruct stays in
                                // memory for the item scan further down.
                                m_DataManager.DeleteRecord(ConflictingConstruct.ID, ConflictingConstruct.Type, UserID);

                                // Workflow-level properties are found through the helper with only
                                // the workflow ID and deleted if present.
                                WorkflowPropertiesConstruct ConflictingWorkflowProperties = GetCompositeWorkflowProperties(theImportConflict.ExistingObjectInfo.ID, null, null);
                                if (ConflictingWorkflowProperties != null)
                                    m_DataManager.DeleteRecord(ConflictingWorkflowProperties.ID, ConflictingWorkflowProperties.Type, UserID);

                                List<ItemPermissionsConstruct> ConflictingItemPermissions = m_DataManager.GetAllItemPermissionsForItem(theImportConflict.ExistingObjectInfo.ID);
                                if (ConflictingItemPermissions != null)
                                {
                                    foreach (ItemPermissionsConstruct TempItemPermissions in ConflictingItemPermissions)
                                        m_DataManager.DeleteRecord(TempItemPermissions.ID, TempItemPermissions.Type, UserID);
                                }

                                List<ExclusionPeriod> TempExcludeSchedules = m_DataManager.GetAllItemExclusionsForItem(theImportConflict.ExistingObjectInfo.ID, ConstructType.WORKFLOW);
                                if (TempExcludeSchedules != null)
                                {
                                    foreach (ExclusionPeriod TempExcludeSchedule in TempExcludeSchedules)
                                        m_DataManager.DeleteRecord(TempExcludeSchedule.ID, TempExcludeSchedule.Type, UserID);
                                }

                                // A workflow can own a task properties record, found and removed
                                // the same way as in the task overwrite.
                                TaskPropertiesConstruct ConflictingTaskProperties = GetCompositeTaskProperties(theImportConflict.ExistingObjectInfo.ID, null, null, null, null);
                                if (ConflictingTaskProperties != null)
                                    m_DataManager.DeleteRecord(ConflictingTaskProperties.ID, ConflictingTaskProperties.Type, UserID);

                                // Item properties records owned by the workflow itself are fetched
                                // by parent ID.
                                ConstructCollection ConflictingWIPCollection = m_DataManager.GetConstructsByParentID(ConstructType.WORKFLOW_ITEM_PROPERTIES, theImportConflict.ExistingObjectInfo.ID);
                                if (ConflictingWIPCollection != null && ConflictingWIPCollection.Count > 0)
                                {
                                    // Only the first record returned is deleted.
                                    WorkflowItemPropertiesConstruct ConflictingWIPObjInfo = (WorkflowItemPropertiesConstruct)ConflictingWIPCollection[0];
                                    if (ConflictingWIPObjInfo != null)
                                        m_DataManager.DeleteRecord(ConflictingWIPObjInfo.ID, ConflictingWIPObjInfo.Type, UserID);
                                }

                                //Also delete the workflow item properties of each item and trigger of the conflicting workflow
                                ConstructCollection ExtraWIPCollection = m_DataManager.GetAllConstructs(ConstructType.WORKFLOW_ITEM_PROPERTIES);
                                // All stored item properties records are loaded once. They are
                                // then matched against the old workflow's items and triggers by
                                // ParentID.
                                if (ExtraWIPCollection != null && ExtraWIPCollection.Count > 0)
                                {
                                    // Items and triggers are both workflow item constructs, so one
                                    // list covers both for the matching below.
                                    ArrayList theWIPToDelete = new ArrayList();
                                    theWIPToDelete.AddRange(ConflictingConstruct.Items);
                                    theWIPToDelete.AddRange(ConflictingConstruct.Triggers);
                                    foreach (WorkFlowItemConstruct theWorkFlowItemToDelete in theWIPToDelete)
                                    {
                                        // For each item, the first properties record whose
                                        // ParentID is the item's ID is deleted. At most one record
                                        // per item is removed.
                                        for (int i = 0; i < ExtraWIPCollection.Count; i++)
                                        {
                                            WorkflowItemPropertiesConstruct DeleteWIPObjInfo = (WorkflowItemPropertiesConstruct)ExtraWIPCollection[i];
                                            if (DeleteWIPObjInfo.ParentID == theWorkFlowItemToDelete.ID)
                                            {
                                                m_DataManager.DeleteRecord(DeleteWIPObjInfo.ID, DeleteWIPObjInfo.Type, UserID);
                                                // Removing the deleted record from the local
                                                // collection shortens the scans for later items. It
                                                // relies on the break that follows, since indexes
                                                // shift after RemoveAt.
                                                ExtraWIPCollection.RemoveAt(i);
                                                break;
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        case ConflictResolutionType.UPDATE:
                        case ConflictResolutionType.ASSIGNNEWID:
                            // UPDATE keeps the incoming name; ASSIGNNEWID also takes the proposed
                            // one. Both give new IDs to the workflow and everything inside it.
                            if (theImportConflict.ResolutionType == ConflictResolutionType.ASSIGNNEWID)
                                ImportingWorkflow.Name = theImportConflict.NewName;
                            //Store the link in a dictionary and send it back to the calling function to fix the workflow objects
                            String TempID = ImportingWorkflow.ID;
                            // The old-to-new entry lets later constructs in the request that
                            // referenced this workflow's package ID be remapped.
                            ImportingWorkflow.NewID();
                            OldIDToNewID.Add(TempID, ImportingWorkflow.ID);


                            // Each dependant record gets its own new ID. Their ParentID and
                            // ConstructID links are set to the new workflow ID when they are
                            // created below.
                            if (theWorkflowProperties != null)
                                theWorkflowProperties.NewID();
                            if (WorkflowPermissions != null)
                            {
                                foreach (ItemPermissionsConstruct eachItemPermission in WorkflowPermissions)
                                    eachItemPermission.NewID();
                            }
                            if (ImportingWorkflow.ExclusionSchedules != null)
                            {
                                foreach (ExclusionPeriod eachExcludeSchedule in ImportingWorkflow.ExclusionSchedules)
                                    eachExcludeSchedule.NewID();
                            }
                            if (theTaskProperties != null)
                                theTaskProperties.NewID();
                            if (theWorkflowItemProperties != null)
                                theWorkflowItemProperties.NewID();

                            // Items and triggers are renewed together so links can be rewired
                            // whichever kind sits at either end.
                            ArrayList WorkflowItems = new ArrayList();
                            WorkflowItems.AddRange(ImportingWorkflow.Items);
                            WorkflowItems.AddRange(ImportingWorkflow.Triggers);
                            foreach (WorkFlowItemConstruct TempWorkflowItem in WorkflowItems)
                            {
                                // Keeps the item's ID before renewal. Both the properties table
                                // and the links still refer to that old value.
                                String TempOldWIPID = TempWorkflowItem.ID;
                                TempWorkflowItem.NewID();
                                TempWorkflowItem.WorkflowID = ImportingWorkflow.ID;
                                // Re-keys the item's properties entry from the old item ID to the
                                // new one and gives the record a new ID of its own. Example: an
                                // item moving from "a" to "b" has its entry removed under "a" and
                                // added back under "b". The entry's ParentID becomes "b", so the
                                // creation loop at the end finds it by the item's current ID.
                                if (WorkflowItemPropertiesHashtable.ContainsKey(TempOldWIPID))
                                {
                                    WorkflowItemPropertiesConstruct TempWorkflowItemProperties = WorkflowItemPropertiesHashtable[TempOldWIPID];
                                    WorkflowItemPropertiesHashtable.Remove(TempOldWIPID);

                                    TempWorkflowItemProperties.NewID();
                                    TempWorkflowItemProperties.ParentID = TempWorkflowItem.ID;

                                    WorkflowItemPropertiesHashtable.Add(TempWorkflowItemProperties.ParentID, TempWorkflowItemProperties);
                                }

                                // Every link is checked against this item. Example: link a→c
                                // becomes b→c when item "a" becomes "b". When "c" is later renewed
                                // to "d", the same link becomes b→d.
                                foreach (WorkFlowLinkConstruct TempWorkflowLink in ImportingWorkflow.Links)
                                {
                                    if (TempWorkflowLink.SourceID == TempOldWIPID)
                                        TempWorkflowLink.SourceID = TempWorkflowItem.ID;

                                    if (TempWorkflowLink.DestinationID == TempOldWIPID)
                                        TempWorkflowLink.DestinationID = TempWorkflowItem.ID;
                                }
                            }

                            // Link IDs are renewed only after all endpoints have been rewired, and
                            // each link is pointed at the new workflow ID.
                            foreach (WorkFlowLinkConstruct TempWorkflowLink in ImportingWorkflow.Links)
                            {
                                TempWorkflowLink.NewID();
                                TempWorkflowLink.WorkflowID = ImportingWorkflow.ID;
                            }

                            // Variables belong to the workflow through ParentID, so they are
                            // renewed and re-pointed at the new workflow ID.
                            foreach (VariableConstruct TempVariable in ImportingWorkflow.Variables)
                            {
                                TempVariable.NewID();
                                TempVariable.ParentID = ImportingWorkflow.ID;
                            }
                            break;
                        case ConflictResolutionType.RENAME:
                            ImportingWorkflow.Name = theImportConflict.NewName;
                            break;
                    }
                }

                ImportingWorkflow.CreatedBy = UserID;
                ImportingWorkflow.CreatedOn = DateTime.UtcNow;
                ImportingWorkflow.ModifiedOn = DateTime.UtcNow;
                ImportingWorkflow.LastModifiedOn = DateTime.UtcNow;

                // A workflow at the workflows root, or with an empty parent, moves to the parent
                // chosen by ImportPackages.
                if (ImportingWorkflow.ParentID == WorkflowsConstruct.Guid || ImportingWorkflow.ParentID == String.Empty)
                {
                    ImportingWorkflow.ParentID = ParentFolderID;
                }

                 //Fix the Agent Reference
                ConstructCollection AgentCollection = m_DataManager.GetAllConstructs(ConstructType.AGENT);
                // Two lookups over all stored agents, by ID and by name, with keys lower-cased so
                // matching ignores case. Two agents whose IDs or names collide after lower-casing
                // make Add throw, and the import returns false.
                Dictionary<String, AgentConstruct> AgentIdHashTable = new Dictionary<string, AgentConstruct>();
                Dictionary<String, AgentConstruct> AgentNameHashTable = new Dictionary<string, AgentConstruct>();
                if (AgentCollection != null)
                {
                    for (int i = 0; i < AgentCollection.Count; i++)
                    {
                        AgentConstruct TempAgent = (AgentConstruct)AgentCollection[i];
                        AgentIdHashTable.Add(TempAgent.ID.ToLower(), TempAgent);
                        AgentNameHashTable.Add(TempAgent.Name.ToLower(), TempAgent);
                    }
                }
                ArrayList Items = new ArrayList();
                Items.AddRange(ImportingWorkflow.Items);
                Items.AddRange(ImportingWorkflow.Triggers);
                // Runs on every path that reaches creation, including the plain no-conflict
                // import.
                foreach (WorkFlowItemConstruct Item in Items)
                {
                    // An AgentID that already names a stored agent's ID, ignoring case, is left
                    // exactly as written.
                    if (AgentIdHashTable.ContainsKey(Item.AgentID.ToLower()))
                        continue; 
                    
                    // Otherwise the AgentID is taken as an agent name. Example: an item carrying
                    // "Agent01" while a stored agent is named "agent01" gets that agent's ID. An
                    // AgentID matching neither is left unchanged.
                    if (AgentNameHashTable.ContainsKey(Item.AgentID.ToLower()))
                    {
                        AgentConstruct TempAgent = AgentNameHashTable[Item.AgentID.ToLower()];
                        Item.AgentID = TempAgent.ID;
                    }
                }

                // Items and triggers of this workflow that reference a task, trigger, process or
                // workflow re-IDed earlier in the request are repointed. This is why
                // ImportPackages imports workflows after the other kinds.
                ArrayList ItemsToRelink = new ArrayList();
                ItemsToRelink.AddRange(ImportingWorkflow.Items);
                ItemsToRelink.AddRange(ImportingWorkflow.Triggers);
                foreach (WorkFlowItemConstruct Item in ItemsToRelink)
                {
                    // Only exact matches on ConstructID are rewritten; references to constructs
                    // that kept their IDs stay as they are.
                    if (OldIDToNewID.ContainsKey(Item.ConstructID))
                        Item.ConstructID = OldIDToNewID[Item.ConstructID];
                }
                
                // Created only after the resolution changes, agent fixes and relinking above, so
                // the stored workflow carries the final IDs and references.
                m_DataManager.CreateRecord(ImportingWorkflow);
                if (OnConstructImported != null)
                    OnConstructImported(ImportingWorkflow, UserID, ConnectionID);

                // Each dependant record is stamped with the importing user and pointed at the
                // workflow's final ID before creation.
                if (theWorkflowProperties != null)
                {
                    theWorkflowProperties.CreatedBy = UserID;
                    theWorkflowProperties.ParentID = ImportingWorkflow.ID;
                    m_DataManager.CreateRecord(theWorkflowProperties);
                }
                if (WorkflowPermissions != null)
                {
                    foreach (ItemPermissionsConstruct ItemPermissions in WorkflowPermissions)
                    {
                        ItemPermissions.ConstructID = ImportingWorkflow.ID;
                        m_DataManager.CreateRecord(ItemPermissions);
                    }
                }
                if (ImportingWorkflow.ExclusionSchedules != null)
                {
                    foreach (ExclusionPeriod theExcludeSchedule in ImportingWorkflow.ExclusionSchedules)
                    {
                        theExcludeSchedule.ConstructID = ImportingWorkflow.ID;
                        theExcludeSchedule.SourceType = ImportingWorkflow.Type;
                        m_DataManager.CreateRecord(theExcludeSchedule);
                    }
                }
                // A workflow-owned task properties record is attached to the workflow's final ID
                // in the same way.
                if (theTaskProperties != null)
                {
                    theTaskProperties.CreatedBy = UserID;
                    theTaskProperties.ParentID = ImportingWorkflow.ID;
                    m_DataManager.CreateRecord(theTaskProperties);
                }
                // The workflow-level item properties record is attached to the workflow itself,
                // separate from the per-item records created next.
                if (theWorkflowItemProperties != null)
                {
                    theWorkflowItemProperties.CreatedBy = UserID;
                    theWorkflowItemProperties.ParentID = ImportingWorkflow.ID;
                    m_DataManager.CreateRecord(theWorkflowItemProperties);
                }

                // Per-item properties are created for the items and triggers that have an entry in
                // the shared table under their current ID. After the re-keying above, that is the
                // new ID.
                ArrayList theWIPToCreate = new ArrayList();
                theWIPToCreate.AddRange(ImportingWorkflow.Items);
                theWIPToCreate.AddRange(ImportingWorkflow.Triggers);
                foreach (WorkFlowItemConstruct TempWorkflowItem in theWIPToCreate)
                {
                    // Items without a properties entry are skipped. No record is created for them.
                    if (WorkflowItemPropertiesHashtable.ContainsKey(TempWorkflowItem.ID))
                    {
                        m_DataManager.CreateRecord(WorkflowItemPropertiesHashtable[TempWorkflowItem.ID]);
                    }
                }
                // Fired only once all records for the workflow have been written.
                if (OnWorkflowModified != null)
                    OnWorkflowModified(ImportingWorkflow);

                return true;
            }
            catch (Exception e)
            {
                // Any exception ends here as false. ErrorMessage is unchanged, so ImportPackages
                // falls back to its generic error text; records already written stay in the store.
                return false;
            }
        }

        /// <summary>
        /// Set only through the DataManager property. Used by the Detect and Import methods for
        /// every lookup and write.
        /// </summary>
        protected BPAServerDataManager m_DataManager = null;
        /// <summary>
        /// Set only through the ImportHelper property. When null, the four private wrappers throw
        /// NotSupportedException.
        /// </summary>
        protected IImportHelper m_ImportHelper = null;
    }
}
