// Stand-in for Oracle.ManagedDataAccess: no Oracle client for net48 is served here and no Oracle
// server can be had. It carries only the members the library calls, built on System.Data.Common,
// and opening a connection fails as it does when no server answers.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection : DbConnection
    {
        private string m_ConnectionString;
        private ConnectionState m_State = ConnectionState.Closed;

        public OracleConnection() { }
        public OracleConnection(string connectionString) { m_ConnectionString = connectionString; }

        public override string ConnectionString { get { return m_ConnectionString; } set { m_ConnectionString = value; } }
        public override string Database { get { return string.Empty; } }
        public override string DataSource { get { return new DbConnectionStringBuilder { ConnectionString = m_ConnectionString ?? "" }.TryGetValue("DATA SOURCE", out object ds) ? ds.ToString() : string.Empty; } }
        public override string ServerVersion { get { return string.Empty; } }
        public override ConnectionState State { get { return m_State; } }

        /// <summary>
        /// This stub always throws, so State never becomes Open, unlike the real client, which
        /// connects to the server named in the connection string.
        /// </summary>
        public override void Open()
        {
            throw new InvalidOperationException("ORA-12541: TNS:no listener at " + DataSource);
        }

        public override void Close() { m_State = ConnectionState.Closed; }
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        /// <summary>
        /// This stub throws whatever the state, whereas the real connection begins a transaction
        /// once it is open.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new InvalidOperationException("Connection is not open."); }
        protected override DbCommand CreateDbCommand() { return new OracleCommand { Connection = this }; }
    }

    public class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection m_Parameters = new OracleParameterCollection();

        public OracleCommand() { }
        public OracleCommand(string commandText, OracleConnection connection) { CommandText = commandText; Connection = connection; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OracleConnection Connection { get; set; }
        public new OracleParameterCollection Parameters { get { return m_Parameters; } }
        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (OracleConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return m_Parameters; } }
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new OracleParameter(); }

        private void RequireOpen()
        {
            if (Connection == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("Connection must be open for this operation.");
        }

        /// <summary>
        /// Because Open always throws in this stub, these checks always fail, and none of the
        /// Execute methods ever returns; the real command runs the SQL on the server.
        /// </summary>
        public override int ExecuteNonQuery() { RequireOpen(); return 0; }
        public override object ExecuteScalar() { RequireOpen(); return null; }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { RequireOpen(); return null; }
    }

    public class OracleParameter : DbParameter
    {
        public OracleParameter() { }
        public OracleParameter(string name, object value) { ParameterName = name; Value = value; }

        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override int Size { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.String; }
    }

    public class OracleParameterCollection : DbParameterCollection
    {
        private readonly System.Collections.ArrayList m_List = new System.Collections.ArrayList();

        public override int Count { get { return m_List.Count; } }
        public override object SyncRoot { get { return m_List.SyncRoot; } }
        public override int Add(object value) { return m_List.Add(value); }
        public OracleParameter Add(string name, object value) { OracleParameter p = new OracleParameter(name, value); m_List.Add(p); return p; }
        public override void AddRange(Array values) { m_List.AddRange(values); }
        public override void Clear() { m_List.Clear(); }
        public override bool Contains(object value) { return m_List.Contains(value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { m_List.CopyTo(array, index); }
        public override System.Collections.IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
        public override int IndexOf(object value) { return m_List.IndexOf(value); }
        public override int IndexOf(string parameterName)
        {
            for (int i = 0; i < m_List.Count; i++)
                if (((DbParameter)m_List[i]).ParameterName == parameterName) return i;
            return -1;
        }
        public override void Insert(int index, object value) { m_List.Insert(index, value); }
        public override void Remove(object value) { m_List.Remove(value); }
        public override void RemoveAt(int index) { m_List.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { m_List.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return (DbParameter)m_List[index]; }
        protected override DbParameter GetParameter(string parameterName) { return (DbParameter)m_List[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { m_List[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value) { m_List[IndexOf(parameterName)] = value; }
    }
}
