using System.Collections.Generic;
using AutoMate.Constructs.v10;

namespace AutoMate.BPAServer.DataManager.v10
{
    /// <summary>
    /// Reads and writes the records of a version 10 store. Load one of the stores with a
    /// Load…DataAdapter call first; writes are kept in one transaction until Flush commits them and
    /// closes the store. A task's AML is kept in the task record. Calls may come from several
    /// threads.
    /// </summary>
    public class BPAServerDataManager : StoreDataManager<ConstructCollection>
    {
        /// <summary>
        /// The server type says who the data manager works for; the store is always opened
        /// directly.
        /// </summary>
        public BPAServerDataManager(ServerType theServerType) : base("AutoMate.Constructs.v10")
        {
        }

        #region Reading

        public ConstructCollection GetAllWorkflows()
        {
            return GetAllConstructs(ConstructType.Workflow);
        }

        public ConstructCollection GetConstructsByParentID(ConstructType theConstructType, string ParentID)
        {
            return ToCollection(Store.ReadByParentID(theConstructType, ParentID));
        }

        public ConstructCollection GetAllApiPermissions()
        {
            return GetAllConstructs(ConstructType.ApiPermissions);
        }

        /// <summary>
        /// The item permissions that belong to the construct with the given ID.
        /// </summary>
        public List<ItemPermissionsConstruct> GetAllItemPermissionsForItem(string ConstructID)
        {
            return Store.ReadByConstructID(ConstructType.ItemPermissions, ConstructID).ConvertAll(Record => (ItemPermissionsConstruct)Record);
        }

        /// <summary>
        /// The exclusions whose owner's ID matches OwnerID with LIKE, so "%" gives every
        /// exclusion. The owner's ID alone identifies it; the kind is not compared.
        /// </summary>
        public List<ExclusionPeriod> GetAllItemExclusionsForItem(string OwnerID, ConstructType OwnerType)
        {
            return Store.ReadByConstructID(ConstructType.Exclusion, OwnerID).ConvertAll(Record => (ExclusionPeriod)Record);
        }

        public ServerPropertiesConstruct GetServerProperties(string ID)
        {
            return (ServerPropertiesConstruct)Store.ReadByID(ConstructType.ServerProperties, ID);
        }

        /// <summary>
        /// The folder, task, process, workflow or trigger with the given ID, or null.
        /// </summary>
        public AutomationConstruct GetRecord(string ID)
        {
            ConstructType[] Kinds = { ConstructType.Folder, ConstructType.Task, ConstructType.Process, ConstructType.Workflow, ConstructType.Trigger };
            foreach (ConstructType Kind in Kinds)
            {
                object Record = Store.ReadByID(Kind, ID);
                if (Record != null)
                    return (AutomationConstruct)Record;
            }
            return null;
        }

        /// <summary>
        /// The record of the given kind with the given ID, or null.
        /// </summary>
        public ObjectConstruct GetRecord(string ID, ConstructType theConstructType)
        {
            return (ObjectConstruct)Store.ReadByID(theConstructType, ID);
        }

        /// <summary>
        /// The AML of the task with the given ID, or null when there is no such task.
        /// </summary>
        public string GetSteps(string TaskID)
        {
            TaskConstruct Task = (TaskConstruct)Store.ReadByID(ConstructType.Task, TaskID);
            return Task == null ? null : Task.AML;
        }

        #endregion

        #region Writing

        public void CreateRecord(ObjectConstruct Record)
        {
            Store.Insert(Record);
        }

        /// <summary>
        /// Replaces the stored record with the same ID, or adds it when there is none. The user
        /// is not recorded.
        /// </summary>
        public void UpdateRecord(ObjectConstruct Record, string UserID)
        {
            Store.Save(Record);
        }

        public void DeleteRecord(string ID, ConstructType theConstructType, string UserID)
        {
            Store.Delete(theConstructType, ID);
        }

        /// <summary>
        /// Puts the AML into the stored task with the given ID; nothing happens when there is no
        /// such task.
        /// </summary>
        public void SetSteps(string TaskID, string Aml)
        {
            TaskConstruct Task = (TaskConstruct)Store.ReadByID(ConstructType.Task, TaskID);
            if (Task != null)
            {
                Task.AML = Aml;
                Store.Save(Task);
            }
        }

        #endregion
    }
}
