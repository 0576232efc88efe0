using System;
using System.Collections;
using System.Collections.Generic;
using AutoMate.Constructs.v10;

namespace AutoMate.BPAServer.DataManager
{
    /// <summary>
    /// What the data managers of versions 7 to 10 share: loading a store through one of the
    /// providers, reading the records of a kind into the version's ConstructCollection, and Flush.
    /// Each version's BPAServerDataManager adds the calls that are made on that version.
    /// </summary>
    public abstract class StoreDataManager<TCollection> where TCollection : ArrayList, new()
    {
        private readonly string m_ConstructsNamespace;

        private DataStore m_Store;

        /// <summary>
        /// ConstructsNamespace is where the version's record classes are looked up when they are
        /// read back.
        /// </summary>
        protected StoreDataManager(string ConstructsNamespace)
        {
            m_ConstructsNamespace = ConstructsNamespace;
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

        protected void Load(StoreProvider Provider, string ConnectionString)
        {
            if (m_Store != null)
                m_Store.Close();
            m_Store = null;
            m_Store = new DataStore(Provider, ConnectionString, m_ConstructsNamespace);
        }

        protected DataStore Store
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

        public TCollection GetAllConstructs(ConstructType theConstructType)
        {
            return ToCollection(Store.ReadAll(theConstructType));
        }

        /// <summary>
        /// The records of the given kind that WhereClause (over the columns ID, ParentID, Name and,
        /// for permissions and exclusions, ConstructID) selects; an empty clause selects all.
        /// </summary>
        public TCollection GetConstructsWithWhereClause(ConstructType theConstructType, string WhereClause)
        {
            return ToCollection(Store.ReadWhere(theConstructType, WhereClause));
        }

        public TCollection GetAllItemPermissions()
        {
            return GetAllConstructs(ConstructType.ItemPermissions);
        }

        public TCollection GetAllSystemPermissions()
        {
            return GetAllConstructs(ConstructType.SystemPermissions);
        }

        #endregion

        protected static TCollection ToCollection(List<object> Records)
        {
            TCollection Collection = new TCollection();
            Collection.AddRange(Records);
            return Collection;
        }
    }
}
