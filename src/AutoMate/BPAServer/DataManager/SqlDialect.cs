using System;
using System.Data.Common;

namespace AutoMate.BPAServer.DataManager
{
    /// <summary>
    /// What differs between the providers in the SQL a store runs: how names are quoted, the
    /// column types of the tables, and how a value is passed as a parameter.
    /// </summary>
    internal sealed class SqlDialect
    {
        private readonly string m_QuoteOpen;
        private readonly string m_QuoteClose;
        private readonly string m_ParameterMarker;
        private readonly string m_ParameterNamePrefix;

        /// <summary>Column type of the key and ID columns.</summary>
        public string KeyType { get; private set; }

        /// <summary>Column type of the Name column.</summary>
        public string NameType { get; private set; }

        /// <summary>Column type that holds a serialized record or a task's AML.</summary>
        public string LongTextType { get; private set; }

        /// <summary>Column type of a whole number.</summary>
        public string IntegerType { get; private set; }

        private SqlDialect(string QuoteOpen, string QuoteClose, string ParameterMarker, string ParameterNamePrefix,
                           string KeyType, string NameType, string LongTextType, string IntegerType)
        {
            m_QuoteOpen = QuoteOpen;
            m_QuoteClose = QuoteClose;
            m_ParameterMarker = ParameterMarker;
            m_ParameterNamePrefix = ParameterNamePrefix;
            this.KeyType = KeyType;
            this.NameType = NameType;
            this.LongTextType = LongTextType;
            this.IntegerType = IntegerType;
        }

        public static SqlDialect For(StoreProvider Provider)
        {
            switch (Provider)
            {
                case StoreProvider.MySql:
                    return new SqlDialect("`", "`", "@", "@", "VARCHAR(128)", "VARCHAR(255)", "LONGTEXT", "INT");
                case StoreProvider.SqlServer:
                    return new SqlDialect("[", "]", "@", "@", "NVARCHAR(128)", "NVARCHAR(255)", "NVARCHAR(MAX)", "INT");
                case StoreProvider.Oracle:
                    // Quoted names keep their mixed case, as the queries that read these tables
                    // expect.
                    return new SqlDialect("\"", "\"", ":", "", "NVARCHAR2(128)", "NVARCHAR2(255)", "NCLOB", "NUMBER(10)");
                case StoreProvider.OleDb:
                    // Access binds parameters by position: every marker is "?".
                    return new SqlDialect("[", "]", null, "", "TEXT(128)", "TEXT(255)", "MEMO", "INTEGER");
                case StoreProvider.VistaDb:
                    return new SqlDialect("[", "]", "@", "@", "NVARCHAR(128)", "NVARCHAR(255)", "NTEXT", "INT");
                default:
                    throw new ArgumentOutOfRangeException("Provider");
            }
        }

        /// <summary>
        /// Quotes a table or column name.
        /// </summary>
        public string Quote(string Identifier)
        {
            return m_QuoteOpen + Identifier + m_QuoteClose;
        }

        /// <summary>
        /// Adds Value to the command as its next parameter and returns the marker to put in the
        /// SQL. Markers must appear in the SQL in the order they were added.
        /// </summary>
        public string AddParameter(DbCommand Command, object Value)
        {
            string Name = "p" + Command.Parameters.Count;
            DbParameter Parameter = Command.CreateParameter();
            Parameter.ParameterName = m_ParameterNamePrefix + Name;
            Parameter.Value = Value ?? DBNull.Value;
            Command.Parameters.Add(Parameter);

            if (m_ParameterMarker == null)
                return "?";
            return m_ParameterMarker + Name;
        }
    }
}
