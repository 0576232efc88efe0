/*
 * Builds an export package from stored automation objects. ExportConstructs loads each requested
 * ID through the shared data manager and hands it to an exporter for its type: folder, workflow,
 * condition (trigger), task or process. Each exporter checks READ permission for the current user,
 * skips any object whose ID is already in the package, and clears run-state fields. It then
 * gathers related records such as item permissions, properties, exclusion schedules and steps on
 * parallel tasks, and waits for them before returning. Folders recurse back into ExportConstructs
 * for their contents and workflows recurse into the objects their items refer to, so the package
 * lists are shared across threads and are locked on every access. DataManager and ExportHelper
 * must both be set before an export starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMate.Constructs.v10;
using AutoMate.Utilities.v10;
using ItemPermissionsV10 = AutoMate.Constructs.v10.ItemPermissionsConstruct;
using AutomationConstructV10 = AutoMate.Constructs.v10.AutomationConstruct;
using AutomationObjectInfoConstructV10 = AutoMate.Constructs.v10.AutomationObjectInfoConstruct;
using FolderConstructV10 = AutoMate.Constructs.v10.FolderConstruct;
using PackageConstruct1000 = AutoMate.Constructs.v10.PackageConstruct1000;
using TaskConstructV10 = AutoMate.Constructs.v10.TaskConstruct;
using TaskPropertiesConstructV10 = AutoMate.Constructs.v10.TaskPropertiesConstruct;
using TriggerConstructV10 = AutoMate.Constructs.v10.TriggerConstruct;
using UserConstructV10 = AutoMate.Constructs.v10.UserConstruct;
using WorkFlowConstructV10 = AutoMate.Constructs.v10.WorkFlowConstruct;
using WorkflowItemConstructV10 = AutoMate.Constructs.v10.WorkFlowItemConstruct;
using WorkflowItemPropertiesConstruct = AutoMate.Constructs.v10.WorkflowItemPropertiesConstruct;
using WorkFlowTriggerConstructV10 = AutoMate.Constructs.v10.WorkFlowTriggerConstruct;
using WorkflowPropertiesConstruct = AutoMate.Constructs.v10.WorkflowPropertiesConstruct;

namespace AutoMate.BPAServer.Migration.v10
{
    using AutoMate.BPAServer.DataManager.v10;

    /// <summary>
    /// Holds no state of its own apart from the two injected collaborators. The data manager field
    /// is static, so it is shared by every instance of this class.
    /// </summary>
    public class ExportManager : IExportManager 
    {
        /// <summary>
        /// Static, so assigning DataManager through any instance replaces it for all instances,
        /// including exports already running. Every exporter reads records, permissions and
        /// exclusions through it.
        /// </summary>
        protected static BPAServerDataManager m_DataManager = null;
        /// <summary>
        /// Write-only. The value can only be reached through the static field.
        /// </summary>
        public BPAServerDataManager DataManager
        {
            set
            {
                ExportManager.m_DataManager = value;
            }
        }

        /// <summary>
        /// Per-instance helper that answers permission checks, root-folder lookups and folder
        /// listings. The three wrappers below throw NotSupportedException while it is null.
        /// </summary>
        protected IExportHelper m_ExportHelper = null;
        public IExportHelper ExportHelper
        {
            set
            {
                m_ExportHelper = value;
            }
        }

        #region Private Functions 

        /// <summary>
        /// Hands the permission decision to the helper. Every exporter calls it with
        /// ItemPermissionType.READ before placing an object in the package. A false result does not
        /// throw; the caller records the object's name as not exported.
        /// </summary>
        private bool ValidateOperation(ObjectConstruct Construct, string UserID, ItemPermissionType Operation)
        {
            bool output = false;
            
            if (this.m_ExportHelper != null)
            {
                output = this.m_ExportHelper.ValidateOperation(Construct, UserID, Operation);
            }
            else
            {
                throw new NotSupportedException();
            }

            return output;
        }

        /// <summary>
        /// Used only for folders exported at GenerationLevel 0. The helper maps the folder's
        /// current parent ID to a root folder ID, and that value replaces Folder.ParentID.
        /// </summary>
        private string FindRootFolderID(string FolderParentID)
        {
            string output = string.Empty;

            if (this.m_ExportHelper != null)
            {
                output = this.m_ExportHelper.FindRootFolderID(FolderParentID);
            }
            else
            {
                throw new NotSupportedException();
            }

            return output;
        }

        /// <summary>
        /// Returns the info records for the folder's direct contents as the helper lists them.
        /// ExportFolder reads only their IDs and feeds them back into ExportConstructs. The empty
        /// list created first is replaced by whatever the helper returns.
        /// </summary>
        private List<AutomationObjectInfoConstruct> GetFolderContents(string FolderID)
        {
            List<AutomationObjectInfoConstruct> output = new List<AutomationObjectInfoConstruct>();
            if (this.m_ExportHelper != null)
            {
                output = this.m_ExportHelper.GetObjectInfosOfFolderContents(FolderID);
            }
            else
            {
                throw new NotSupportedException();
            }

            return output;
        }

        #endregion 

        #region Public Functions 

        /// <summary>
        /// Public entry point, and also the recursion target for folder contents. IDs are processed
        /// in order, and an ID with no stored record is skipped without changing the result. The
        /// first exporter that returns false sets the result to false and stops the loop, so later
        /// IDs are not exported. RecommendedName and TypeName are in/out so that choices made in
        /// nested calls reach the caller. NamesOfObjectsNotExported must not be null, because names
        /// are appended to it at the end.
        /// </summary>
        public bool ExportConstructs(List<string> ConstructIDs, PackageConstruct1000 thePackage, UserConstructV10 CurrentUser, int GenerationLevel, ref string RecommendedName, ref string TypeName, ref List<string> NamesOfObjectsNotExported)
        {
            bool output = true;

            // These local copies are passed by ref into the exporters, so folder recursion updates
            // them. The caller's variables receive the final values only after the loop.
            string recommendedName = RecommendedName;
            string typeName = TypeName;
            // Collects skipped-object names from this call and its recursion. They are appended to
            // the caller's list once, after the loop, even if the loop stopped early.
            List<string> NamesOfObjectsNotExportedTemp = new List<string>();
            foreach(string objectID in ConstructIDs)
            {
                // Untyped lookup; the switch on construct.Type below picks the concrete type and
                // the exporter.
                AutomationConstructV10 construct = m_DataManager.GetRecord(objectID);
                if (construct != null)
                {
                    // A name is chosen only when the caller passed none, and it comes from the
                    // first ID that has a record. For example, exporting a folder first gives the
                    // purified form of the folder's name, and every later construct, including
                    // that folder's children, keeps it.
                    if (string.IsNullOrEmpty(recommendedName))
                    {
                        FileUtilities fileUtilities = new FileUtilities();
                        recommendedName = fileUtilities.PurifyFileName(construct.Name);
                    }
                    // Stays false for a construct type with no case, which reaches the default
                    // branch and ends the loop with a false result.
                    bool ExportResult = false;
                    switch (construct.Type)
                    {
                        case ConstructType.FOLDER:
                            FolderConstructV10 theFolder = (FolderConstructV10)construct;
                            // Recursion into the folder's contents may already have set typeName
                            // through the ref. "Folders" is applied only when nothing inside the
                            // folder set a type.
                            ExportResult = ExportFolder(theFolder, thePackage, CurrentUser, GenerationLevel, ref recommendedName, ref typeName, ref NamesOfObjectsNotExportedTemp);
                            if (typeName == string.Empty) typeName = "Folders";
                            break;
                        case ConstructType.WORKFLOW:
                            WorkFlowConstructV10 theWorkFlow = (WorkFlowConstructV10)construct;
                            ExportResult = ExportWorkflow(theWorkFlow, thePackage, CurrentUser, GenerationLevel, ref NamesOfObjectsNotExportedTemp);
                            // The label stays specific while every exported item is of one kind,
                            // with folders not counting as a separate kind, and becomes "Objects"
                            // once kinds mix. Example: for IDs [workflow, task], the first gives
                            // "Workflows". The task then sees "Workflows", which is not empty,
                            // "Tasks" or "Folders", so the label becomes "Objects" and stays that
                            // way.
                            if (typeName == string.Empty || typeName == "Workflows" || typeName == "Folders") typeName = "Workflows"; else typeName = "Objects";
                            break;
                        case ConstructType.TRIGGER:
                            // Unlike the other branches, the trigger is fetched again by ID with
                            // ConstructType.TRIGGER instead of being cast from the record already
                            // loaded.
                            TriggerConstructV10 theTrigger = (TriggerConstructV10)m_DataManager.GetRecord(objectID, ConstructType.TRIGGER);
                            ExportResult = ExportTrigger(theTrigger, thePackage, CurrentUser, GenerationLevel, ref NamesOfObjectsNotExportedTemp);
                            // Triggers are labelled "Conditions", matching the "Condition: "
                            // prefix used when one is skipped.
                            if (typeName == string.Empty || typeName == "Conditions" || typeName == "Folders") typeName = "Conditions"; else typeName = "Objects";
                            break;
                        case ConstructType.TASK:
                            TaskConstructV10 theTask = (TaskConstructV10)construct;
                            ExportResult = ExportTask(theTask, thePackage, CurrentUser, GenerationLevel, ref NamesOfObjectsNotExportedTemp);
                            if (typeName == string.Empty || typeName == "Tasks" || typeName == "Folders") typeName = "Tasks"; else typeName = "Objects";
                            break;
                        case ConstructType.PROCESS:
                            ProcessConstruct theProcess = (ProcessConstruct)construct;
                            ExportResult = ExportProcess(theProcess, thePackage, CurrentUser, GenerationLevel, ref NamesOfObjectsNotExportedTemp);
                            if (typeName == string.Empty || typeName == "Processes" || typeName == "Folders") typeName = "Processes"; else typeName = "Objects";
                            break;
                        default:
                            break;
                    }

                    // A false result from any exporter ends this call. Nested failures also
                    // propagate up, because ExportFolder returns the result of its own
                    // ExportConstructs call.
                    if (!ExportResult)
                    {
                        output = false;
                        break;
                    }
                }
            }
            RecommendedName = recommendedName;
            TypeName = typeName;
            // Appended rather than assigned, so names the caller gathered before this call are
            // kept.
            NamesOfObjectsNotExported.AddRange(NamesOfObjectsNotExportedTemp);

            return output;
        }

        #endregion 

        #region Private Functions 

        /// <summary>
        /// Adds a readable folder that is not yet in the package. Background work then fixes its
        /// parent ID and copies its item permissions. Its contents are exported one generation
        /// deeper through ExportConstructs, and the background work is awaited before returning.
        /// The result is the result of the contents export.
        /// </summary>
        private bool ExportFolder(FolderConstructV10 Folder, PackageConstruct1000 thePackage, UserConstructV10 CurrentUser, int GenerationLevel, ref string RecommendedName, ref string TypeName, ref List<string> NamesOfObjectsNotExported)
        {
            bool output = false;

            // Null input reports failure, which stops the loop in ExportConstructs.
            if (Folder == null)
            {
                return false;
            }

            // Gates everything below. The permission check and the duplicate check can each clear
            // it, and nothing sets it back to true.
            bool canAdd = true;

            // CurrentUser must be non-null; the helper checks READ rights for its ID.
            if ( ! ValidateOperation(Folder, CurrentUser.ID, ItemPermissionType.READ) )
            {
                canAdd = false;
                // Parallel workflow exports write to this list too, so every exporter locks the
                // list object itself before adding to it.
                lock (NamesOfObjectsNotExported)
                {
                    NamesOfObjectsNotExported.Add("Folder: " + Folder.Name);
                }
            }

            // Duplicates are found by ID with a linear scan. A folder reached twice, for example
            // directly and again as another folder's child, is neither added nor walked a second
            // time.
            lock (thePackage.Folders)
            {
                foreach (FolderConstructV10 theCurrentFolder in thePackage.Folders)
                    if (theCurrentFolder.ID == Folder.ID)
                    {
                        canAdd = false;
                        break;
                    }
            }

            Task FixFolderParentIDTask = null;
            Task AddPermissionsTask = null;
            if (canAdd)
            {
                // Started before the folder is added and may still be running while the contents
                // are exported. It writes only Folder.ParentID, which nothing below reads before
                // the final WaitAll.
                FixFolderParentIDTask = Task.Factory.StartNew(() =>
                    {
                        //if this item is the generational superior, set the generational superior's parent id to the root... we are overwriting the parent id for ALL top level items
                        if (GenerationLevel == 0) Folder.ParentID = this.FindRootFolderID(Folder.ParentID);
                    }, TaskCreationOptions.PreferFairness);

                lock (thePackage.Folders)
                {
                    // The folder object itself goes into the package, so the ParentID change from
                    // the task above shows up in the package.
                    thePackage.Folders.Add(Folder);
                }

                // Copies each permission record of this folder into the package unless one with
                // the same ID is already there. The check and the add happen under one lock, so
                // two threads cannot both add the same ID.
                AddPermissionsTask = Task.Factory.StartNew(() =>
                    {
                        List<ItemPermissionsV10> tempIPs = m_DataManager.GetAllItemPermissionsForItem(Folder.ID);
                        // A null list means there is nothing to copy; it is not an error.
                        if (tempIPs != null)
                        {
                            foreach (ItemPermissionsV10 tempIP in tempIPs)
                            {
                                bool addNew = true;
                                lock (thePackage.ItemPermissions)
                                {
                                    foreach (ItemPermissionsV10 tempIPCheck in thePackage.ItemPermissions)
                                    {
                                        if (tempIPCheck.ID == tempIP.ID)
                                        {
                                            addNew = false;
                                            break;
                                        }
                                    }
                                    if (addNew)
                                        thePackage.ItemPermissions.Add(tempIP);
                                }
                            }
                        }

                    }, TaskCreationOptions.PreferFairness);
            }

            //Export its contents
            if (canAdd)
            {
                List<string> FolderContentsIDs = new List<string>();
                // Runs on a task but is waited on at once, so the listing is effectively
                // synchronous. The Wait also makes the IDs the task wrote to FolderContentsIDs
                // visible on this thread.
                Task GetFolderContentsTask = Task.Factory.StartNew(() =>
                    {
                        List<AutomationObjectInfoConstructV10> folderContents = this.GetFolderContents(Folder.ID);
                        foreach (AutomationObjectInfoConstructV10 aObjectInfoConstructV10 in folderContents)
                        {
                            FolderContentsIDs.Add(aObjectInfoConstructV10.ID);
                        }

                    }, TaskCreationOptions.PreferFairness);
                GetFolderContentsTask.Wait();
                // Children are one generation deeper, so only a folder passed in at level 0 has
                // its ParentID remapped; subfolders keep their own parents. The name, type label
                // and skipped-names list flow into the nested call by ref.
                output = ExportConstructs(FolderContentsIDs, thePackage, CurrentUser, GenerationLevel + 1, ref RecommendedName, ref TypeName, ref NamesOfObjectsNotExported);
            }
            
            // Both task variables are non-null exactly when canAdd is true. Task.WaitAll rejects
            // null entries, so this guard must match the one that started the tasks. Exceptions
            // from either task surface here wrapped in an AggregateException.
            if (canAdd)Task.WaitAll(new Task[] { FixFolderParentIDTask, AddPermissionsTask});

            return output;
        }

        /// <summary>
        /// Overload for workflow items that carry only an ID. It loads the record with
        /// ConstructType.TASK; if the lookup yields null, the next overload returns false.
        /// </summary>
        private bool ExportTask(string TaskID, PackageConstruct1000 thePackage, UserConstructV10 CurrentUser, int GenerationLevel, ref List<string> NamesOfObjectsNotExported)
        {
            TaskConstructV10 theTask = (TaskConstructV10)m_DataManager.GetRecord(TaskID, ConstructType.TASK);
            return this.ExportTask(theTask, thePackage, CurrentUser, GenerationLevel, ref NamesOfObjectsNotExported);
        }
        /// <summary>
        /// Adds a readable, new task to the package and clears its run state. Steps, properties,
        /// permissions and exclusion schedules are then filled in on four parallel tasks, all
        /// awaited before returning. Skipped tasks also return true, so the caller's loop
        /// continues, and unreadable ones are reported only through the names list.
        /// </summary>
        private bool ExportTask(TaskConstructV10 theTask, PackageConstruct1000 thePackage, UserConstructV10 CurrentUser, int GenerationLevel, ref List<string> NamesOfObjectsNotExported)
        {
            if (theTask == null)
            {
                return false;
            }

            bool canAdd = true;

            if ( ! this.ValidateOperation(theTask, CurrentUser.ID, ItemPermissionType.READ) )
            {
                canAdd = false;
                lock (NamesOfObjectsNotExported)
                {
                    // The "Task: " prefix shows the kind of each entry in the combined skipped
                    // list.
                    NamesOfObjectsNotExported.Add("Task: " + theTask.Name);
                }
            }

            // Does not clear canAdd being false from the read check. Either reason keeps the task
            // out. The task is added under the same lock as the check, before its children are
            // fetched, so a concurrent export of the same ID sees it.
            lock (thePackage.Tasks)
            {
                foreach (TaskConstructV10 theExistingTask in thePackage.Tasks)
                    if (theExistingTask.ID == theTask.ID)
                    {
                        canAdd = false;
                        break;
                    }
                if (canAdd) thePackage.Tasks.Add(theTask);
            }

            Task LoadTaskStepsTask = null;
            Task GetTaskPropertiesTask = null;
            Task GetItemPermissionsTask = null;
            Task GetExclusionSchedulesTask = null;
            if (canAdd)
            {
                // AML is replaced by the steps the data manager returns for this task's ID. No
                // other task started here touches AML.
                LoadTaskStepsTask = Task.Factory.StartNew(() =>
                    {
                        theTask.AML = m_DataManager.GetSteps(theTask.ID);
                    }, TaskCreationOptions.PreferFairness);

                // Properties are not carried on the task object; the matching properties record
                // goes into the package's own TaskProperties list below. The start and end times
                // are set to InfoManager's minimum date, and the result code and text are cleared
                // on the exported object.
                theTask.TaskProperties = null;
                theTask.EndedOn = InfoManager.GetMinDateTime();
                theTask.ResultCode = 0;
                theTask.ResultText = string.Empty;
                theTask.StartedOn = InfoManager.GetMinDateTime();

                //if this item is the generational superior, set the generational superior's parent id to the root... we are overwriting the parent id for ALL top level items
                if (GenerationLevel == 0) theTask.ParentID = "{E893A7FD-2758-4315-9181-93F8728332E5}";

                // Task Properties
                GetTaskPropertiesTask = Task.Factory.StartNew(() =>
                    {
                        TaskPropertiesConstructV10 TaskProperties = null;
                        // Only the first properties record whose parent is this task is used. A
                        // null or empty collection means no properties are exported.
                        ConstructCollection tpList = m_DataManager.GetConstructsByParentID(ConstructType.TASK_PROPERTIES, theTask.ID);
                        if (tpList != null && tpList.Count > 0) TaskProperties = (TaskPropertiesConstructV10)tpList[0];
                        if (TaskProperties != null)
                        {
                            bool addTPs = true;
                            lock (thePackage.TaskProperties)
                            {
                                foreach (TaskPropertiesConstructV10 TPCheck in thePackage.TaskProperties)
                                {
                                    if (TPCheck.ID == TaskProperties.ID)
                                    {
                                        addTPs = false;
                                        break;
                                    }
                                }
                            }
                            if (addTPs)
                            {
                                // Username and password are encrypted on two parallel tasks. Each
                                // leaves a value unchanged if it already starts with either
                                // marker, so a record encrypted earlier is not encrypted twice.
                                // Example: "admin" becomes "#!ENCRYPTED!#" followed by
                                // EncryptTripleDESSalted("admin"), while "#!ENCRYPTED!#xyz" is
                                // kept as is.
                                Task EncryptUsrTask = Task.Factory.StartNew(() =>
                                    {
                                        if (!TaskProperties.LogonUsername.StartsWith("!ENCRYPTED!") && !TaskProperties.LogonUsername.StartsWith("#!ENCRYPTED!#"))
                                            TaskProperties.LogonUsername = "#!ENCRYPTED!#" + StringManager.EncryptTripleDESSalted(TaskProperties.LogonUsername);
                                    }, TaskCreationOptions.PreferFairness);
                                Task EncryptPasTask = Task.Factory.StartNew(() =>
                                    {
                                        if (!TaskProperties.LogonPassword.StartsWith("!ENCRYPTED!") && !TaskProperties.LogonPassword.StartsWith("#!ENCRYPTED!#"))
                                            TaskProperties.LogonPassword = "#!ENCRYPTED!#" + StringManager.EncryptTripleDESSalted(TaskProperties.LogonPassword);
                                    }, TaskCreationOptions.PreferFairness);
                                // Both encryptions finish before the record is placed in the
                                // package, so the package never receives the plain values from
                                // this path.
                                Task.WaitAll(new Task[] { EncryptUsrTask, EncryptPasTask });
                                lock (thePackage.TaskProperties)
                                {
                                    thePackage.TaskProperties.Add(TaskProperties);
                                }
                            }
                        }

                    }, TaskCreationOptions.PreferFairness);
                // Permissions from every object kind share one list in the package. They are
                // copied with the same ID check under one lock as for folders.
                GetItemPermissionsTask = Task.Factory.StartNew(() =>
                    {
                        List<ItemPermissionsV10> theItemPermissions = m_DataManager.GetAllItemPermissionsForItem(theTask.ID);
                        if (theItemPermissions != null)
                        {
                            foreach (ItemPermissionsV10 theDBItemPermission in theItemPermissions)
                            {
                                bool addNew = true;
                                lock (thePackage.ItemPermissions)
                                {
                                    foreach (ItemPermissionsV10 thePackageItemPermission in thePackage.ItemPermissions)
                                    {
                                        if (thePackageItemPermission.ID == theDBItemPermission.ID)
                                        {
                                            addNew = false;
                                            break;
                                        }
                                    }
                                    if (addNew) thePackage.ItemPermissions.Add(theDBItemPermission);
                                }
                            }
                        }
                    }, TaskCreationOptions.PreferFairness);
                GetExclusionSchedulesTask = Task.Factory.StartNew(() =>
                    {
                        // Exclusion periods are requested for this ID as a TASK and appended to
                        // the task's own ExclusionSchedules list. Only this task writes to that
                        // list in this method.
                        List<ExclusionPeriod> theExclusionSchedules = m_DataManager.GetAllItemExclusionsForItem(theTask.ID, ConstructType.TASK);
                        foreach (ExclusionPeriod exclusion in theExclusionSchedules)
                        {
                            theTask.ExclusionSchedules.Add(exclusion);
                        }
                    }, TaskCreationOptions.PreferFairness);
            } //END if(canAdd)

            // All four variables are set together under canAdd, and WaitAll rejects nulls, so the
            // same guard is needed here.
            if (canAdd) Task.WaitAll(new Task[] { LoadTaskStepsTask, GetTaskPropertiesTask, GetItemPermissionsTask, GetExclusionSchedulesTask });

            return true;
        }

        /// <summary>
        /// Overload for workflow triggers that carry only an ID. It loads the record with
        /// ConstructType.TRIGGER; if the lookup yields null, the next overload returns false.
        /// </summary>
        private bool ExportTrigger(string TriggerID, PackageConstruct1000 thePackage, UserConstructV10 CurrentUser, int GenerationLevel, ref List<string> NamesOfObjectsNotExported)
        {
            TriggerConstructV10 theTrigger = (TriggerConstructV10)m_DataManager.GetRecord(TriggerID, ConstructType.TRIGGER);
            return ExportTrigger(theTrigger, thePackage, CurrentUser, GenerationLevel, ref NamesOfObjectsNotExported);
        }
        /// <summary>
        /// Same flow as ExportTask without steps or properties. A readable, new trigger is added
        /// and its run state cleared, then its permissions and exclusion schedules are fetched in
        /// parallel. In the skipped list it is labelled "Condition".
        /// </summary>
        private bool ExportTrigger(TriggerConstructV10 Trigger, PackageConstruct1000 thePackage, UserConstructV10 CurrentUser, int GenerationLevel, ref List<string> NamesOfObjectsNotExported)
        {
            if (Trigger == null)
                return false;

            bool canAdd = true;

            if ( ! ValidateOperation(Trigger, CurrentUser.ID, ItemPermissionType.READ) )
            {
                canAdd = false;
                lock (NamesOfObjectsNotExported)
                {
                    NamesOfObjectsNotExported.Add("Condition: " + Trigger.Name);
                }
            }


            lock (thePackage.Triggers)
            {
                // This scan has no break and visits every entry. The outcome is the same as
                // stopping at the first match.
                foreach (TriggerConstructV10 existingTrigger in thePackage.Triggers)
                    if (existingTrigger.ID == Trigger.ID) canAdd = false;
                // Added under the same lock as the check, before its permissions are fetched, so a
                // concurrent export of the same ID sees it.
                if (canAdd) thePackage.Triggers.Add(Trigger);
            }

            Task getItemPermissions = null;
            Task getExclusionSchedules = null;
            if (canAdd)
            {
                // Resets the same run-state fields as for tasks, on the object that is already in
                // the package.
                Trigger.EndedOn = InfoManager.GetMinDateTime();
                Trigger.ResultCode = 0;
                Trigger.ResultText = string.Empty;
                Trigger.StartedOn = InfoManager.GetMinDateTime();

                //if this item is the generational superior, set the generational superior's parent id to the root... we are overwriting the parent id for ALL top level items
                if (GenerationLevel == 0) Trigger.ParentID = "{5B00CA35-3EFB-41ea-95C0-D8B50B9BFA9F}";

                getItemPermissions = Task.Factory.StartNew(() =>
                    {
                        List<ItemPermissionsV10> theItemPermissions = m_DataManager.GetAllItemPermissionsForItem(Trigger.ID);
                        if (theItemPermissions != null)
                        {
                            foreach (ItemPermissionsV10 theDBItemPermission in theItemPermissions)
                            {
                                bool addNew = true;
                                lock (thePackage.ItemPermissions)
                                {
                                    foreach (ItemPermissionsV10 thePackageItemPermission in thePackage.ItemPermissions)
                                    {
                                        if (thePackageItemPermission.ID == theDBItemPermission.ID)
                                        {
                                            addNew = false;
                                            break;
                                        }
                                    }
                                    if (addNew)
                                        thePackage.ItemPermissions.Add(theDBItemPermission);
                                }
                            }
                        }

                    }, TaskCreationOptions.PreferFairness);

                getExclusionSchedules = Task.Factory.StartNew(() =>
                    {
                        // Exclusions are requested with ConstructType.TRIGGER along with the ID
                        // and appended to the trigger's own list.
                        List<ExclusionPeriod> theExclusionSchedules = m_DataManager.GetAllItemExclusionsForItem(Trigger.ID, ConstructType.TRIGGER);
                        foreach (ExclusionPeriod exclusion in theExclusionSchedules)
                        {
                            Trigger.ExclusionSchedules.Add(exclusion);
                        }
                    }, TaskCreationOptions.PreferFairness);
            } //END if(canAdd)
            

            // Guarded like the other exporters, because both task variables stay null when canAdd
            // is false.
            if(canAdd)Task.WaitAll(new Task[] { getItemPermissions, getExclusionSchedules });

            // Always true once the trigger is non-null.
            return true;
        }

        /// <summary>
        /// Overload for workflow items that carry only an ID. It loads the record with
        /// ConstructType.PROCESS; if the lookup yields null, the next overload returns false.
        /// </summary>
        private bool ExportProcess(string ProcessID, PackageConstruct1000 thePackage, UserConstructV10 CurrentUser, int GenerationLevel, ref List<string> NamesOfObjectsNotExported)
        {
            ProcessConstruct theProcess = (ProcessConstruct)m_DataManager.GetRecord(ProcessID, ConstructType.PROCESS);
            return this.ExportProcess(theProcess, thePackage, CurrentUser, GenerationLevel, ref NamesOfObjectsNotExported);
        }
        /// <summary>
        /// Mirrors ExportTrigger for processes: permission check, duplicate check and add under the
        /// Processes lock, run-state reset, then permissions and exclusion schedules on two awaited
        /// tasks.
        /// </summary>
        private bool ExportProcess(ProcessConstruct Process, PackageConstruct1000 thePackage, UserConstructV10 CurrentUser, int GenerationLevel, ref List<string> NamesOfObjectsNotExported)
        {
            if (Process == null)
                return false;

            bool canAdd = true;
            if ( ! ValidateOperation(Process, CurrentUser.ID, ItemPermissionType.READ) )
            {
                canAdd = false;
                lock (NamesOfObjectsNotExported)
                {
                    NamesOfObjectsNotExported.Add("Process: " + Process.Name);
                }
            }


            lock (thePackage.Processes)
            {
                foreach (ProcessConstruct existingProcess in thePackage.Processes)
                    if (existingProcess.ID == Process.ID)
                    {
                        canAdd = false;
                        break;
                    }
                // Added under the same lock as the check, before its children are fetched, so a
                // concurrent export of the same ID sees it.
                if (canAdd) thePackage.Processes.Add(Process);
            }

            Task GetItemPermissionsTask = null;
            Task getExclusionSchedulesTask = null;
            if (canAdd)
            {
                Process.EndedOn = InfoManager.GetMinDateTime();
                Process.ResultCode = 0;
                Process.ResultText = string.Empty;
                Process.StartedOn = InfoManager.GetMinDateTime();

                //if this item is the generational superior, set the generational superior's parent id to the root... we are overwriting the parent id for ALL top level items
                if (GenerationLevel == 0) Process.ParentID = "{8E19BEB0-9625-4810-AF6E-5EAD7069E83C}";

                GetItemPermissionsTask = Task.Factory.StartNew(() =>
                    {
                        List<ItemPermissionsV10> theItemPermissions = m_DataManager.GetAllItemPermissionsForItem(Process.ID);
                        if (theItemPermissions != null)
                        {
                            foreach (ItemPermissionsV10 theDBItemPermission in theItemPermissions)
                            {
                                bool addNew = true;
                                lock (thePackage.ItemPermissions)
                                {
                                    foreach (ItemPermissionsV10 thePackageItemPermission in thePackage.ItemPermissions)
                                    {
                                        if (thePackageItemPermission.ID == theDBItemPermission.ID)
                                        {
                                            addNew = false;
                                            break;
                                        }
                                    }
                                    if (addNew)
                                        thePackage.ItemPermissions.Add(theDBItemPermission);
                                }
                            }
                        }

                    }, TaskCreationOptions.PreferFairness);
                getExclusionSchedulesTask = Task.Factory.StartNew(() =>
                    {
                        // Exclusions are requested with ConstructType.PROCESS and appended to the
                        // process's own list.
                        List<ExclusionPeriod> theExclusionSchedules = m_DataManager.GetAllItemExclusionsForItem(Process.ID, ConstructType.PROCESS);
                        foreach (ExclusionPeriod exclusion in theExclusionSchedules)
                        {
                            Process.ExclusionSchedules.Add(exclusion);
                        }
                    }, TaskCreationOptions.PreferFairness);
            }

            // Both task variables stay null unless canAdd is true, so the wait is guarded the same
            // way.
            if(canAdd)Task.WaitAll(new Task[] { GetItemPermissionsTask, getExclusionSchedulesTask });

            // Always true for a non-null process, so a skipped process does not stop
            // ExportConstructs.
            return true;
        }

        /// <summary>
        /// Overload for nested workflow items that carry only an ID. It loads the record with
        /// ConstructType.WORKFLOW; if the lookup yields null, the next overload returns false.
        /// </summary>
        private bool ExportWorkflow(String WorkflowID, PackageConstruct1000 thePackage, UserConstructV10 CurrentUser, int GenerationLevel, ref List<String> NamesOfObjectsNotExported)
        {
            WorkFlowConstructV10 theWorkFlow = (WorkFlowConstructV10)m_DataManager.GetRecord(WorkflowID, ConstructType.WORKFLOW);
            return this.ExportWorkflow(theWorkFlow, thePackage, CurrentUser, GenerationLevel, ref NamesOfObjectsNotExported);
        }
        /// <summary>
        /// Adds a readable, new workflow and clears its run state. In parallel it collects the
        /// workflow's properties, default task properties, item properties for the workflow and for
        /// each item and trigger, permissions and exclusion schedules. It also exports every
        /// trigger, task, process and nested workflow that the items refer to. All of this work is
        /// awaited before the skipped names are merged into the caller's list.
        /// </summary>
        private bool ExportWorkflow(WorkFlowConstructV10 Workflow, PackageConstruct1000 thePackage, UserConstructV10 CurrentUser, int GenerationLevel, ref List<String> NamesOfObjectsNotExported)
        {
            if (Workflow == null)
                return false;

            bool canAdd = true;

            if ( ! this.ValidateOperation(Workflow, CurrentUser.ID, ItemPermissionType.READ) )
            {
                canAdd = false;
                lock (NamesOfObjectsNotExported)
                {
                    NamesOfObjectsNotExported.Add("Workflow: " + Workflow.Name);
                }
            }

            // The workflow is added under the same lock as the check, before its references are
            // followed. A workflow that is reached again, including one that refers back to
            // itself, stops here and ends the recursion.
            lock (thePackage.WorkFlows)
            {
                foreach (WorkFlowConstructV10 theExistingWorkflow in thePackage.WorkFlows)
                    if (theExistingWorkflow.ID == Workflow.ID)
                    {
                        canAdd = false;
                        break;
                    }
                if (canAdd) thePackage.WorkFlows.Add(Workflow);
            }

            // Shared by the four reference-export tasks below. Each child exporter locks this list
            // before adding to it, and it is merged into NamesOfObjectsNotExported only after all
            // of them finish.
            List<String> tempNamesOfObjectsNotExported = new List<string>();
            Task GetWorkflowPropertiesTask = null;
            Task GetTaskPropertiesTask = null;
            Task GetWorkflowItemPropertiesForWorkflowTask = null;
            Task GetWorkflowItemPropertiesForWorkflowItemsTask = null;
            Task GetItemPermissionsTask = null;
            Task GetExclusionSchedulesTask = null;
            Task WorkflowExportTask = null;
            if (canAdd)
            {
                // Update Parent IDs & All Other Construct Props
                Workflow.EndedOn = InfoManager.GetMinDateTime();
                // These run-state resets happen on the calling thread before any of the tasks
                // below start.
                Workflow.ResultCode = 0;
                Workflow.ResultText = string.Empty;
                Workflow.StartedOn = InfoManager.GetMinDateTime();
                //if this item is the generational superior, set the generational superior's parent id to the root... we are overwriting the parent id for ALL top level items
                if (GenerationLevel == 0) Workflow.ParentID = "{589D12C2-1282-4466-B7E3-FE547509AF31}";

                // Workflow Properties
                GetWorkflowPropertiesTask = Task.Factory.StartNew(() =>
                    {
                        WorkflowPropertiesConstruct awf = null;
                        // Only the first workflow properties record whose parent is this workflow
                        // is exported.
                        ConstructCollection awfList = m_DataManager.GetConstructsByParentID(ConstructType.WORKFLOW_PROPERTIES, Workflow.ID);
                        if (awfList != null && awfList.Count > 0) awf = (WorkflowPropertiesConstruct)awfList[0];
                        if (awf != null)
                        {
                            bool addWFs = true;
                            lock (thePackage.WorkFlowProperties)
                            {
                                foreach (WorkflowPropertiesConstruct awfCheck in thePackage.WorkFlowProperties)
                                {
                                    if (awfCheck.ID == awf.ID)
                                    {
                                        addWFs = false;
                                        break;
                                    }
                                }
                            }
                            if (addWFs)
                            {
                                lock (thePackage.WorkFlowProperties)
                                {
                                    thePackage.WorkFlowProperties.Add(awf);
                                }
                            }
                        }
                    }, TaskCreationOptions.PreferFairness);

                // Default Task Properties
                GetTaskPropertiesTask = Task.Factory.StartNew(() =>
                    {
                        TaskPropertiesConstructV10 DefaultTaskProperties = null;
                        // Task properties can belong to a workflow as well as to a task. They go
                        // into the same TaskProperties list, with the same marker check and
                        // encryption as in ExportTask.
                        ConstructCollection aTaskPropertiesList = m_DataManager.GetConstructsByParentID(ConstructType.TASK_PROPERTIES, Workflow.ID);
                        if (aTaskPropertiesList != null && aTaskPropertiesList.Count > 0) DefaultTaskProperties = (TaskPropertiesConstructV10)aTaskPropertiesList[0];
                        if (DefaultTaskProperties != null)
                        {
                            bool addTs = true;
                            lock (thePackage.TaskProperties)
                            {
                                foreach (TaskPropertiesConstructV10 DTPCheck in thePackage.TaskProperties)
                                {
                                    if (DTPCheck.ID == DefaultTaskProperties.ID)
                                    {
                                        addTs = false;
                                        break;
                                    }
                                }
                            }
                            if (addTs)
                            {
                                Task EncryptUsrTask = Task.Factory.StartNew(() =>
                                    {
                                        if (!DefaultTaskProperties.LogonUsername.StartsWith("!ENCRYPTED!") && !DefaultTaskProperties.LogonUsername.StartsWith("#!ENCRYPTED!#"))
                                            DefaultTaskProperties.LogonUsername = "#!ENCRYPTED!#" + StringManager.EncryptTripleDESSalted(DefaultTaskProperties.LogonUsername);
                                    }, TaskCreationOptions.PreferFairness);
                                Task EncryptPasTask = Task.Factory.StartNew(() =>
                                    {
                                        if (!DefaultTaskProperties.LogonPassword.StartsWith("!ENCRYPTED!") && !DefaultTaskProperties.LogonPassword.StartsWith("#!ENCRYPTED!#"))
                                            DefaultTaskProperties.LogonPassword = "#!ENCRYPTED!#" + StringManager.EncryptTripleDESSalted(DefaultTaskProperties.LogonPassword);
                                    }, TaskCreationOptions.PreferFairness);
                                // Encryption finishes before the record is added to the package.
                                Task.WaitAll(new Task[] { EncryptUsrTask, EncryptPasTask });
                                lock (thePackage.TaskProperties)
                                {
                                    thePackage.TaskProperties.Add(DefaultTaskProperties);
                                }
                            }
                        }

                    }, TaskCreationOptions.PreferFairness);

                // Workflow Item Properties for wf
                GetWorkflowItemPropertiesForWorkflowTask = Task.Factory.StartNew(() =>
                    {
                        WorkflowItemPropertiesConstruct awfi = null;
                        // Covers the item-properties record whose parent is the workflow itself.
                        // The next task handles records whose parent is a single item or trigger.
                        ConstructCollection awfiList = m_DataManager.GetConstructsByParentID(ConstructType.WORKFLOW_ITEM_PROPERTIES, Workflow.ID);
                        if (awfiList != null && awfiList.Count > 0) awfi = (WorkflowItemPropertiesConstruct)awfiList[0];
                        if (awfi != null)
                        {
                            bool addWFIs = true;
                            lock (thePackage.WorkflowItemProperties)
                            {
                                foreach (WorkflowItemPropertiesConstruct awfiCheck in thePackage.WorkflowItemProperties)
                                {
                                    if (awfiCheck.ID == awfi.ID)
                                    {
                                        addWFIs = false;
                                        break;
                                    }
                                }
                            }
                            if (addWFIs)
                            {
                                lock (thePackage.WorkflowItemProperties)
                                {
                                    thePackage.WorkflowItemProperties.Add(awfi);
                                }
                            }
                        }

                    }, TaskCreationOptions.PreferFairness);

                // Workflow Item Props for wf items
                GetWorkflowItemPropertiesForWorkflowItemsTask = Task.Factory.StartNew(() =>
                    {
                        // Items and triggers are combined in one ArrayList so that a single loop
                        // looks up the first item-properties record for each node by the node's
                        // own ID. Example: a workflow with three items and one trigger makes four
                        // lookups.
                        ArrayList Nodes = new ArrayList();
                        Nodes.AddRange(Workflow.Items);
                        Nodes.AddRange(Workflow.Triggers);
                        foreach (WorkflowItemConstructV10 wfNode in Nodes) //Items and Triggers
                        {
                            WorkflowItemPropertiesConstruct anItemProp = null;
                            ConstructCollection anItemPropList = m_DataManager.GetConstructsByParentID(ConstructType.WORKFLOW_ITEM_PROPERTIES, wfNode.ID);
                            if (anItemPropList != null && anItemPropList.Count > 0) anItemProp = (WorkflowItemPropertiesConstruct)anItemPropList[0];
                            if (anItemProp != null)
                            {
                                bool addNew = true;
                                lock (thePackage.WorkflowItemProperties)
                                {
                                    foreach (WorkflowItemPropertiesConstruct anItemPropAdded in thePackage.WorkflowItemProperties)
                                    {
                                        if (anItemPropAdded.ID == anItemProp.ID)
                                        {
                                            addNew = false;
                                            break;
                                        }
                                    }
                                }
                                if (addNew)
                                {
                                    lock (thePackage.WorkflowItemProperties)
                                    {
                                        thePackage.WorkflowItemProperties.Add(anItemProp);
                                    }
                                }
                            }
                        }

                    }, TaskCreationOptions.PreferFairness);

                // Copies the workflow's own permissions with the shared ID check. Referenced
                // objects copy theirs in their own exporters.
                GetItemPermissionsTask = Task.Factory.StartNew(() =>
                    {
                        List<ItemPermissionsV10> theItemPermissions = m_DataManager.GetAllItemPermissionsForItem(Workflow.ID);
                        if (theItemPermissions != null)
                        {
                            foreach (ItemPermissionsV10 theDBItemPermission in theItemPermissions)
                            {
                                bool addNew = true;
                                lock (thePackage.ItemPermissions)
                                {
                                    foreach (ItemPermissionsV10 thePackageItemPermission in thePackage.ItemPermissions)
                                    {
                                        if (thePackageItemPermission.ID == theDBItemPermission.ID)
                                        {
                                            addNew = false;
                                            break;
                                        }
                                    }
                                    if (addNew)
                                        thePackage.ItemPermissions.Add(theDBItemPermission);
                                }
                            }
                        }

                    }, TaskCreationOptions.PreferFairness);

                GetExclusionSchedulesTask = Task.Factory.StartNew(() =>
                {
                    // Exclusions are requested with ConstructType.WORKFLOW and appended to the
                    // workflow's own list.
                    List<ExclusionPeriod> theExclusionSchedules = m_DataManager.GetAllItemExclusionsForItem(Workflow.ID, ConstructType.WORKFLOW);
                    foreach (ExclusionPeriod exclusion in theExclusionSchedules)
                    {
                        Workflow.ExclusionSchedules.Add(exclusion);
                    }
                    
                }, TaskCreationOptions.PreferFairness);

                // Follows the workflow's references on four parallel tasks, one per kind, and
                // completes only when all four have. The outer WaitAll therefore covers the whole
                // recursive export. Each child exporter checks the package for duplicates under
                // its own lock, so an object referenced from several places is added once.
                WorkflowExportTask = Task.Factory.StartNew(() =>
                {
                    Task GetAllTriggers = Task.Factory.StartNew(() =>
                    {
                        foreach (WorkFlowTriggerConstructV10 curTrigger in Workflow.Triggers)
                        {
                            // A trigger node points at its stored trigger through ConstructID.
                            // Nodes with a null or empty ID are skipped.
                            String TriggerID = curTrigger.ConstructID;
                            if (!String.IsNullOrEmpty(TriggerID))
                            {
                                // Level 0 gives referenced triggers the fixed trigger parent ID.
                                // The return value is ignored, so a trigger that cannot be loaded
                                // does not fail the workflow.
                                this.ExportTrigger(TriggerID, thePackage, CurrentUser, 0, ref tempNamesOfObjectsNotExported);
                            }
                        }
                    }, TaskCreationOptions.PreferFairness);
                    Task GetAllTasks = Task.Factory.StartNew(() =>
                    {
                        foreach (WorkflowItemConstructV10 curTask in Workflow.Items)
                        {
                            // Only TASK items are handled here. Processes and workflows are picked
                            // out by the sibling loops over the same Items list.
                            if (curTask.ConstructType == ConstructType.TASK)
                            {
                                String TaskID = curTask.ConstructID;
                                if (!String.IsNullOrEmpty(TaskID))
                                {
                                    this.ExportTask(TaskID, thePackage, CurrentUser, 0, ref tempNamesOfObjectsNotExported);
                                }
                            }
                        }
                    }, TaskCreationOptions.PreferFairness);
                    Task GetAllProcesses = Task.Factory.StartNew(() =>
                    {
                        foreach (WorkflowItemConstructV10 curProcess in Workflow.Items)
                        {
                            if (curProcess.ConstructType == ConstructType.PROCESS)
                            {
                                String ProcessID = curProcess.ConstructID;
                                if (!String.IsNullOrEmpty(ProcessID))
                                {
                                    // Referenced processes are exported at level 0 as well, and
                                    // their return values are ignored in the same way.
                                    this.ExportProcess(ProcessID, thePackage, CurrentUser, 0, ref tempNamesOfObjectsNotExported);
                                }
                            }
                        }
                    }, TaskCreationOptions.PreferFairness);
                    Task GetAllWorkflows = Task.Factory.StartNew(() =>
                    {
                        foreach (WorkflowItemConstructV10 curWorkflow in Workflow.Items)
                        {
                            if (curWorkflow.ConstructType == ConstructType.WORKFLOW)
                            {
                                String BPAWorkflowID = curWorkflow.ConstructID;
                                if (!String.IsNullOrEmpty(BPAWorkflowID))
                                {
                                    // Nested workflows go one level deeper and keep their own
                                    // ParentID. A workflow already in the package stops at its
                                    // duplicate check, which ends cycles, including a workflow
                                    // that refers to itself.
                                    this.ExportWorkflow(BPAWorkflowID, thePackage, CurrentUser, GenerationLevel + 1, ref tempNamesOfObjectsNotExported);
                                }
                            }
                        }
                    }, TaskCreationOptions.PreferFairness);

                    // Exceptions from any reference export fault this task, and the outer WaitAll
                    // rethrows them wrapped again.
                    Task.WaitAll(new Task[] { GetAllTriggers, GetAllTasks, GetAllProcesses, GetAllWorkflows });
                });
            } //END if(canAdd)

            // Every task variable stays null when canAdd is false, and WaitAll rejects null
            // entries, so the guard is required. Exceptions from any of the seven tasks, including
            // nested exports, arrive here as an AggregateException.
            if(canAdd)Task.WaitAll(new Task[] { 
                GetWorkflowPropertiesTask, 
                GetTaskPropertiesTask,
                GetWorkflowItemPropertiesForWorkflowTask, 
                GetWorkflowItemPropertiesForWorkflowItemsTask, 
                GetItemPermissionsTask, 
                GetExclusionSchedulesTask,
                WorkflowExportTask
            });
            
            // Also runs when the workflow was skipped; the temporary list is then empty and
            // nothing is added. The lock matches the one used by exporters that may be writing to
            // the same list from a parent workflow.
            lock (NamesOfObjectsNotExported)
            {
                NamesOfObjectsNotExported.AddRange(tempNamesOfObjectsNotExported);
            }

            

            // Always true for a non-null workflow, so a workflow never stops the loop in
            // ExportConstructs.
            return true;
        }
        
        #endregion
    }
}
