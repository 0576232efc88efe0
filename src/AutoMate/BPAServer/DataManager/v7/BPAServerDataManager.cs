using AutoMate.Constructs.v7;

namespace AutoMate.BPAServer.DataManager.v7
{
    /// <summary>
    /// Reads the records of a version 7 store, which a migration uses as its source. Load the
    /// store with a Load…DataAdapter call first. Version 7 keeps each task's AML apart from the
    /// task, in the Steps table (GetSteps).
    /// </summary>
    public class BPAServerDataManager : StoreDataManager<ConstructCollection>
    {
        /// <summary>
        /// The server type says who the data manager works for; the store is always opened
        /// directly.
        /// </summary>
        public BPAServerDataManager(ServerType theServerType) : base("AutoMate.Constructs.v7")
        {
        }

        /// <summary>
        /// Opens a VistaDB store file, e.g. "Data Source=C:\Stores\bpa.vdb3".
        /// </summary>
        public void LoadVistaDbDataAdapter(string ConnectionString)
        {
            Load(StoreProvider.VistaDb, ConnectionString);
        }

        /// <summary>
        /// Closes the store.
        /// </summary>
        public void UnloadDataAdapter()
        {
            Store.Close();
        }

        /// <summary>
        /// The AML kept for the task with the given ID, or null.
        /// </summary>
        public string GetSteps(string TaskID)
        {
            return Store.ReadSteps(TaskID);
        }

        /// <summary>
        /// The store's system record. A bpasystem row that holds no record gives a new one with
        /// the row's ID and schema version. Throws when the store has no bpasystem row.
        /// </summary>
        public BPASystemConstruct GetBPASystemConstruct()
        {
            string SystemID;
            int SchemaVersion;
            BPASystemConstruct theSystem = (BPASystemConstruct)Store.ReadSystemRecord(out SystemID, out SchemaVersion);
            if (theSystem == null)
            {
                theSystem = new BPASystemConstruct();
                theSystem.ID = SystemID;
                theSystem.SchemaVersion = SchemaVersion;
            }
            return theSystem;
        }
    }
}
