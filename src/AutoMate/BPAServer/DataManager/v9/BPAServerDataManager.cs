using System;
using System.Collections.Generic;
using AutoMate.Constructs.v9;
using ConstructType = AutoMate.Constructs.v10.ConstructType;

namespace AutoMate.BPAServer.DataManager.v9
{
    /// <summary>
    /// Reads the records of a version 9 store, which a migration uses as its source. Load the
    /// store with a Load…DataAdapter call first.
    /// </summary>
    public class BPAServerDataManager
    {
        private const string ConstructsNamespace = "AutoMate.Constructs.v9";

        private DataStore m_Store;

        /// <summary>
        /// The server type says who the data manager works for; the store is always opened
        /// directly.
        /// </summary>
        public BPAServerDataManager(ServerType theServerType)
        {
        }

        #region Loading

        public void LoadMySQLDataAdapter(string ConnectionString)
        {
            Load(StoreProvider.MySql, ConnectionString);
        }

        public void LoadSQLDataAdapter(string ConnectionString)
        {
            Load(StoreProvider.SqlServer, ConnectionString);
        }

        public void LoadODPDataAdapter(string ConnectionString)
        {
            Load(StoreProvider.Oracle, ConnectionString);
        }

        public void LoadOleDbDataAdapter(string ConnectionString)
        {
            Load(StoreProvider.OleDb, ConnectionString);
        }

        private void Load(StoreProvider Provider, string ConnectionString)
        {
            if (m_Store != null)
                m_Store.Close();
            m_Store = null;
            m_Store = new DataStore(Provider, ConnectionString, ConstructsNamespace);
        }

        private DataStore Store
        {
            get
            {
                if (m_Store == null)
                    throw new InvalidOperationException("No datastore has been loaded.");
                return m_Store;
            }
        }

        /// <summary>
        /// Commits what was written and closes the store.
        /// </summary>
        public void Flush()
        {
            Store.Flush();
        }

        #endregion

        #region Reading

        public ConstructCollection GetAllConstructs(ConstructType theConstructType)
        {
            return ToCollection(Store.ReadAll(theConstructType));
        }

        /// <summary>
        /// The records of the given kind that WhereClause (over the columns ID, ParentID, Name and,
        /// for permissions and exclusions, ConstructID) selects; an empty clause selects all.
        /// </summary>
        public ConstructCollection GetConstructsWithWhereClause(ConstructType theConstructType, string WhereClause)
        {
            return ToCollection(Store.ReadWhere(theConstructType, WhereClause));
        }

        public ConstructCollection GetAllItemPermissions()
        {
            return GetAllConstructs(ConstructType.ItemPermissions);
        }

        public ConstructCollection GetAllSystemPermissions()
        {
            return GetAllConstructs(ConstructType.SystemPermissions);
        }

        public ServerPropertiesConstruct GetServerProperties(string ID)
        {
            return (ServerPropertiesConstruct)Store.ReadByID(ConstructType.ServerProperties, ID);
        }

        /// <summary>
        /// The exclusions whose owner's ID matches OwnerID with LIKE, so "%" gives every
        /// exclusion. The owner's ID alone identifies it; the kind is not compared.
        /// </summary>
        public List<ExclusionPeriod> GetAllItemExclusionsForItem(string OwnerID, ConstructType OwnerType)
        {
            return Store.ReadByConstructID(ConstructType.Exclusion, OwnerID).ConvertAll(Record => (ExclusionPeriod)Record);
        }
        #endregion

        private static ConstructCollection ToCollection(List<object> Records)
        {
            ConstructCollection Collection = new ConstructCollection();
            Collection.AddRange(Records);
            return Collection;
        }
    }
}
