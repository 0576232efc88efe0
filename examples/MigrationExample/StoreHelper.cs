using System.Collections.Generic;

using AutoMate.BPAServer.DataManager.v10;
using AutoMate.BPAServer.Migration.v10;
using AutoMate.Constructs.v10;

namespace MigrationExample
{
    /// <summary>
    /// The caller's side of an export or import: plain answers read from a version 10 store.
    /// Every user may do everything.
    /// </summary>
    public class StoreHelper : IExportHelper, IImportHelper
    {
        private static readonly ConstructType[] FolderContentKinds = { ConstructType.Folder, ConstructType.Task, ConstructType.Process, ConstructType.Workflow, ConstructType.Trigger };

        private readonly BPAServerDataManager m_DataManager;

        public StoreHelper(BPAServerDataManager DataManager)
        {
            m_DataManager = DataManager;
        }

        public bool ValidateOperation(ObjectConstruct Construct, string UserID, ItemPermissionType Operation)
        {
            return true;
        }

        /// <summary>
        /// Follows the parent chain up to the first ID that is not a stored folder: a root folder.
        /// </summary>
        public string FindRootFolderID(string FolderParentID)
        {
            string ID = FolderParentID;
            ObjectConstruct Folder = m_DataManager.GetRecord(ID, ConstructType.Folder);
            while (Folder != null && !string.IsNullOrEmpty(Folder.ParentID) && Folder.ParentID != ID)
            {
                ID = Folder.ParentID;
                Folder = m_DataManager.GetRecord(ID, ConstructType.Folder);
            }
            return ID;
        }

        public List<AutomationObjectInfoConstruct> GetObjectInfosOfFolderContents(string FolderID)
        {
            List<AutomationObjectInfoConstruct> Result = new List<AutomationObjectInfoConstruct>();
            foreach (ConstructType Kind in FolderContentKinds)
            {
                foreach (ObjectConstruct Construct in m_DataManager.GetConstructsByParentID(Kind, FolderID))
                {
                    Result.Add(new AutomationObjectInfoConstruct(Construct));
                }
            }
            return Result;
        }

        /// <summary>
        /// The name itself when no object of that kind in the folder has it, else the name with
        /// " (2)", " (3)"… appended, whichever is free first.
        /// </summary>
        public string FindLocallyUniqueName(string FolderID, string ConstructName, ConstructType ConstructType)
        {
            List<string> Taken = new List<string>();
            foreach (ObjectConstruct Construct in m_DataManager.GetConstructsByParentID(ConstructType, FolderID))
            {
                Taken.Add((Construct.Name ?? string.Empty).ToLower());
            }

            string Name = ConstructName;
            for (int i = 2; Taken.Contains(Name.ToLower()); i++)
            {
                Name = string.Format("{0} ({1})", ConstructName, i);
            }
            return Name;
        }

        public TaskPropertiesConstruct GetCompositeTaskProperties(string TaskID, string AgentID, string WorkflowID, string ServerID, TaskPropertiesConstruct Prototype)
        {
            return Prototype;
        }

        public WorkflowPropertiesConstruct GetCompositeWorkflowProperties(string WorkflowID, string ServerID, WorkflowPropertiesConstruct Prototype)
        {
            return Prototype;
        }
    }
}
