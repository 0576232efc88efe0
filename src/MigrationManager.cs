/*
 * Moves automation data from a version 7, 8, 9 or 10 datastore into a version 10 datastore in two
 * phases that share this instance's dictionaries. MigrateFromSourceDatastore reads each table
 * chosen by a bit field, converts every item one version at a time up to the v10 construct types,
 * and files it by ID, parent ID, group ID or a nested construct/group pair; task AML goes through
 * external ImportUtil.exe processes. CommitToDestinationDatastore10 then writes the dictionaries
 * to the target in a fixed table order. The public entry points run both phases, and events report
 * progress; static helpers serve a GUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace AutoMate.BPAServer.Migration.v10
{
    /// <summary>
    /// One instance holds the results of one migration. None of the dictionaries is ever cleared
    /// and every insert uses Dictionary.Add, which throws ArgumentException on a key that is
    /// already present. Running a second migration on the same instance therefore throws as soon as
    /// it meets an ID already loaded, and leaves the dictionaries partly filled. Create a new
    /// MigrationManager for each source-to-target run.
    /// </summary>
    public class MigrationManager
    {
        // Delegates, events, and method to bubble these events up
        #region Delegates and Events

        public delegate void OnConstructUpgradedEvent(string Label, int CurrentCount, int MaxCount);
        /// <summary>
        /// Raised once per converted item while MigrateFromSourceDatastore builds the v10
        /// dictionaries. The arguments are the table label, a running count starting at 1, and that
        /// table's total; the third of forty folders reports ("Folders", 3, 40). Handlers run
        /// synchronously on the thread that called the migration, so a slow handler slows the whole
        /// conversion.
        /// </summary>
        public event OnConstructUpgradedEvent OnConstructUpgraded;
        /// <summary>
        /// The null test lets the migration run with no subscribers. Invoking a delegate that is
        /// null would throw NullReferenceException in the middle of a conversion loop.
        /// </summary>
        private void RaiseOnConstructUpgraded(string Label, int CurrentCount, int MaxCount)
        {
            if (OnConstructUpgraded != null)
                OnConstructUpgraded(Label, CurrentCount, MaxCount);
        }

        /// <summary>
        /// Raised a single time, at the very end of MigrateFromSourceDatastore, after the timing
        /// summary has been written to the event log. If any step throws before that point, this
        /// event is not raised.
        /// </summary>
        public delegate void OnUpgradingFinishedEvent();
        public event OnUpgradingFinishedEvent OnUpgradingFinished;
        /// <summary>
        /// Same null guard as the other raise helpers. It lets a caller that only wants per-item
        /// progress skip subscribing to the completion event.
        /// </summary>
        private void RaiseOnUpgradingFinished()
        {
            if (OnUpgradingFinished != null)
                OnUpgradingFinished();
        }

        /// <summary>
        /// Raised during CommitToDestinationDatastore10 after each CreateRecord call returns, so
        /// the count reflects records already handed to the target. The labels differ in places
        /// from the upgrade phase: conditions are reported here as "Triggers", and API permissions
        /// as "Api Permissions".
        /// </summary>
        public delegate void OnConstructMigratedEvent(string Label, int CurrentCount, int MaxCount);
        public event OnConstructMigratedEvent OnConstructMigrated;
        /// <summary>
        /// Handlers receive the same label/count/total triple as OnConstructUpgraded. For item
        /// permissions and exclusions, the total is summed over the nested dictionaries before the
        /// writes start.
        /// </summary>
        private void RaiseOnConstructMigrated(string Label, int CurrentCount, int MaxCount)
        {
            if (OnConstructMigrated!=null)
                OnConstructMigrated(Label,CurrentCount,MaxCount);
        }

        /// <summary>
        /// Raised after the target data manager's Flush returns, which makes it the last thing the
        /// commit phase does.
        /// </summary>
        public delegate void OnMigratingFinishedEvent();
        public event OnMigratingFinishedEvent OnMigratingFinished;
        /// <summary>
        /// An exception thrown by CreateRecord or Flush escapes before this call, so subscribers
        /// see no completion in that case.
        /// </summary>
        private void RaiseOnMigratingFinished()
        {
            if (OnMigratingFinished != null)
                OnMigratingFinished();
        }
        #endregion
        // END: Delegates, events, and method to bubble these events up

        #region Private Data Members
        private Dictionary<string, AutoMate.Constructs.v10.FolderConstruct> m_Folders = new Dictionary<string, AutoMate.Constructs.v10.FolderConstruct>();
        /// <summary>
        /// These dictionaries are filled by MigrateFromSourceDatastore and read by
        /// CommitToDestinationDatastore10, keyed by each construct's ID. m_Folders, declared above,
        /// also receives the per-user folders created while users are converted.
        /// </summary>
        private Dictionary<string, AutoMate.Constructs.v10.WorkFlowConstruct> m_Workflows = new Dictionary<string, AutoMate.Constructs.v10.WorkFlowConstruct>();
        private Dictionary<string, AutoMate.Constructs.v10.TaskConstruct> m_Tasks = new Dictionary<string, AutoMate.Constructs.v10.TaskConstruct>();
        private Dictionary<string, AutoMate.Constructs.v10.TriggerConstruct> m_Triggers = new Dictionary<string, AutoMate.Constructs.v10.TriggerConstruct>();
        private Dictionary<string, AutoMate.Constructs.v10.ProcessConstruct> m_Processes = new Dictionary<string, AutoMate.Constructs.v10.ProcessConstruct>();
        private Dictionary<string, AutoMate.Constructs.v10.AgentConstruct> m_Agents = new Dictionary<string, AutoMate.Constructs.v10.AgentConstruct>();
        private Dictionary<string, AutoMate.Constructs.v10.AgentGroupConstruct> m_AgentGroups = new Dictionary<string, AutoMate.Constructs.v10.AgentGroupConstruct>();
        private Dictionary<string, AutoMate.Constructs.v10.UserConstruct> m_Users = new Dictionary<string, AutoMate.Constructs.v10.UserConstruct>();
        private Dictionary<string, AutoMate.Constructs.v10.UserGroupConstruct> m_UserGroups = new Dictionary<string, AutoMate.Constructs.v10.UserGroupConstruct>();
        /// <summary>
        /// Keyed by ParentID rather than ID. Items with a blank ParentID are dropped during
        /// conversion, and a second item with the same ParentID makes Add throw.
        /// </summary>
        private Dictionary<string, AutoMate.Constructs.v10.AgentPropertiesConstruct> m_AgentProperties = new Dictionary<string, AutoMate.Constructs.v10.AgentPropertiesConstruct>();
        /// <summary>
        /// Keyed by ParentID under the same rules as agent properties: blank parents are skipped
        /// and duplicate parents throw.
        /// </summary>
        private Dictionary<string, AutoMate.Constructs.v10.WorkflowPropertiesConstruct> m_WorkflowProperties = new Dictionary<string, AutoMate.Constructs.v10.WorkflowPropertiesConstruct>();
        /// <summary>
        /// Keyed by ParentID. The conversion loop skips entries whose ParentID is null or
        /// whitespace.
        /// </summary>
        private Dictionary<string, AutoMate.Constructs.v10.TaskPropertiesConstruct> m_TaskProperties = new Dictionary<string, AutoMate.Constructs.v10.TaskPropertiesConstruct>();
        /// <summary>
        /// Keyed by ParentID, but here duplicates do not throw. When several items share a parent,
        /// the one with the latest ModifiedOn is kept.
        /// </summary>
        private Dictionary<string, AutoMate.Constructs.v10.WorkflowItemPropertiesConstruct> m_WorkflowItemProperties = new Dictionary<string, AutoMate.Constructs.v10.WorkflowItemPropertiesConstruct>();
        /// <summary>
        /// Two levels: the outer key is the ConstructID a permission applies to, and the inner key
        /// is the GroupID it grants to. The user conversion adds full-access grants for generated
        /// folders to this same structure before source permissions are loaded.
        /// </summary>
        private Dictionary<string, Dictionary<string, AutoMate.Constructs.v10.ItemPermissionsConstruct>> m_ItemPermissions = new Dictionary<string, Dictionary<string, AutoMate.Constructs.v10.ItemPermissionsConstruct>>();
        /// <summary>
        /// Keyed by GroupID, so the source may hold at most one system permission row per group. A
        /// second row for the same group throws.
        /// </summary>
        private Dictionary<string, AutoMate.Constructs.v10.SystemPermissionsConstruct> m_SystemPermissions = new Dictionary<string, AutoMate.Constructs.v10.SystemPermissionsConstruct>();
        /// <summary>
        /// Keyed by GroupID and filled only from a version 10 source.
        /// </summary>
        private Dictionary<string, AutoMate.Constructs.v10.ApiPermissionsConstruct> m_ApiPermissions = new Dictionary<string, AutoMate.Constructs.v10.ApiPermissionsConstruct>();
        /// <summary>
        /// Two levels: the outer key is the ConstructID an exclusion applies to, and the inner key
        /// is the exclusion's own ID. Only version 9 and 10 sources fill it.
        /// </summary>
        private Dictionary<string, Dictionary<string, AutoMate.Constructs.v10.ExclusionPeriod>> m_Exclusions = new Dictionary<string, Dictionary<string, AutoMate.Constructs.v10.ExclusionPeriod>>();
        /// <summary>
        /// Keyed by each event's ID. Filled from the ExecutionEvents table when its bit is set.
        /// </summary>
        private Dictionary<string, AutoMate.Constructs.v10.ExecutionEventConstruct> m_ExecutionEvents = new Dictionary<string, AutoMate.Constructs.v10.ExecutionEventConstruct>();
        private Dictionary<string, AutoMate.Constructs.v10.GeneralEventConstruct> m_GeneralEvents = new Dictionary<string, AutoMate.Constructs.v10.GeneralEventConstruct>();
        /// <summary>
        /// Holds a single construct instead of a dictionary. It stays null until the server
        /// properties step runs, and stays null after it for a version 10 source read without the
        /// ServerProperties bit. The commit skips writing it while it is null.
        /// </summary>
        private AutoMate.Constructs.v10.ServerPropertiesConstruct m_ServerProperties = null;
        #endregion

        // properties to expose the upgraded/migrated data
        #region Public Properties
        public Dictionary<string, AutoMate.Constructs.v10.FolderConstruct> Folders
        {
            // Each property returns the live dictionary that the commit reads, not a copy. Entries
            // a caller adds or removes through it, for example from an event handler, are what
            // CommitToDestinationDatastore10 writes.
            get { return m_Folders; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.WorkFlowConstruct> Workflows
        {
            get { return m_Workflows; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.TaskConstruct> Tasks
        {
            get { return m_Tasks; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.TriggerConstruct> Triggers
        {
            get { return m_Triggers; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.ProcessConstruct> Processes
        {
            get { return m_Processes; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.AgentConstruct> Agents
        {
            get { return m_Agents; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.AgentGroupConstruct> AgentGroups
        {
            get { return m_AgentGroups; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.UserConstruct> Users
        {
            get { return m_Users; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.UserGroupConstruct> UserGroups
        {
            get { return m_UserGroups; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.AgentPropertiesConstruct> AgentProperties
        {
            get { return m_AgentProperties; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.WorkflowPropertiesConstruct> WorkflowProperties
        {
            get { return m_WorkflowProperties; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.TaskPropertiesConstruct> TaskProperties
        {
            get { return m_TaskProperties; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.WorkflowItemPropertiesConstruct> WorkflowItemProperties
        {
            get { return m_WorkflowItemProperties; }
        }
        /// <summary>
        /// Exposes the nested construct-then-group shape directly, so callers iterate two levels to
        /// reach individual permission rows.
        /// </summary>
        public Dictionary<string, Dictionary<string, AutoMate.Constructs.v10.ItemPermissionsConstruct>> ItemPermissions
        {
            get { return m_ItemPermissions; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.SystemPermissionsConstruct> SystemPermissions
        {
            get { return m_SystemPermissions; }
        }
        public Dictionary<string,AutoMate.Constructs.v10.ApiPermissionsConstruct> ApiPermissions
        {
            get { return m_ApiPermissions; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.ExecutionEventConstruct> ExecutionEvents
        {
            get { return m_ExecutionEvents; }
        }
        public Dictionary<string, AutoMate.Constructs.v10.GeneralEventConstruct> GeneralEvents
        {
            get { return m_GeneralEvents; }
        }
        public AutoMate.Constructs.v10.ServerPropertiesConstruct ServerProperties
        {
            // May be null, both before a migration and after one that produced no server
            // properties.
            get { return m_ServerProperties; }
        }
        #endregion
        // ENDL: properties to expose the upgraded/migrated data

        #region Static Methods (Support for GUI routines)
        private const string EVENTLOGSOURCE = "BPA 10 Migration";

        /// <summary>
        /// Translates the enum to the integer codes 0 to 3 used by the other overload. Enum values
        /// not listed, such as VistaDb or OleDb, fall through with RetVal still false. In that case
        /// no connection is attempted and no dialog appears even when ShowDialog is true.
        /// </summary>
        public static bool TestDataStoreConnection(Constructs.v10.DataStoreType CurrentDataStoreType, string CurrentConnectionString, bool ShowDialog)
        {
            // Starts as false, so every path that does not reach a successful Open reports
            // failure.
            bool RetVal = false;

            switch (CurrentDataStoreType)
            {
                case AutoMate.Constructs.v10.DataStoreType.SqlServer:
                    RetVal = TestDataStoreConnection(0, CurrentConnectionString, ShowDialog);
                    break;
                case AutoMate.Constructs.v10.DataStoreType.MySQL:
                    RetVal = TestDataStoreConnection(1, CurrentConnectionString, ShowDialog);
                    break;
                case AutoMate.Constructs.v10.DataStoreType.Oracle:
                    RetVal = TestDataStoreConnection(2, CurrentConnectionString, ShowDialog);
                    break;
                case AutoMate.Constructs.v10.DataStoreType.Microsoft_Access:
                    RetVal = TestDataStoreConnection(3, CurrentConnectionString, ShowDialog);
                    break;
            }

            return RetVal;
        }

        /// <summary>
        /// Returns true only when a provider connection can be created from the string and opened.
        /// It is closed again at once. With ShowDailog set, the outcome is also shown in a modal
        /// message box, and the call blocks until the user dismisses it.
        /// </summary>
        public static bool TestDataStoreConnection(int CurrentDataStoreType, string CurrentConnectionString, bool ShowDailog)
        {

            bool RetVal = false;

            // Kept outside both try blocks so the finally clause can tell whether a connection
            // object was ever created.
            DbConnection TestConn = null;
            try
            {
                // A code outside 0 to 3 leaves TestConn null. The Open call below then throws
                // NullReferenceException, which the second catch turns into a false result. With
                // code 4, for instance, the user sees the "Connection failed" dialog.
                switch (CurrentDataStoreType)
                {
                    case 0: // SqlServer, 
                        // Provider constructors parse the connection string immediately, so a
                        // malformed string throws here. That exception lands in the first catch,
                        // not in the Open handler.
                        TestConn = new System.Data.SqlClient.SqlConnection(CurrentConnectionString);

                        break;
                    case 1: // MySQL, 
                        TestConn = new MySql.Data.MySqlClient.MySqlConnection(CurrentConnectionString);

                        break;
                    case 2: // Oracle,
                        TestConn = new Oracle.ManagedDataAccess.Client.OracleConnection(CurrentConnectionString);

                        break;
                    case 3: // Microsoft_Access 
                        TestConn = new System.Data.OleDb.OleDbConnection(CurrentConnectionString);

                        break;
                }
            }
            catch (Exception ex)
            {
                // The dialog text puts the connection string first, followed by the outcome, so
                // the user can see exactly which string was tried.
                if (ShowDailog)
                {
                    string msg = CurrentConnectionString + "\n\nConnection failed.         ";
                    System.Windows.Forms.MessageBox.Show(msg, "Testing datastore connection", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }

                // Returns early because no connection object exists; the second try and its
                // finally are never reached on this path.
                return RetVal;
            }

            // Open is the real test of server, credentials and database. Creating the connection
            // object above only validates the syntax of the string.
            try
            {
                // Throws on an unreachable server, bad credentials or an unknown database, and on
                // a null TestConn. All of these are reported the same way below.
                TestConn.Open();

                if (ShowDailog)
                {
                    string msg = CurrentConnectionString + "\n\nConnection successful.         ";
                    System.Windows.Forms.MessageBox.Show(msg, "Testing datastore connection", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }

                // Set after the optional success dialog has been closed, so the method returns
                // only once the user has acknowledged it.
                RetVal = true;
            }
            catch (Exception ex)
            {
                // Any exception from Open, or from showing the dialog, ends up here. RetVal stays
                // false.
                if (ShowDailog)
                {
                    string msg = CurrentConnectionString + "\n\nConnection failed.         ";
                    System.Windows.Forms.MessageBox.Show(msg, "Testing datastore connection", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            finally
            {
                // Closes only a connection that actually reached the Open state. A null TestConn
                // or a failed Open is left untouched.
                if (TestConn != null)
                {
                    if (TestConn.State == ConnectionState.Open)
                        TestConn.Close();
                }
            }

            // This single return covers both the success and the Open-failure paths.
            return RetVal;
        }

        /// <summary>
        /// Maps the enum to the integer codes used by the other overload. Microsoft_Access has no
        /// case here, so an Access datastore gets an empty string and must be given its connection
        /// string some other way.
        /// </summary>
        public static string BuildConnectionString(Constructs.v10.DataStoreType DataStoreType, bool SqlAuth, string Server, string Database, string Username, string Password)
        {
            string RetVal = string.Empty;

            // The enum values that are not listed leave RetVal as string.Empty.
            switch (DataStoreType)
            {
                case AutoMate.Constructs.v10.DataStoreType.SqlServer:
                    RetVal = BuildConnectionString(0, SqlAuth, Server, Database, Username, Password);
                    break;
                case AutoMate.Constructs.v10.DataStoreType.MySQL:
                    RetVal = BuildConnectionString(1, SqlAuth, Server, Database, Username, Password);
                    break;
                case AutoMate.Constructs.v10.DataStoreType.Oracle:
                    RetVal = BuildConnectionString(2, SqlAuth, Server, Database, Username, Password);
                    break;
            }

            return RetVal;
        }

        /// <summary>
        /// Builds a provider-specific connection string from trimmed parts. A code other than 0, 1
        /// or 2 returns string.Empty. Every part that a branch formats is trimmed first, so passing
        /// null for one of those throws NullReferenceException.
        /// </summary>
        public static string BuildConnectionString(int DataStoreType, bool SqlAuth, string Server, string Database, string Username,  string Password)
        {
            string RetVal = string.Empty;

            switch (DataStoreType)
            {
                case 0: // SqlServer, 
                    // SqlAuth only affects SQL Server. For server " db01 ", database "Ops", user
                    // "sa" and password "x", the result is "Data Source=db01;Initial
                    // Catalog=Ops;User ID=sa;Password=x;".
                    if (SqlAuth)
                    {
                        RetVal = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};",
                            Server.Trim(), Database.Trim(), Username.Trim(), Password.Trim());
                    }
                    else
                    {
                        // Windows authentication never touches Username or Password, so both may
                        // be null here without causing an exception.
                        RetVal = string.Format("Data Source={0};Initial Catalog={1};Integrated Security = SSPI;",
                            Server.Trim(), Database.Trim());
                    }

                    break;
                case 1: // MySQL, 
                    // Password is trimmed before the test, so a null password throws even when no
                    // Pwd is wanted. A blank or whitespace password leaves out the Pwd key
                    // entirely, and SqlAuth is ignored for MySQL.
                    if (Password.Trim() != string.Empty)
                        RetVal = string.Format("Server={0};Database={1};Uid={2};Pwd={3};CharSet=utf8;", Server.Trim(), Database.Trim(), Username.Trim(), Password.Trim());
                    else
                        RetVal = string.Format("Server={0};Database={1};Uid={2};CharSet=utf8;", Server.Trim(), Database.Trim(), Username.Trim());

                    break;
                case 2: // Oracle,

                    // Oracle takes no database name: Database is ignored and Server becomes the
                    // data source. For server "orcl", user "bpa" and password "x", the result is
                    // "DATA SOURCE=orcl;USER ID=bpa;PASSWORD=x;PERSIST SECURITY INFO=True;".
                    RetVal = string.Format("DATA SOURCE={0};USER ID={1};PASSWORD={2};PERSIST SECURITY INFO=True;",
                        Server.Trim(), Username.Trim(), Password.Trim());
                    break;
            }

            // Returns string.Empty for codes that match no case, for example 3.
            return RetVal;
        }

        /// <summary>
        /// Dispatches table clearing to DatabaseManager by provider. Types without a case, such as
        /// VistaDb and OleDb, do nothing and raise no error. Exceptions from DatabaseManager pass
        /// to the caller unchanged.
        /// </summary>
        public static void ClearDatabaseTables(Constructs.v10.DataStoreType theDataStoreType, string ConnectionString)
        {
            switch (theDataStoreType)
            {
                case Constructs.v10.DataStoreType.Microsoft_Access:
                    AutoMate.Utilities.Database.DatabaseManager.ClearTablesViaOleDb(ConnectionString);
                    break;
                case Constructs.v10.DataStoreType.SqlServer:
                    AutoMate.Utilities.Database.DatabaseManager.ClearTablesViaSQL(ConnectionString);
                    break;
                case Constructs.v10.DataStoreType.MySQL:
                    AutoMate.Utilities.Database.DatabaseManager.ClearTablesViaMySql(ConnectionString);
                    break;
                case Constructs.v10.DataStoreType.Oracle:
                    AutoMate.Utilities.Database.DatabaseManager.ClearTablesViaODP(ConnectionString);
                    break;
            }
        }

        /// <summary>
        /// Dispatches table creation to DatabaseManager by provider. A type without a case creates
        /// nothing and reports nothing.
        /// </summary>
        public static void CreateDatabaseTables(Constructs.v10.DataStoreType theDataStoreType, string ConnectionString)
        {
            try
            {
                // A failure while creating tables is passed on to the caller.
                switch (theDataStoreType)
                {
                    case Constructs.v10.DataStoreType.Microsoft_Access:
                        AutoMate.Utilities.Database.DatabaseManager.CreateTablesViaOleDb(ConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.SqlServer:
                        AutoMate.Utilities.Database.DatabaseManager.CreateTablesViaSQL(ConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.MySQL:
                        AutoMate.Utilities.Database.DatabaseManager.CreateTablesViaMySql(ConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.Oracle:
                        AutoMate.Utilities.Database.DatabaseManager.CreateTablesViaODP(ConnectionString);
                        break;
                }
            }
            catch(Exception ex1)
            { throw; }
        }

        /// <summary>
        /// Reports its two answers through ref parameters. CouldConnectToDatastore is reset to
        /// false first. DoTablesExist is written only after a connection has opened, or after the
        /// VistaDb probe succeeds, so on connection failure it keeps the value the caller passed
        /// in. Callers should initialise it before the call.
        /// </summary>
        public static void QueryDoTablesExist(Constructs.v10.DataStoreType theDataStoreType,string theConnectionString,
                                              ref bool CouldConnectToDatastore, ref bool DoTablesExist)
        {
            // Reset so that every failure path, including the swallowed VistaDb exception, reports
            // no connection.
            CouldConnectToDatastore = false;
            switch (theDataStoreType)
            {
                case Constructs.v10.DataStoreType.Microsoft_Access:
                    // Each case declares its own differently named connection variable because all
                    // switch sections share one scope in C#. Reusing a name in another case would
                    // not compile.
                    System.Data.OleDb.OleDbConnection theConnection = null;
                    try
                    {
                        theConnection = new System.Data.OleDb.OleDbConnection(theConnectionString);
                        theConnection.Open();
                        CouldConnectToDatastore = true;
                    }
                    catch(Exception ex1)
                    {
                        CouldConnectToDatastore = false;
                    }

                    // The schema query runs only on an open connection. If Open threw, there is
                    // nothing to query and nothing to close.
                    if (CouldConnectToDatastore)
                    {
                        // The tables count as present when this query runs without an exception.
                        // The returned value is ignored, so an empty bpasystem table still reports
                        // true, and any exception, such as a missing table, reports false.
                        string sQueryMe = "SELECT SchemaVersion FROM bpasystem";

                        try
                        {
                            System.Data.OleDb.OleDbCommand theCommand = new System.Data.OleDb.OleDbCommand();
                            theCommand.Connection = theConnection;
                            theCommand.CommandText = sQueryMe;
                            // theResponse is never inspected; only whether ExecuteScalar throws
                            // decides the result.
                            object theResponse = theCommand.ExecuteScalar();
                            DoTablesExist = true;
                        }
                        catch(Exception ex2)
                        {
                            DoTablesExist =  false;
                        }
                        finally
                        {
                            // The close sits in the finally of the query, the only place the
                            // connection is known to be open, so it runs whether the query
                            // succeeded or failed.
                            if(theConnection!=null)
                            {
                                if (theConnection.State == ConnectionState.Open)
                                    theConnection.Close();
                            }
                        }
                    }

                    break;
                // Same probe as the Access case, using the SqlClient provider and the same
                // unquoted table and column names.
                case Constructs.v10.DataStoreType.SqlServer:
                    System.Data.SqlClient.SqlConnection theSQLConnection = null;
                    try
                    {
                        theSQLConnection = new System.Data.SqlClient.SqlConnection(theConnectionString);
                        theSQLConnection.Open();
                        CouldConnectToDatastore = true;
                    }
                    catch (Exception ex1)
                    {
                        CouldConnectToDatastore = false;
                    }

                    if (CouldConnectToDatastore)
                    {
                        string sQueryMe = "SELECT SchemaVersion FROM bpasystem";

                        try
                        {
                            System.Data.SqlClient.SqlCommand theCommand = new System.Data.SqlClient.SqlCommand();
                            theCommand.Connection = theSQLConnection;
                            theCommand.CommandText = sQueryMe;
                            object theResponse=theCommand.ExecuteScalar();
                            DoTablesExist = true;
                        }
                        catch (Exception ex2)
                        {
                            DoTablesExist = false;
                        }
                        finally
                        {
                            if (theSQLConnection != null)
                            {
                                if (theSQLConnection.State == ConnectionState.Open)
                                    theSQLConnection.Close();
                            }
                        }
                    }

                    break;
                case Constructs.v10.DataStoreType.MySQL:
                    MySql.Data.MySqlClient.MySqlConnection theMySQLConnection = null;
                    try
                    {
                        theMySQLConnection = new MySql.Data.MySqlClient.MySqlConnection(theConnectionString);
                        theMySQLConnection.Open();
                        CouldConnectToDatastore = true;
                    }
                    catch (Exception ex1)
                    {
                        CouldConnectToDatastore = false;
                    }

                    if (CouldConnectToDatastore)
                    {
                        string sQueryMe = "SELECT SchemaVersion FROM bpasystem";

                        try
                        {
                            MySql.Data.MySqlClient.MySqlCommand theCommand = new MySql.Data.MySqlClient.MySqlCommand();
                            theCommand.Connection = theMySQLConnection;
                            theCommand.CommandText = sQueryMe;
                            object theResponse = theCommand.ExecuteScalar();
                            DoTablesExist = true;
                        }
                        catch (Exception ex2)
                        {
                            DoTablesExist = false;
                        }
                        finally
                        {
                            if (theMySQLConnection != null)
                            {
                                if (theMySQLConnection.State == ConnectionState.Open)
                                    theMySQLConnection.Close();
                            }
                        }
                    }

                    break;
                case Constructs.v10.DataStoreType.Oracle:
                    Oracle.ManagedDataAccess.Client.OracleConnection theODCConnection = null;
                    try
                    {
                        theODCConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(theConnectionString);
                        theODCConnection.Open();                        
                        CouldConnectToDatastore = true;
                    }
                    catch (Exception ex1)
                    {
                        CouldConnectToDatastore = false;
                    }

                    if (CouldConnectToDatastore)
                    {
                        // Oracle treats double-quoted identifiers as case-sensitive and folds
                        // unquoted ones to upper case. The quotes make the query look for the
                        // mixed-case names exactly as written.
                        string sQueryMe = "SELECT \"SchemaVersion\" FROM \"bpasystem\"";

                        try
                        {
                            Oracle.ManagedDataAccess.Client.OracleCommand theCommand = new Oracle.ManagedDataAccess.Client.OracleCommand();
                            theCommand.Connection = theODCConnection;
                            theCommand.CommandText = sQueryMe;
                            object theResponse = theCommand.ExecuteScalar();
                            DoTablesExist = true;
                        }
                        catch (Exception ex2)
                        {
                            DoTablesExist = false;
                        }
                        finally
                        {
                            if (theODCConnection != null)
                            {
                                if (theODCConnection.State == ConnectionState.Open)
                                    theODCConnection.Close();
                            }
                        }
                    }

                    break;

                // VistaDb is probed through the version 7 data manager instead of a raw
                // connection. Both flags become true only if the adapter loads and
                // GetBPASystemConstruct returns without throwing.
                case Constructs.v10.DataStoreType.VistaDb:
                    try
                    {
                        // Any exception in this block is swallowed. CouldConnectToDatastore then
                        // stays false from the reset at the top, and DoTablesExist keeps the
                        // caller's value.
                        AutoMate.BPAServer.DataManager.v7.BPAServerDataManager theTestConnection =
                            new AutoMate.BPAServer.DataManager.v7.BPAServerDataManager(AutoMate.BPAServer.DataManager.v7.ServerType.BPAServerClient);
                        // Loading the adapter takes the place of opening a connection in the other
                        // cases.
                        theTestConnection.LoadVistaDbDataAdapter(theConnectionString);
                        AutoMate.Constructs.v7.BPASystemConstruct theSystem = theTestConnection.GetBPASystemConstruct();
                        theTestConnection.UnloadDataAdapter();
                        CouldConnectToDatastore = true;
                        DoTablesExist = true;
                    }
                    catch(Exception ex1)
                    {
                    }
                    break;
            }
        }
        #endregion

        #region "Generic Mapping and Commit Throughput"

        /// <summary>
        /// Returns PreferredName exactly as given and never looks at ParentID or the construct
        /// type. Folders generated for a user are therefore named with the user's name as it
        /// stands.
        /// </summary>
        private string FindLocallyUniqueName(string ParentID, string PreferredName, Constructs.v10.ConstructType theConstructType)
        {
            return PreferredName;
        }
        #endregion
        // END: "Generic Mapping and Commit Throughput"

        // Mapping pieces (BPAv7 thru BPAv10 Schemas)
        #region Generic Mapping and Commit Throughput

        public ulong SetAllTables()
        {
            // Builds the mask that selects every table and is used by the four-parameter entry
            // points. The result starts at zero and has each Tables member added to it.
            ulong BitFieldOfTablesToTransfer = 0;

            // Adding produces the same value as a bitwise OR only if each Tables member is a
            // distinct single bit and appears once. With Folders = 1 and Tasks = 2, for example,
            // the sum 3 equals 1 | 2, but listing one member twice would carry into a neighbouring
            // bit.
            BitFieldOfTablesToTransfer += (ulong)Tables.AgentGroups;
            BitFieldOfTablesToTransfer += (ulong)Tables.AgentProperties;
            BitFieldOfTablesToTransfer += (ulong)Tables.Agents;
            BitFieldOfTablesToTransfer += (ulong)Tables.Exclusions;
            BitFieldOfTablesToTransfer += (ulong)Tables.ExecutionEvents;
            BitFieldOfTablesToTransfer += (ulong)Tables.Folders;
            BitFieldOfTablesToTransfer += (ulong)Tables.GeneralEvents;
            BitFieldOfTablesToTransfer += (ulong)Tables.ItemPermissions;
            BitFieldOfTablesToTransfer += (ulong)Tables.Processes;
            BitFieldOfTablesToTransfer += (ulong)Tables.SystemPermissions;
            BitFieldOfTablesToTransfer += (ulong)Tables.TaskProperties;
            BitFieldOfTablesToTransfer += (ulong)Tables.Tasks;
            BitFieldOfTablesToTransfer += (ulong)Tables.Triggers;
            BitFieldOfTablesToTransfer += (ulong)Tables.UserGroups;
            BitFieldOfTablesToTransfer += (ulong)Tables.Users;
            BitFieldOfTablesToTransfer += (ulong)Tables.WorkflowItemProperties;
            BitFieldOfTablesToTransfer += (ulong)Tables.WorkflowProperties;
            BitFieldOfTablesToTransfer += (ulong)Tables.Workflows;
            BitFieldOfTablesToTransfer += (ulong)Tables.ServerProperties;
            BitFieldOfTablesToTransfer += (ulong)Tables.ApiPermissions;

            // The mask is what MigrateFromSourceDatastore and CommitToDestinationDatastore10 test,
            // one table at a time.
            return BitFieldOfTablesToTransfer;
        }

        /// <summary>
        /// Fills the v10 dictionaries in three stages: read the selected tables through the data
        /// manager for SourceDataStoreVersion, convert each item up the version chain, and insert
        /// it. Only versions 7 to 10 have a read block. For any other version every list stays
        /// null, and the first selected table throws on Count. BPA7ServerProperties is consulted
        /// only for version 7.
        /// </summary>
        public void MigrateFromSourceDatastore(Constructs.v10.DataStoreType SourceDataStoreType, string SourceConnectionString,
                                               int SourceDataStoreVersion, ulong BitFieldOfTablesToTransfer, 
                                               bool ConvertAml, object BPA7ServerProperties)
        {
            #region  Declarations
            // Declared as ICollection so they can hold either the ArrayList copies built for
            // versions 7 to 9 or the collections the version 10 data manager returns directly. A
            // list whose table is not read keeps null.
            ICollection FolderList = null;
            ICollection TaskList = null;
            ICollection ProcessList = null;
            ICollection WorkflowList = null;
            ICollection TriggerList = null;
            ICollection UsersList = null;
            ICollection UserGroupsList = null;
            ICollection AgentList = null;
            ICollection AgentGroupList = null;
            ICollection AgentPropertiesList = null;
            ICollection WorkflowPropertiesList = null;
            ICollection TaskPropertiesList = null;
            ICollection WorkflowItemPropertiesList = null;
            ICollection ItemPermissionsList = null;
            ICollection SystemPermissionsList = null;
            ICollection ApiPermissionsList = null;
            ICollection ExecutionEventsList = null;
            ICollection GeneralEventsList = null;
            // Typed as object because it receives a different construct type per source version;
            // the server properties step casts it back.
            object ServerPropertiesConstruct = null;
            ICollection ExclusionPeriodList = null;

            // Collects one elapsed-time line per processed table, and the whole text goes to the
            // event log once conversion ends.
            StringBuilder TimingText = null;
            DateTime StartTime;
            #endregion
            // END: Declarations

            #region Populate the .NET construct collection with v7 construct collections
            if (SourceDataStoreVersion == 7)
            {
                // Version 7 uses ServerType.BPAServerClient, while the version 8 to 10 readers use
                // ServerType.Local.
                AutoMate.BPAServer.DataManager.v7.BPAServerDataManager V7DataStore = new AutoMate.BPAServer.DataManager.v7.BPAServerDataManager(AutoMate.BPAServer.DataManager.v7.ServerType.BPAServerClient);

                // OleDb and Microsoft_Access share one adapter. Only the version 7 reader accepts
                // VistaDb. A type with no case loads no adapter before the reads below.
                switch (SourceDataStoreType)
                {
                    case Constructs.v10.DataStoreType.OleDb:
                    case Constructs.v10.DataStoreType.Microsoft_Access:
                        V7DataStore.LoadOleDbDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.SqlServer:
                        V7DataStore.LoadSQLDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.MySQL:
                        V7DataStore.LoadMySQLDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.Oracle:
                        V7DataStore.LoadODPDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.VistaDb:
                        V7DataStore.LoadVistaDbDataAdapter(SourceConnectionString);
                        break;
                }

                // One variable is reused for every table, each time holding the most recent
                // GetAllConstructs result.
                AutoMate.Constructs.v7.ConstructCollection V7ConstructList = null;

                // In the version 7 to 9 blocks most lists are created empty even when their bit is
                // clear. Only the item and system permission lists stay null.
                FolderList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Folders) != 0)
                {
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.Folder);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)FolderList).Add(V7ConstructList[i]);
                    }
                }

                TaskList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Tasks) != 0)
                {
                    // Tasks are read as construct rows first; their steps come separately through
                    // the next call.
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.Task);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        AutoMate.Constructs.v7.TaskConstruct TaskInstance = (AutoMate.Constructs.v7.TaskConstruct)V7ConstructList[i];
                        // Makes one GetSteps call per task, so 500 tasks mean 500 extra reads. The
                        // AML is needed because every converted task is later written to a
                        // temporary .aml file for ImportUtil.exe.
                        TaskInstance.AML = V7DataStore.GetSteps(TaskInstance.ID);
                        ((ArrayList)TaskList).Add(TaskInstance);
                    }
                }

                ProcessList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Processes) != 0)
                {
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.Process);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)ProcessList).Add(V7ConstructList[i]);
                    }
                }

                WorkflowList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Workflows) != 0)
                {
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.WorkFlow);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)WorkflowList).Add(V7ConstructList[i]);
                    }
                }

                TriggerList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Triggers) != 0)
                {
                    // Triggers are read as the AppEventCondition construct type, here and in the
                    // later versions.
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.AppEventCondition);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)TriggerList).Add(V7ConstructList[i]);
                    }
                }

                UsersList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Users) != 0)
                {
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.User);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)UsersList).Add(V7ConstructList[i]);
                    }
                }

                UserGroupsList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.UserGroups) != 0)
                {
                    // User groups are read as the Role construct type.
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.Role);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)UserGroupsList).Add(V7ConstructList[i]);
                    }
                }

                AgentList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Agents) != 0)
                {
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.Agent);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)AgentList).Add(V7ConstructList[i]);
                    }
                }

                AgentGroupList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentGroups) != 0)
                {
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.AgentGroup);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)AgentGroupList).Add(V7ConstructList[i]);
                    }
                }

                AgentPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentProperties) != 0)
                {
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.AgentProperties);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)AgentPropertiesList).Add(V7ConstructList[i]);
                    }
                }

                WorkflowPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowProperties) != 0)
                {
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.WorkFlowProperties);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)WorkflowPropertiesList).Add(V7ConstructList[i]);
                    }
                }

                TaskPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.TaskProperties) != 0)
                {
                    V7ConstructList = V7DataStore.GetAllConstructs(Constructs.v7.ConstructType.TaskProperties);
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)TaskPropertiesList).Add(V7ConstructList[i]);
                    }
                }

                // Unlike the other tables, the permission lists are not copied into an ArrayList.
                // They take whatever collection the data manager returns, and stay null when their
                // bit is clear.
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ItemPermissions) != 0)
                {
                    ItemPermissionsList = V7DataStore.GetAllItemPermissions();
                }

                if ((BitFieldOfTablesToTransfer & (ulong)Tables.SystemPermissions) != 0)
                {
                    SystemPermissionsList = V7DataStore.GetAllSystemPermissions();
                }

                GeneralEventsList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.GeneralEvents) != 0)
                {
                    // Events are read through GetConstructsWithWhereClause with an empty clause
                    // rather than GetAllConstructs, in all four source versions.
                    V7ConstructList = V7DataStore.GetConstructsWithWhereClause(Constructs.v7.ConstructType.GeneralEvent, "");
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)GeneralEventsList).Add(V7ConstructList[i]);
                    }
                }

                ExecutionEventsList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ExecutionEvents) != 0)
                {
                    V7ConstructList = V7DataStore.GetConstructsWithWhereClause(Constructs.v7.ConstructType.ExecutionEvent, "");
                    for (int i = 0; i < V7ConstructList.Count; i++)
                    {
                        ((ArrayList)ExecutionEventsList).Add(V7ConstructList[i]);
                    }
                }

                // Version 7 server properties come from the caller, not from the datastore, and
                // regardless of the ServerProperties bit. Without a caller-supplied object, a new
                // default construct is used.
                if (BPA7ServerProperties != null)
                    ServerPropertiesConstruct = (AutoMate.Constructs.v7.ServerPropertiesConstructEx4)BPA7ServerProperties;
                else
                    ServerPropertiesConstruct = new AutoMate.Constructs.v7.ServerPropertiesConstructEx4();
                ((AutoMate.Constructs.v7.ServerPropertiesConstructEx4)ServerPropertiesConstruct).ID = "{F910794D-0969-409d-9096-BB9A5BF3D5FE}";

                // Only the version 7 reader calls Flush once its reads finish.
                V7DataStore.Flush();
            }
            #endregion END: Populate the .NET construct collection with v7 construct collections

            #region Populate the .NET construct collection with v8 construct collections
            // The version 8 reader loads WorkflowItemProperties, which version 7 does not. It
            // reads no exclusions and no API permissions.
            if (SourceDataStoreVersion == 8)
            {
                // The version 8 to 10 readers are constructed with ServerType.Local.
                AutoMate.BPAServer.DataManager.v8.BPAServerDataManager V8DataStore = new AutoMate.BPAServer.DataManager.v8.BPAServerDataManager(BPAServer.DataManager.v8.ServerType.Local);

                // No VistaDb case exists for version 8 and later, so only the four relational
                // adapter types are loaded.
                switch (SourceDataStoreType)
                {
                    case Constructs.v10.DataStoreType.OleDb:
                    case Constructs.v10.DataStoreType.Microsoft_Access:
                        V8DataStore.LoadOleDbDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.SqlServer:
                        V8DataStore.LoadSQLDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.MySQL:
                        V8DataStore.LoadMySQLDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.Oracle:
                        V8DataStore.LoadODPDataAdapter(SourceConnectionString);
                        break;
                }

                AutoMate.Constructs.v8.ConstructCollection V8ConstructList = null;

                FolderList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Folders) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.Folder);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)FolderList).Add(V8ConstructList[i]);
                    }
                }

                // Version 8 task constructs are added as they come back. No separate steps call is
                // made, unlike the version 7 path.
                TaskList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Tasks) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.Task);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)TaskList).Add(V8ConstructList[i]);
                    }
                }
                
                ProcessList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Processes) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.Process);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)ProcessList).Add(V8ConstructList[i]);
                    }
                }
                
                WorkflowList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Workflows) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.WorkFlow);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)WorkflowList).Add(V8ConstructList[i]);
                    }
                }
                
                TriggerList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Triggers) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.AppEventCondition);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)TriggerList).Add(V8ConstructList[i]);
                    }
                }

                UsersList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Users) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.User);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)UsersList).Add(V8ConstructList[i]);
                    }
                }
                
                UserGroupsList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.UserGroups) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.Role);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)UserGroupsList).Add(V8ConstructList[i]);
                    }
                }

                AgentList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Agents) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.Agent);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)AgentList).Add(V8ConstructList[i]);
                    }
                }
                
                AgentGroupList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentGroups) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.AgentGroup);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)AgentGroupList).Add(V8ConstructList[i]);
                    }
                }

                AgentPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentProperties) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.AgentProperties);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)AgentPropertiesList).Add(V8ConstructList[i]);
                    }
                }
                
                WorkflowPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowProperties) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.WorkFlowProperties);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)WorkflowPropertiesList).Add(V8ConstructList[i]);
                    }
                }
                
                // Read only from version 8 onwards, which is why the later conversion loop for
                // this table begins its chain at version 8.
                WorkflowItemPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowItemProperties) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.WorkFlowItemProperties);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)WorkflowItemPropertiesList).Add(V8ConstructList[i]);
                    }
                }

                TaskPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.TaskProperties) != 0)
                {
                    V8ConstructList = V8DataStore.GetAllConstructs(Constructs.v8.ConstructType.TaskProperties);
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)TaskPropertiesList).Add(V8ConstructList[i]);
                    }
                }
                
                // As in version 7, the permission collections are taken directly and left null
                // when not selected.
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ItemPermissions) != 0)
                {
                    ItemPermissionsList = V8DataStore.GetAllItemPermissions();
                }
                
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.SystemPermissions) != 0)
                {
                    SystemPermissionsList = V8DataStore.GetAllSystemPermissions();
                }
                
                GeneralEventsList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.GeneralEvents) != 0)
                {
                    V8ConstructList = V8DataStore.GetConstructsWithWhereClause(Constructs.v8.ConstructType.GeneralEvent, "");
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)GeneralEventsList).Add(V8ConstructList[i]);
                    }
                }

                ExecutionEventsList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ExecutionEvents) != 0)
                {
                    V8ConstructList = V8DataStore.GetConstructsWithWhereClause(Constructs.v8.ConstructType.ExecutionEvent, "");
                    for (int i = 0; i < V8ConstructList.Count; i++)
                    {
                        ((ArrayList)ExecutionEventsList).Add(V8ConstructList[i]);
                    }
                }

                // From version 8 on, server properties are fetched from the datastore under the
                // fixed ID, and only when the bit is set. Otherwise ServerPropertiesConstruct
                // stays null.
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ServerProperties) != 0)
                {
                    ServerPropertiesConstruct = V8DataStore.GetServerProperties("{F910794D-0969-409d-9096-BB9A5BF3D5FE}");
                }
            }
            #endregion END: Populate the .NET construct collection with v8 construct collections

            #region Populate the .NET construct collection with v9 construct collections
            // Same reads as version 8, with exclusion periods added.
            if (SourceDataStoreVersion == 9)
            {
                AutoMate.BPAServer.DataManager.v9.BPAServerDataManager V9DataStore = new AutoMate.BPAServer.DataManager.v9.BPAServerDataManager(BPAServer.DataManager.v9.ServerType.Local);

                switch (SourceDataStoreType)
                {
                    case Constructs.v10.DataStoreType.OleDb:
                    case Constructs.v10.DataStoreType.Microsoft_Access:
                        V9DataStore.LoadOleDbDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.SqlServer:
                        V9DataStore.LoadSQLDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.MySQL:
                        V9DataStore.LoadMySQLDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.Oracle:
                        V9DataStore.LoadODPDataAdapter(SourceConnectionString);
                        break;
                }

                AutoMate.Constructs.v9.ConstructCollection V9ConstructList = null;

                FolderList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Folders) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.Folder);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)FolderList).Add(V9ConstructList[i]);
                    }
                }

                TaskList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Tasks) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.Task);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)TaskList).Add(V9ConstructList[i]);
                    }
                }
                
                ProcessList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Processes) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.Process);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)ProcessList).Add(V9ConstructList[i]);
                    }
                }
                
                WorkflowList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Workflows) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.WorkFlow);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)WorkflowList).Add(V9ConstructList[i]);
                    }
                }
                
                TriggerList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Triggers) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.AppEventCondition);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)TriggerList).Add(V9ConstructList[i]);
                    }
                }

                UsersList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Users) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.User);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)UsersList).Add(V9ConstructList[i]);
                    }
                }
                
                UserGroupsList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.UserGroups) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.Role);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)UserGroupsList).Add(V9ConstructList[i]);
                    }
                }

                AgentList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Agents) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.Agent);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)AgentList).Add(V9ConstructList[i]);
                    }
                }
                
                AgentGroupList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentGroups) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.AgentGroup);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)AgentGroupList).Add(V9ConstructList[i]);
                    }
                }

                AgentPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentProperties) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.AgentProperties);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)AgentPropertiesList).Add(V9ConstructList[i]);
                    }
                }
                
                WorkflowPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowProperties) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.WorkFlowProperties);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)WorkflowPropertiesList).Add(V9ConstructList[i]);
                    }
                }
                
                WorkflowItemPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowItemProperties) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.WorkFlowItemProperties);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)WorkflowItemPropertiesList).Add(V9ConstructList[i]);
                    }
                }

                TaskPropertiesList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.TaskProperties) != 0)
                {
                    V9ConstructList = V9DataStore.GetAllConstructs(Constructs.v9.ConstructType.TaskProperties);
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)TaskPropertiesList).Add(V9ConstructList[i]);
                    }
                }
                
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ItemPermissions) != 0)
                {
                    ItemPermissionsList = V9DataStore.GetAllItemPermissions();
                }
                
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.SystemPermissions) != 0)
                {
                    SystemPermissionsList = V9DataStore.GetAllSystemPermissions();
                }

                // Version 9 is the first source whose exclusion periods are read. The conversion
                // loop below skips this table for versions 7 and 8.
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Exclusions) != 0)
                {
                    // The item argument is "%" and the type is BPASystem. The returned collection
                    // is the only exclusion data this migration reads.
                    ExclusionPeriodList = V9DataStore.GetAllItemExclusionsForItem("%", Constructs.v9.ConstructType.BPASystem);
                }
                
                GeneralEventsList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.GeneralEvents) != 0)
                {
                    V9ConstructList = V9DataStore.GetConstructsWithWhereClause(Constructs.v9.ConstructType.GeneralEvent, "");
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)GeneralEventsList).Add(V9ConstructList[i]);
                    }
                }

                ExecutionEventsList = new ArrayList();
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ExecutionEvents) != 0)
                {
                    V9ConstructList = V9DataStore.GetConstructsWithWhereClause(Constructs.v9.ConstructType.ExecutionEvent, "");
                    for (int i = 0; i < V9ConstructList.Count; i++)
                    {
                        ((ArrayList)ExecutionEventsList).Add(V9ConstructList[i]);
                    }
                }

                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ServerProperties) != 0)
                {
                    ServerPropertiesConstruct = V9DataStore.GetServerProperties("{F910794D-0969-409d-9096-BB9A5BF3D5FE}");
                }
            }
            #endregion END: Populate the .NET construct collection with v9 construct collections

            #region Populate the .NET construct collection with v10 construct collections

            // Version 10 items already have the target types, so collections are assigned
            // directly, without ArrayList copies or conversions. Unselected lists stay null, which
            // is harmless because each later loop tests the same bit before touching its list.
            if (SourceDataStoreVersion == 10)
            {
                AutoMate.BPAServer.DataManager.v10.BPAServerDataManager V10DataStore = new AutoMate.BPAServer.DataManager.v10.BPAServerDataManager(BPAServer.DataManager.v10.ServerType.Local);

                switch (SourceDataStoreType)
                {
                    case Constructs.v10.DataStoreType.OleDb:
                    case Constructs.v10.DataStoreType.Microsoft_Access:
                        V10DataStore.LoadOleDbDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.SqlServer:
                        V10DataStore.LoadSQLDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.MySQL:
                        V10DataStore.LoadMySQLDataAdapter(SourceConnectionString);
                        break;
                    case Constructs.v10.DataStoreType.Oracle:
                        V10DataStore.LoadODPDataAdapter(SourceConnectionString);
                        break;
                }


                // Each assignment happens only under its bit, so the null lists line up exactly
                // with the tables the conversion loops skip.
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Folders) != 0)
                {
                    FolderList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.Folder);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Tasks) != 0)
                {
                    TaskList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.Task);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Processes) != 0)
                {
                    ProcessList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.Process);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Workflows) != 0)
                {
                    // Workflows come from GetAllWorkflows in this version, not from
                    // GetAllConstructs.
                    WorkflowList = V10DataStore.GetAllWorkflows();
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Triggers) != 0)
                {
                    TriggerList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.AppEventCondition);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Users) != 0)
                {
                    UsersList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.User);
                } 
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.UserGroups) != 0)
                {
                    UserGroupsList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.Role);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Agents) != 0)
                {
                    AgentList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.Agent);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentGroups) != 0)
                {
                    AgentGroupList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.AgentGroup);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentProperties) != 0)
                {
                    AgentPropertiesList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.AgentProperties);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowProperties) != 0)
                {
                    WorkflowPropertiesList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.WorkFlowProperties);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowItemProperties) != 0)
                {
                    WorkflowItemPropertiesList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.WorkFlowItemProperties);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.TaskProperties) != 0)
                {
                    TaskPropertiesList = V10DataStore.GetAllConstructs(Constructs.v10.ConstructType.TaskProperties);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ItemPermissions) != 0)
                {
                    ItemPermissionsList = V10DataStore.GetAllItemPermissions();
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.SystemPermissions) != 0)
                {
                    SystemPermissionsList = V10DataStore.GetAllSystemPermissions();
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.Exclusions) != 0)
                {
                    ExclusionPeriodList = V10DataStore.GetAllItemExclusionsForItem("%", Constructs.v10.ConstructType.BPASystem);
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.GeneralEvents) != 0)
                {
                    GeneralEventsList = V10DataStore.GetConstructsWithWhereClause(Constructs.v10.ConstructType.GeneralEvent, "");
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ExecutionEvents) != 0)
                {
                    ExecutionEventsList = V10DataStore.GetConstructsWithWhereClause(Constructs.v10.ConstructType.ExecutionEvent, "");
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ServerProperties) != 0)
                {
                    ServerPropertiesConstruct = V10DataStore.GetServerProperties("{F910794D-0969-409d-9096-BB9A5BF3D5FE}");
                }
                if ((BitFieldOfTablesToTransfer & (ulong)Tables.ApiPermissions) != 0)
                {
                    // Only the version 10 reader loads API permissions.
                    ApiPermissionsList = V10DataStore.GetAllApiPermissions();
                }
            }

            #endregion END: Populate the .NET construct collection with v10 construct collections

            #region Construct v10 dictionaries
            // Tables are converted in a fixed order. Users come after Folders and before
            // ItemPermissions, so the folders and grants generated for users sit in the same
            // dictionaries that the Folders and ItemPermissions commits later read.
            TimingText = new StringBuilder();
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Folders) != 0)
            {
                // StartTime is reset for each table, so every timing line measures only its own
                // block.
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                // FolderList is non-null here: versions 7 to 9 created it above, and version 10
                // assigned it under this same bit.
                int MaxCount = FolderList.Count;

                foreach (object FolderItem in FolderList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.FolderConstruct FolderConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.FolderConstruct FolderConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.FolderConstruct FolderConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.FolderConstruct FolderConstructToConvertV10 = null;

                    // Each item climbs one version per step from the level it was read at. A
                    // version 8 folder skips the version 7 lines, is cast at the v8 step, and is
                    // converted 8 to 9 and then 9 to 10. A version 10 folder is only cast at the
                    // last step.
                    if (SourceDataStoreVersion == 7) FolderConstructToConvertV7 = (AutoMate.Constructs.v7.FolderConstruct)FolderItem;
                    // For a version 7 source, this is the first conversion, fed by the cast on the
                    // line above.
                    if (SourceDataStoreVersion < 8) FolderConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertFolder7ToFolder8(FolderConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) FolderConstructToConvertV8 = (AutoMate.Constructs.v8.FolderConstruct)FolderItem;
                    if (SourceDataStoreVersion < 9) FolderConstructToConvertV9 = v9.ConversionManager.ConvertFolder800ToFolder900(FolderConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) FolderConstructToConvertV9 = (AutoMate.Constructs.v9.FolderConstruct)FolderItem;
                    // Any source below version 10 passes through this 9-to-10 step, whatever
                    // version it started from.
                    if (SourceDataStoreVersion < 10) FolderConstructToConvertV10 = Migration.v10.ConversionManager.ConvertFolder900ToFolder1000(FolderConstructToConvertV9);

                    // A wrong construct type in the list would throw InvalidCastException at the
                    // cast that matches the source version.
                    if (SourceDataStoreVersion == 10) FolderConstructToConvertV10 = (AutoMate.Constructs.v10.FolderConstruct)FolderItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Folders", ++CurrentCount, MaxCount);
                    // Progress is raised before this insert, so a duplicate ID throws
                    // ArgumentException after its count has already been reported.
                    m_Folders.Add(FolderConstructToConvertV10.ID, FolderConstructToConvertV10);
                }

                // The elapsed TimeSpan is formatted with its default format, for example "Folders:
                // 00:00:01.2345678".
                string msg = string.Format("Folders: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Tasks are converted in two passes: each task's AML is written to a file and the task
            // stored, then all files are upgraded by external processes and read back into the
            // stored tasks.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Tasks) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = TaskList.Count;

                // A fresh temporary directory keeps the .aml files and per-worker lists of this
                // run apart. CreateDirectory does nothing if the directory already exists.
                string TempFolderPath = AutoMate.Utilities.v10.StringManager.GetUniqueTempDirectory();
                System.IO.Directory.CreateDirectory(TempFolderPath);

                foreach (object TaskItem in TaskList)
                {

                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.TaskConstruct TaskConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.TaskConstruct TaskConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.TaskConstruct TaskConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.TaskConstruct TaskConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) TaskConstructToConvertV7 = (AutoMate.Constructs.v7.TaskConstruct)TaskItem;
                    if (SourceDataStoreVersion < 8) TaskConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertTask7ToTask8(TaskConstructToConvertV7);

                    if (SourceDataStoreVersion == 8)  TaskConstructToConvertV8 = (AutoMate.Constructs.v8.TaskConstruct)TaskItem;
                    if (SourceDataStoreVersion < 9) TaskConstructToConvertV9 = v9.ConversionManager.ConvertTask800ToTask900(TaskConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) TaskConstructToConvertV9 = (AutoMate.Constructs.v9.TaskConstruct)TaskItem;
                    if (SourceDataStoreVersion < 10) TaskConstructToConvertV10 = Migration.v10.ConversionManager.ConvertTask900ToTask1000(TaskConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) TaskConstructToConvertV10 = (AutoMate.Constructs.v10.TaskConstruct)TaskItem;
                    #endregion
                    // END: .NET type conversions

                    string TaskXmlPath= System.IO.Path.Combine(TempFolderPath, TaskConstructToConvertV10.ID + ".aml");
                    // Version 7 AML is written in the system's default encoding, the ANSI code
                    // page on .NET Framework. Other versions use WriteAllText's default of UTF-8
                    // without a byte-order mark. Changing either alters how non-ASCII characters
                    // reach ImportUtil.exe.
                    if (SourceDataStoreVersion == 7)
                        System.IO.File.WriteAllText(TaskXmlPath,TaskConstructToConvertV10.AML, System.Text.Encoding.Default);
                    else
                        System.IO.File.WriteAllText(TaskXmlPath, TaskConstructToConvertV10.AML);

                    // The task is stored with its not-yet-upgraded AML. The bulk pass below
                    // replaces that AML on this same object.
                    RaiseOnConstructUpgraded("Tasks", ++CurrentCount, MaxCount);
                    m_Tasks.Add(TaskConstructToConvertV10.ID, TaskConstructToConvertV10);
                }
            
                // The keys are copied into a list so that index ranges can be handed to workers.
                // The list holds every task converted above, in the same order the read-back loop
                // uses.
                List<string> TaskIDs = m_Tasks.Keys.ToList();
                // Up to 30 tasks use one worker. Beyond that, one worker per processor minus one
                // is used, at least one. With 100 tasks on 8 processors, ThreadCount is 7.
                int ThreadCount = 1;
                if (TaskIDs.Count > 30) ThreadCount = Math.Max(1, Environment.ProcessorCount-1);
                // Floor division, so the remainder goes to the last worker. With 100 tasks and 7
                // workers, RangeSize is 14: workers 0 to 5 take 14 paths each and worker 6 takes
                // indexes 84 to 99, 16 paths.
                int RangeSize= (int)Math.Floor((double)TaskIDs.Count / ThreadCount);

                // ImportUtil.exe is expected in the same folder as the running executable. If it
                // is missing, Process.Start throws inside the worker and surfaces at WaitAll.
                string ExeFolderPath = AutoMate.Utilities.v10.InfoManager.GetExePath();
                String ExePathAndFilename = Path.Combine(ExeFolderPath, "ImportUtil.exe");

                List<System.Threading.Tasks.Task> WorkerTasks = new List<System.Threading.Tasks.Task>();
                // Starts one background task per worker. Each worker writes its own list of .aml
                // paths and runs one ImportUtil.exe process over it.
                for (int CurrentThread = 0; CurrentThread < ThreadCount; CurrentThread++)
                {
                    // BlockingTask is a handshake. The worker starts it only after copying
                    // CurrentThread, and the loop waits on it before moving on, so the shared loop
                    // variable cannot advance before the worker has read it.
                    System.Threading.Tasks.Task BlockingTask = new System.Threading.Tasks.Task(() => { });
                    // PreferFairness on the default scheduler asks the thread pool to run queued
                    // work roughly in the order queued; the worker body itself does not depend on
                    // this.
                    System.Threading.Tasks.Task TaskToBlockOn = System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        // C# for-loop variables are a single variable shared across iterations,
                        // and the lambda captures it. Copying it here, before BlockingTask.Start,
                        // fixes this worker's index.
                        int ThisThreadID = CurrentThread;
                        BlockingTask.Start();

                        // The worker index in the file names keeps workers from overwriting each
                        // other's lists, for example BulkUpgradeInput0.txt and
                        // BulkUpgradeInput1.txt.
                        string MyInputFile = Path.Combine(TempFolderPath, string.Format("BulkUpgradeInput{0}.txt", ThisThreadID));
                        string MyOutputFile = Path.Combine(TempFolderPath, string.Format("BulkUpgradeOutput{0}.txt", ThisThreadID));

                        StringBuilder MyInputText = new StringBuilder();

                        int MyRangeEnd = -1;
                        // The last worker always runs to the end of the list. With zero tasks,
                        // ThreadCount is 1 and RangeSize is 0, so the single worker's range is
                        // empty and the tool still runs over an empty list.
                        if (ThisThreadID + 1 == ThreadCount) MyRangeEnd = TaskIDs.Count; else MyRangeEnd = (RangeSize * (ThisThreadID + 1));
                        int MyRangeStart = RangeSize * ThisThreadID;
                        // Ranges are contiguous and do not overlap, so each .aml path appears in
                        // exactly one worker's input file.
                        for (int MyIndex = MyRangeStart; MyIndex < MyRangeEnd; MyIndex++)
                        {
                            string MyTaskID = TaskIDs[MyIndex];
                            string MyTaskPath = System.IO.Path.Combine(TempFolderPath, MyTaskID + ".aml");

                            // Each path is followed by a bare "\n", not Environment.NewLine, so
                            // the input file has one path per LF-terminated line.
                            MyInputText.AppendFormat("{0}\n", MyTaskPath);
                        }

                        // Encoding.UTF8 writes a byte-order mark at the start of the list file.
                        System.IO.File.WriteAllText(MyInputFile, MyInputText.ToString(), System.Text.Encoding.UTF8);
                        // The logged ID is the managed ID of the pool thread running the worker,
                        // not the worker index used in the file names.
                        AutoMate.Utilities.v10.StringManager.GuardedWriteToInternalLog(EVENTLOGSOURCE, string.Format("Start bulk upgrading {0} AML files on thread {1}.", MyRangeEnd - MyRangeStart, System.Threading.Thread.CurrentThread.ManagedThreadId));

                        StringBuilder Arguments = new StringBuilder();
                        // The input list and output file paths are quoted so that temporary paths
                        // containing spaces reach the tool as single arguments.
                        Arguments.AppendFormat(@"/f ""{0}"" /o ""{1}"" /nobackup", MyInputFile, MyOutputFile);

                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.FileName = ExePathAndFilename;
                        startInfo.Arguments = Arguments.ToString();
                        // With shell execution off and no window, the tool is started directly and
                        // runs hidden.
                        startInfo.UseShellExecute = false;
                        startInfo.CreateNoWindow = true;
                        Process myProcess = new Process();
                        myProcess.StartInfo = startInfo;

                        // Start throws if ImportUtil.exe cannot be launched; that fault reaches
                        // the caller through WaitAll.
                        myProcess.Start();
                        // Blocks this pool thread until the tool exits. The exit code is not read;
                        // the upgraded AML is whatever the tool leaves in the .aml files.
                        myProcess.WaitForExit();
                        myProcess.Dispose();

                        AutoMate.Utilities.v10.StringManager.GuardedWriteToInternalLog(EVENTLOGSOURCE, string.Format("Finished bulk upgrading AML files on thread {0}.", System.Threading.Thread.CurrentThread.ManagedThreadId));
                    }, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskCreationOptions.PreferFairness, System.Threading.Tasks.TaskScheduler.Default);

                    // Collected so that WaitAll below can wait for every worker and surface any
                    // exception from them.
                    WorkerTasks.Add(TaskToBlockOn);
                    // Waits for the handshake described above before the loop variable is
                    // incremented.
                    BlockingTask.Wait();
                }

                // Throws AggregateException if any worker faulted, for example when the tool
                // failed to start. The read-back loop then never runs, and the stored tasks keep
                // their pre-upgrade AML.
                System.Threading.Tasks.Task.WaitAll(WorkerTasks.ToArray());

                // Reads every task's upgraded AML back from the same path it was written to. The
                // separate output files named on the tool's command line are not read here.
                for (int MyTaskIndex = 0; MyTaskIndex < TaskIDs.Count; MyTaskIndex++)
                {
                    string MyTaskID = TaskIDs[MyTaskIndex];
                    string MyTaskPath = System.IO.Path.Combine(TempFolderPath, MyTaskID + ".aml");
                    // ReadAllText detects a byte-order mark if present and otherwise decodes as
                    // UTF-8, whatever encoding the file was first written in.
                    string UpgradedTaskXml = System.IO.File.ReadAllText(MyTaskPath);

                    // Each .aml file is deleted once read; the per-worker input and output files
                    // stay in the temporary directory.
                    System.IO.File.Delete(MyTaskPath);

                    // TaskConstruct is a reference type, since it can hold null, so setting AML on
                    // the fetched object updates the entry inside m_Tasks directly.
                    AutoMate.Constructs.v10.TaskConstruct ReplacementTask= m_Tasks[MyTaskID];
                    ReplacementTask.AML = UpgradedTaskXml;
                }
                
                // The Tasks timing line covers both the conversion loop and the external upgrade.
                string msg = string.Format("Tasks: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Same read-cast-convert-insert pattern as Folders, with no extra steps.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Processes) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = ProcessList.Count;

                foreach (object ProcessItem in ProcessList)
                {

                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.ProcessConstruct ProcessConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.ProcessConstruct ProcessConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.ProcessConstruct ProcessConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.ProcessConstruct ProcessConstructToConvertV10 = null;

                    // The 7-to-8 and 8-to-9 steps run only for sources older than those versions;
                    // each converter receives the output of the previous step.
                    if (SourceDataStoreVersion == 7) ProcessConstructToConvertV7 = (AutoMate.Constructs.v7.ProcessConstruct)ProcessItem;
                    if (SourceDataStoreVersion < 8) ProcessConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertProcess7ToProcess8(ProcessConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) ProcessConstructToConvertV8 = (AutoMate.Constructs.v8.ProcessConstruct)ProcessItem;
                    if (SourceDataStoreVersion < 9) ProcessConstructToConvertV9 = v9.ConversionManager.ConvertProcess800ToProcess900(ProcessConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) ProcessConstructToConvertV9 = (AutoMate.Constructs.v9.ProcessConstruct)ProcessItem;
                    if (SourceDataStoreVersion < 10) ProcessConstructToConvertV10 = Migration.v10.ConversionManager.ConvertProcess900ToProcess1000(ProcessConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) ProcessConstructToConvertV10 = (AutoMate.Constructs.v10.ProcessConstruct)ProcessItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Processes", ++CurrentCount, MaxCount);
                    // Keyed by ID, so a repeated process ID throws ArgumentException.
                    m_Processes.Add(ProcessConstructToConvertV10.ID, ProcessConstructToConvertV10);
                }
                
                string msg = string.Format("Processes: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Workflows use the same chain; for a version 10 source they come from
            // GetAllWorkflows.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Workflows) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = WorkflowList.Count;

                foreach (object WorkflowItem in WorkflowList)
                {

                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.WorkFlowConstruct WorkflowConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.WorkFlowConstruct WorkflowConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.WorkFlowConstruct WorkflowConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.WorkFlowConstruct WorkflowConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) WorkflowConstructToConvertV7 = (AutoMate.Constructs.v7.WorkFlowConstruct)WorkflowItem;
                    if (SourceDataStoreVersion < 8) WorkflowConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertWorkflow7ToWorkflow8(WorkflowConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) WorkflowConstructToConvertV8 = (AutoMate.Constructs.v8.WorkFlowConstruct)WorkflowItem;
                    if (SourceDataStoreVersion < 9) WorkflowConstructToConvertV9 = v9.ConversionManager.ConvertWorkflow800ToWorkflow900(WorkflowConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) WorkflowConstructToConvertV9 = (AutoMate.Constructs.v9.WorkFlowConstruct)WorkflowItem;
                    if (SourceDataStoreVersion < 10) WorkflowConstructToConvertV10 = Migration.v10.ConversionManager.ConvertWorkflow900ToWorkflow1000(WorkflowConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) WorkflowConstructToConvertV10 = (AutoMate.Constructs.v10.WorkFlowConstruct)WorkflowItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Workflows", ++CurrentCount, MaxCount);
                    // Keyed by ID like the other top-level constructs.
                    m_Workflows.Add(WorkflowConstructToConvertV10.ID, WorkflowConstructToConvertV10);
                }

                string msg = string.Format("Workflows: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Triggers are reported as "Conditions" in this phase and as "Triggers" in the commit
            // phase.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Triggers) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = TriggerList.Count;

                foreach (object TriggerItem in TriggerList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.TriggerConstruct TriggerConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.TriggerConstruct TriggerConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.TriggerConstruct TriggerConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.TriggerConstruct TriggerConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) TriggerConstructToConvertV7 = (AutoMate.Constructs.v7.TriggerConstruct)TriggerItem;
                    if (SourceDataStoreVersion < 8) TriggerConstructToConvertV8 = Migration.v8.ConversionManager.ConvertTrigger7ToTrigger8(TriggerConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) TriggerConstructToConvertV8 = (AutoMate.Constructs.v8.TriggerConstruct)TriggerItem;
                    if (SourceDataStoreVersion < 9) TriggerConstructToConvertV9 = v9.ConversionManager.ConvertTrigger800ToTrigger900(TriggerConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) TriggerConstructToConvertV9 = (AutoMate.Constructs.v9.TriggerConstruct)TriggerItem;
                    if (SourceDataStoreVersion < 10) TriggerConstructToConvertV10 = Migration.v10.ConversionManager.ConvertTrigger900ToTrigger1000(TriggerConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) TriggerConstructToConvertV10 = (AutoMate.Constructs.v10.TriggerConstruct)TriggerItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Conditions", ++CurrentCount, MaxCount);
                    // Keyed by trigger ID; a duplicate throws.
                    m_Triggers.Add(TriggerConstructToConvertV10.ID, TriggerConstructToConvertV10);
                }

                string msg = string.Format("Conditions: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // After conversion, each user other than the one with the fixed ID is checked for four
            // folder IDs, and a folder with a full-access grant is created for every one that is
            // blank.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Users) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = UsersList.Count;

                foreach (object UserItem in UsersList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.UserConstruct UserConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.UserConstruct UserConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.UserConstruct UserConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.UserConstruct UserConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) UserConstructToConvertV7 = (AutoMate.Constructs.v7.UserConstruct)UserItem;
                    if (SourceDataStoreVersion < 8) UserConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertUser7ToUser8(UserConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) UserConstructToConvertV8 = (AutoMate.Constructs.v8.UserConstruct)UserItem;
                    if (SourceDataStoreVersion < 9) UserConstructToConvertV9 = v9.ConversionManager.ConvertUser800ToUser900(UserConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) UserConstructToConvertV9 = (AutoMate.Constructs.v9.UserConstruct)UserItem;
                    if (SourceDataStoreVersion < 10) UserConstructToConvertV10 = Migration.v10.ConversionManager.ConvertUser900ToUser1000(UserConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) UserConstructToConvertV10 = (AutoMate.Constructs.v10.UserConstruct)UserItem;
                    #endregion
                    // END: .NET type conversions

                    #region Solve bug in BPA7-8-9: User with no each construct (gumbo legacy data)

                    if (UserConstructToConvertV10.ID != "{6AD627E8-373B-4104-81B7-9670A9D2F430}")   // {BPAAdmin GUID}
                    {
                        // The property list is fetched once per user from a fresh
                        // ItemPermissionsConstruct and reused by the four folder blocks below.
                        Type ItemPermissionsType = new AutoMate.Constructs.v10.ItemPermissionsConstruct().GetType();
                        System.Reflection.PropertyInfo[] BaseProperties = ItemPermissionsType.GetProperties();

                        #region Conditions
                        // A null, empty or whitespace ConditionFolderID counts as missing. The
                        // four blocks differ only in the fixed parent ID and in which user field
                        // they test and set.
                        if (string.IsNullOrWhiteSpace(UserConstructToConvertV10.ConditionFolderID))
                        {
                            Constructs.v10.FolderConstruct ConditionsFolder = new Constructs.v10.FolderConstruct();
                            ConditionsFolder.ParentID = "{5B00CA35-3EFB-41ea-95C0-D8B50B9BFA9F}";   // Conditions folder
                            // FindLocallyUniqueName returns the user's name unchanged, so the new
                            // folder carries exactly that name.
                            ConditionsFolder.Name = this.FindLocallyUniqueName(ConditionsFolder.ParentID, UserConstructToConvertV10.Name,AutoMate.Constructs.v10.ConstructType.Folder);
                            // CreatedBy is set to a fixed ID.
                            ConditionsFolder.CreatedBy = "{D861132E-8459-4201-A487-7349CA0AAA80}";  // BPA Service Account

                            // The key is the ID the new FolderConstruct already carries. The
                            // folder is added even when the Folders bit is clear, but only the
                            // Folders commit writes m_Folders.
                            this.m_Folders.Add(ConditionsFolder.ID, ConditionsFolder);

                            // Add permission row granting full access for this user to this new construct
                            Constructs.v10.ItemPermissionsConstruct ConditionsPermissionsConstruct = new Constructs.v10.ItemPermissionsConstruct();

                            // The grant is keyed by the new folder's ID and the user's ID, placing
                            // it in the same two-level shape as migrated permission rows.
                            ConditionsPermissionsConstruct.ConstructID = ConditionsFolder.ID;
                            ConditionsPermissionsConstruct.GroupID = UserConstructToConvertV10.ID;
                            // Every public property whose name ends in "Permission" is set to
                            // true. SetValue throws ArgumentException if such a property cannot
                            // accept a bool.
                            foreach (System.Reflection.PropertyInfo PermissionProperty in BaseProperties)
                            {
                                if (PermissionProperty.Name.EndsWith("Permission"))
                                    PermissionProperty.SetValue(ConditionsPermissionsConstruct, true, null);
                            }

                            Dictionary<string, Constructs.v10.ItemPermissionsConstruct> GroupPermissionsList = null;
                            // Creates the inner dictionary the first time a construct gets a
                            // grant, then fetches it below either way.
                            if (!m_ItemPermissions.ContainsKey(ConditionsPermissionsConstruct.ConstructID))
                            {
                                GroupPermissionsList = new Dictionary<string, Constructs.v10.ItemPermissionsConstruct>();
                                m_ItemPermissions.Add(ConditionsPermissionsConstruct.ConstructID, GroupPermissionsList);
                            }

                            // The lookup after the conditional add always finds a dictionary.
                            GroupPermissionsList = m_ItemPermissions[ConditionsPermissionsConstruct.ConstructID];
                            // Throws ArgumentException if this user already holds a grant for the
                            // same folder ID.
                            GroupPermissionsList.Add(ConditionsPermissionsConstruct.GroupID, ConditionsPermissionsConstruct);

                            // The user now refers to the generated folder, so the folder and its
                            // grant must both reach the target for the reference to resolve.
                            UserConstructToConvertV10.ConditionFolderID = ConditionsFolder.ID;
                        } // Conditions EOF
                        #endregion

                        #region Processes

                        // Same steps as the conditions block, for ProcessFolderID under its own
                        // fixed parent.
                        if (string.IsNullOrWhiteSpace(UserConstructToConvertV10.ProcessFolderID))
                        {
                            Constructs.v10.FolderConstruct ProcessesFolder = new Constructs.v10.FolderConstruct();
                            ProcessesFolder.ParentID = "{8E19BEB0-9625-4810-AF6E-5EAD7069E83C}";   // Process folder
                            ProcessesFolder.Name = this.FindLocallyUniqueName(ProcessesFolder.ParentID, UserConstructToConvertV10.Name, AutoMate.Constructs.v10.ConstructType.Folder);
                            ProcessesFolder.CreatedBy = "{D861132E-8459-4201-A487-7349CA0AAA80}";  // BPA Service Account

                            this.m_Folders.Add(ProcessesFolder.ID, ProcessesFolder);

                            // Add permission row granting full access for this user to this new construct
                            Constructs.v10.ItemPermissionsConstruct ProcessesPermissionsConstruct = new Constructs.v10.ItemPermissionsConstruct();

                            ProcessesPermissionsConstruct.ConstructID = ProcessesFolder.ID;
                            ProcessesPermissionsConstruct.GroupID = UserConstructToConvertV10.ID;
                            foreach (System.Reflection.PropertyInfo PermissionProperty in BaseProperties)
                            {
                                if (PermissionProperty.Name.EndsWith("Permission"))
                                    PermissionProperty.SetValue(ProcessesPermissionsConstruct, true, null);
                            }

                            Dictionary<string, Constructs.v10.ItemPermissionsConstruct> GroupPermissionsList = null;
                            if (!m_ItemPermissions.ContainsKey(ProcessesPermissionsConstruct.ConstructID))
                            {
                                GroupPermissionsList = new Dictionary<string, Constructs.v10.ItemPermissionsConstruct>();
                                m_ItemPermissions.Add(ProcessesPermissionsConstruct.ConstructID, GroupPermissionsList);
                            }

                            GroupPermissionsList = m_ItemPermissions[ProcessesPermissionsConstruct.ConstructID];
                            GroupPermissionsList.Add(ProcessesPermissionsConstruct.GroupID,ProcessesPermissionsConstruct);

                            UserConstructToConvertV10.ProcessFolderID = ProcessesFolder.ID;
                        } // Processes EOF
                        #endregion

                        #region Tasks

                        // Same steps for TaskFolderID.
                        if (string.IsNullOrWhiteSpace(UserConstructToConvertV10.TaskFolderID))
                        {
                            Constructs.v10.FolderConstruct TasksFolder = new Constructs.v10.FolderConstruct();
                            TasksFolder.ParentID = "{E893A7FD-2758-4315-9181-93F8728332E5}";   // Task folder
                            TasksFolder.Name = this.FindLocallyUniqueName(TasksFolder.ParentID, UserConstructToConvertV10.Name, AutoMate.Constructs.v10.ConstructType.Folder);
                            TasksFolder.CreatedBy = "{D861132E-8459-4201-A487-7349CA0AAA80}";  // BPA Service Account

                            this.m_Folders.Add(TasksFolder.ID, TasksFolder);

                            // Add permission row granting full access for this user to this new construct
                            Constructs.v10.ItemPermissionsConstruct TasksPermissionsConstruct = new Constructs.v10.ItemPermissionsConstruct();

                            TasksPermissionsConstruct.ConstructID = TasksFolder.ID;
                            TasksPermissionsConstruct.GroupID = UserConstructToConvertV10.ID;
                            foreach (System.Reflection.PropertyInfo PermissionProperty in BaseProperties)
                            {
                                if (PermissionProperty.Name.EndsWith("Permission"))
                                    PermissionProperty.SetValue(TasksPermissionsConstruct, true, null);
                            }

                            Dictionary<string, Constructs.v10.ItemPermissionsConstruct> GroupPermissionsList = null;
                            if (!m_ItemPermissions.ContainsKey(TasksPermissionsConstruct.ConstructID))
                            {
                                GroupPermissionsList = new Dictionary<string, Constructs.v10.ItemPermissionsConstruct>();
                                m_ItemPermissions.Add(TasksPermissionsConstruct.ConstructID, GroupPermissionsList);
                            }

                            GroupPermissionsList = m_ItemPermissions[TasksPermissionsConstruct.ConstructID];
                            GroupPermissionsList.Add(TasksPermissionsConstruct.GroupID, TasksPermissionsConstruct);

                            UserConstructToConvertV10.TaskFolderID = TasksFolder.ID;
                        } // Tasks EOF
                        #endregion

                        #region Workflows

                        // Same steps for WorkflowFolderID. A user with all four IDs already filled
                        // passes through with no folders or grants added.
                        if (string.IsNullOrWhiteSpace(UserConstructToConvertV10.WorkflowFolderID))
                        {
                            Constructs.v10.FolderConstruct WorkflowsFolder = new Constructs.v10.FolderConstruct();
                            WorkflowsFolder.ParentID = "{589D12C2-1282-4466-B7E3-FE547509AF31}";   // Workflows folder
                            WorkflowsFolder.Name = this.FindLocallyUniqueName(WorkflowsFolder.ParentID, UserConstructToConvertV10.Name, AutoMate.Constructs.v10.ConstructType.Folder);
                            WorkflowsFolder.CreatedBy = "{D861132E-8459-4201-A487-7349CA0AAA80}";  // BPA Service Account

                            this.m_Folders.Add(WorkflowsFolder.ID, WorkflowsFolder);

                            // Add permission row granting full access for this user to this new construct
                            Constructs.v10.ItemPermissionsConstruct WorkflowsPermissionsConstruct = new Constructs.v10.ItemPermissionsConstruct();

                            WorkflowsPermissionsConstruct.ConstructID = WorkflowsFolder.ID;
                            WorkflowsPermissionsConstruct.GroupID = UserConstructToConvertV10.ID;
                            foreach (System.Reflection.PropertyInfo PermissionProperty in BaseProperties)
                            {
                                if (PermissionProperty.Name.EndsWith("Permission"))
                                    PermissionProperty.SetValue(WorkflowsPermissionsConstruct, true, null);
                            }

                            Dictionary<string, Constructs.v10.ItemPermissionsConstruct> GroupPermissionsList = null;
                            if (!m_ItemPermissions.ContainsKey(WorkflowsPermissionsConstruct.ConstructID))
                            {
                                GroupPermissionsList = new Dictionary<string, Constructs.v10.ItemPermissionsConstruct>();
                                m_ItemPermissions.Add(WorkflowsPermissionsConstruct.ConstructID, GroupPermissionsList);
                            }

                            GroupPermissionsList = m_ItemPermissions[WorkflowsPermissionsConstruct.ConstructID];
                            GroupPermissionsList.Add(WorkflowsPermissionsConstruct.GroupID, WorkflowsPermissionsConstruct);

                            UserConstructToConvertV10.WorkflowFolderID = WorkflowsFolder.ID;
                        } // Workflows EOF
                        #endregion

                    } // END: {BPAAdmin GUID} EOF

                    #endregion END: Solve bug in BPA7-8-9: User with no each construct (gumbo legacy data)

                    // Progress counts the user after any folders have been generated, so MaxCount
                    // stays the number of source users.
                    RaiseOnConstructUpgraded("Users", ++CurrentCount, MaxCount);
                    // Keyed by user ID; a duplicate throws after its folders and grants have
                    // already been added.
                    m_Users.Add(UserConstructToConvertV10.ID, UserConstructToConvertV10);
                }

                string msg = string.Format("Users: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Plain conversion with no generated data; groups are read as roles from the source.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.UserGroups) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = UserGroupsList.Count;

                foreach (object UserGroupItem in UserGroupsList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.UserGroupConstruct UserGroupConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.UserGroupConstruct UserGroupConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.UserGroupConstruct UserGroupConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.UserGroupConstruct UserGroupConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) UserGroupConstructToConvertV7 = (AutoMate.Constructs.v7.UserGroupConstruct)UserGroupItem;
                    if (SourceDataStoreVersion < 8) UserGroupConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertUserGroup7ToUserGroup8(UserGroupConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) UserGroupConstructToConvertV8 = (AutoMate.Constructs.v8.UserGroupConstruct)UserGroupItem;
                    if (SourceDataStoreVersion < 9) UserGroupConstructToConvertV9 = v9.ConversionManager.ConvertUserGroup800ToUserGroup900(UserGroupConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) UserGroupConstructToConvertV9 = (AutoMate.Constructs.v9.UserGroupConstruct)UserGroupItem;
                    if (SourceDataStoreVersion < 10) UserGroupConstructToConvertV10 = Migration.v10.ConversionManager.ConvertUserGroup900ToUserGroup1000(UserGroupConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) UserGroupConstructToConvertV10 = (AutoMate.Constructs.v10.UserGroupConstruct)UserGroupItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("User Groups", ++CurrentCount, MaxCount);
                    // Keyed by group ID.
                    m_UserGroups.Add(UserGroupConstructToConvertV10.ID, UserGroupConstructToConvertV10);
                }

                string msg = string.Format("User Groups: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Agents follow the same chain and are keyed by ID.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Agents) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = AgentList.Count;

                foreach (object AgentItem in AgentList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.AgentConstruct AgentConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.AgentConstruct AgentConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.AgentConstruct AgentConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.AgentConstruct AgentConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) AgentConstructToConvertV7 = (AutoMate.Constructs.v7.AgentConstruct)AgentItem;
                    if (SourceDataStoreVersion < 8) AgentConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertAgent7ToAgent8(AgentConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) AgentConstructToConvertV8 = (AutoMate.Constructs.v8.AgentConstruct)AgentItem;
                    if (SourceDataStoreVersion < 9) AgentConstructToConvertV9 = v9.ConversionManager.ConvertAgent800ToAgent900(AgentConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) AgentConstructToConvertV9 = (AutoMate.Constructs.v9.AgentConstruct)AgentItem;
                    if (SourceDataStoreVersion < 10) AgentConstructToConvertV10 = Migration.v10.ConversionManager.ConvertAgent900ToAgent1000(AgentConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) AgentConstructToConvertV10 = (AutoMate.Constructs.v10.AgentConstruct)AgentItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Agents", ++CurrentCount, MaxCount);
                    // A repeated agent ID throws ArgumentException.
                    m_Agents.Add(AgentConstructToConvertV10.ID, AgentConstructToConvertV10);
                }

                string msg = string.Format("Agents: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Agent groups follow the same chain and are keyed by ID.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentGroups) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = AgentGroupList.Count;

                foreach (object AgentGroupItem in AgentGroupList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.AgentGroupConstruct AgentGroupConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.AgentGroupConstruct AgentGroupConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.AgentGroupConstruct AgentGroupConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.AgentGroupConstruct AgentGroupConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) AgentGroupConstructToConvertV7 = (AutoMate.Constructs.v7.AgentGroupConstruct)AgentGroupItem;
                    if (SourceDataStoreVersion < 8) AgentGroupConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertAgentGroup7ToAgentGroup8(AgentGroupConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) AgentGroupConstructToConvertV8 = (AutoMate.Constructs.v8.AgentGroupConstruct)AgentGroupItem;
                    if (SourceDataStoreVersion < 9) AgentGroupConstructToConvertV9 = v9.ConversionManager.ConvertAgentGroup800ToAgentGroup900(AgentGroupConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) AgentGroupConstructToConvertV9 = (AutoMate.Constructs.v9.AgentGroupConstruct)AgentGroupItem;
                    if (SourceDataStoreVersion < 10) AgentGroupConstructToConvertV10 = Migration.v10.ConversionManager.ConvertAgentGroup900ToAgentGroup1000(AgentGroupConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) AgentGroupConstructToConvertV10 = (AutoMate.Constructs.v10.AgentGroupConstruct)AgentGroupItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Agent Groups", ++CurrentCount, MaxCount);
                    // A repeated agent group ID throws ArgumentException.
                    m_AgentGroups.Add(AgentGroupConstructToConvertV10.ID, AgentGroupConstructToConvertV10);
                }

                string msg = string.Format("Agent Groups: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Agent properties are stored by the agent they belong to, through ParentID.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentProperties) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = AgentPropertiesList.Count;

                foreach (object AgentPropertiesItem in AgentPropertiesList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.AgentPropertiesConstruct AgentPropertiesConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.AgentPropertiesConstruct AgentPropertiesConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.AgentPropertiesConstruct AgentPropertiesConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.AgentPropertiesConstruct AgentPropertiesConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) AgentPropertiesConstructToConvertV7 = (AutoMate.Constructs.v7.AgentPropertiesConstruct)AgentPropertiesItem;
                    // The 7-to-8 step for agent properties uses ConversionManagerEx, not
                    // ConversionManager.
                    if (SourceDataStoreVersion < 8) AgentPropertiesConstructToConvertV8 = BPAServer.Migration.v8.ConversionManagerEx.ConvertAgentProperties7ToAgentProperties8(AgentPropertiesConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) AgentPropertiesConstructToConvertV8 = (AutoMate.Constructs.v8.AgentPropertiesConstruct)AgentPropertiesItem;
                    if (SourceDataStoreVersion < 9) AgentPropertiesConstructToConvertV9 = v9.ConversionManager.ConvertAgentProperties800ToAgentProperties900(AgentPropertiesConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) AgentPropertiesConstructToConvertV9 = (AutoMate.Constructs.v9.AgentPropertiesConstruct)AgentPropertiesItem;
                    if (SourceDataStoreVersion < 10) AgentPropertiesConstructToConvertV10 = Migration.v10.ConversionManager.ConvertAgentProperties900ToAgentProperties1000(AgentPropertiesConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) AgentPropertiesConstructToConvertV10 = (AutoMate.Constructs.v10.AgentPropertiesConstruct)AgentPropertiesItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Agent Properties", ++CurrentCount, MaxCount);
                    // Items with a blank ParentID are dropped silently. Progress was already
                    // raised for them, so MaxCount includes dropped items.
                    if (!string.IsNullOrWhiteSpace(AgentPropertiesConstructToConvertV10.ParentID))
                        m_AgentProperties.Add(AgentPropertiesConstructToConvertV10.ParentID, AgentPropertiesConstructToConvertV10);
                }

                string msg = string.Format("Agent Properties: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Workflow properties are keyed by ParentID under the same skip-blank rule.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowProperties) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = WorkflowPropertiesList.Count;

                foreach (object WorkflowPropertiesItem in WorkflowPropertiesList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.WorkflowPropertiesConstruct WorkflowPropertiesConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.WorkflowPropertiesConstruct WorkflowPropertiesConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.WorkflowPropertiesConstruct WorkflowPropertiesConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.WorkflowPropertiesConstruct WorkflowPropertiesConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) WorkflowPropertiesConstructToConvertV7 = (AutoMate.Constructs.v7.WorkflowPropertiesConstruct)WorkflowPropertiesItem;
                    if (SourceDataStoreVersion < 8) WorkflowPropertiesConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertWorkflowProperties7ToWorkflowProperties8(WorkflowPropertiesConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) WorkflowPropertiesConstructToConvertV8 = (AutoMate.Constructs.v8.WorkflowPropertiesConstruct)WorkflowPropertiesItem;
                    if (SourceDataStoreVersion < 9) WorkflowPropertiesConstructToConvertV9 = v9.ConversionManager.ConvertWorkflowProperties800ToWorkflowProperties900(WorkflowPropertiesConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) WorkflowPropertiesConstructToConvertV9 = (AutoMate.Constructs.v9.WorkflowPropertiesConstruct)WorkflowPropertiesItem;
                    if (SourceDataStoreVersion < 10) WorkflowPropertiesConstructToConvertV10 = Migration.v10.ConversionManager.ConvertWorkflowProperties900ToWorkflowProperties1000(WorkflowPropertiesConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) WorkflowPropertiesConstructToConvertV10 = (AutoMate.Constructs.v10.WorkflowPropertiesConstruct)WorkflowPropertiesItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Workflow Properties", ++CurrentCount, MaxCount);
                    // A second entry with the same ParentID throws; blank ParentIDs are skipped.
                    if (!string.IsNullOrWhiteSpace(WorkflowPropertiesConstructToConvertV10.ParentID))
                        m_WorkflowProperties.Add(WorkflowPropertiesConstructToConvertV10.ParentID, WorkflowPropertiesConstructToConvertV10);
                }

                string msg = string.Format("Workflow Properties: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowItemProperties) != 0)
            {
                // Version 7 never reads this list, and its chain has no 7-to-8 step, so the block
                // is skipped for version 7 even when the bit is set. It is also skipped if the
                // list is null.
                if (WorkflowItemPropertiesList != null && SourceDataStoreVersion != 7)
                {
                    StartTime = DateTime.Now;

                    int CurrentCount = 0;
                    int MaxCount = WorkflowItemPropertiesList.Count;

                    foreach (object WorkflowItemPropertiesItem in WorkflowItemPropertiesList)
                    {

                        // Convert Source .NET types to .NET types that contain the v10 database schema
                        #region .NET type conversions
                        AutoMate.Constructs.v8.WorkflowItemPropertiesConstruct WorkflowItemPropertiesConstructToConvertV8 = null;
                        AutoMate.Constructs.v9.WorkflowItemPropertiesConstruct WorkflowItemPropertiesConstructToConvertV9 = null;
                        AutoMate.Constructs.v10.WorkflowItemPropertiesConstruct WorkflowItemPropertiesConstructToConvertV10 = null;

                        // The chain starts at version 8, the earliest source that has this table.
                        if (SourceDataStoreVersion == 8) WorkflowItemPropertiesConstructToConvertV8 = (AutoMate.Constructs.v8.WorkflowItemPropertiesConstruct)WorkflowItemPropertiesItem;
                        if (SourceDataStoreVersion < 9) WorkflowItemPropertiesConstructToConvertV9 = v9.ConversionManager.ConvertWorkflowItemProperties800ToWorkflowItemProperties900(WorkflowItemPropertiesConstructToConvertV8);

                        if (SourceDataStoreVersion == 9) WorkflowItemPropertiesConstructToConvertV9 = (AutoMate.Constructs.v9.WorkflowItemPropertiesConstruct) WorkflowItemPropertiesItem;
                        if (SourceDataStoreVersion < 10) WorkflowItemPropertiesConstructToConvertV10 = Migration.v10.ConversionManager.ConvertWorkflowItemProperties900ToWorkflowItemProperties1000(WorkflowItemPropertiesConstructToConvertV9);

                        if (SourceDataStoreVersion == 10) WorkflowItemPropertiesConstructToConvertV10 = (AutoMate.Constructs.v10.WorkflowItemPropertiesConstruct)WorkflowItemPropertiesItem;
                        #endregion
                        // END: .NET type conversions

                        RaiseOnConstructUpgraded("Workflow Item Properties", ++CurrentCount, MaxCount);
                        // Entries with a blank ParentID are skipped, as for the other property
                        // tables.
                        if (!string.IsNullOrWhiteSpace(WorkflowItemPropertiesConstructToConvertV10.ParentID))
                        {
                            AutoMate.Constructs.v10.WorkflowItemPropertiesConstruct ExistingConstruct = null;
                            // Duplicates are resolved instead of throwing. If an entry with
                            // ModifiedOn at 10:00 is already stored and one at 11:00 arrives, the
                            // later one replaces it.
                            if (m_WorkflowItemProperties.ContainsKey(WorkflowItemPropertiesConstructToConvertV10.ParentID))
                            {
                                ExistingConstruct = m_WorkflowItemProperties[WorkflowItemPropertiesConstructToConvertV10.ParentID];
                                // Strictly greater: when the times are equal, the entry seen first
                                // is kept.
                                if (WorkflowItemPropertiesConstructToConvertV10.ModifiedOn > ExistingConstruct.ModifiedOn)
                                {
                                    m_WorkflowItemProperties.Remove(WorkflowItemPropertiesConstructToConvertV10.ParentID);
                                    m_WorkflowItemProperties.Add(WorkflowItemPropertiesConstructToConvertV10.ParentID, WorkflowItemPropertiesConstructToConvertV10);
                                }
                            }
                            else
                            {
                                m_WorkflowItemProperties.Add(WorkflowItemPropertiesConstructToConvertV10.ParentID, WorkflowItemPropertiesConstructToConvertV10);
                            }
                        }
                    }

                    string msg = string.Format("Workflow Item Properties: {0}", DateTime.Now - StartTime);
                    TimingText.AppendLine(msg);
                }
            }

            // Task properties are keyed by ParentID under the same skip-blank rule.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.TaskProperties) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = TaskPropertiesList.Count;

                foreach (object TaskPropertiesItem in TaskPropertiesList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.TaskPropertiesConstruct TaskPropertiesConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.TaskPropertiesConstruct TaskPropertiesConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.TaskPropertiesConstruct TaskPropertiesConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.TaskPropertiesConstruct TaskPropertiesConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) TaskPropertiesConstructToConvertV7 = (AutoMate.Constructs.v7.TaskPropertiesConstruct)TaskPropertiesItem;
                    if (SourceDataStoreVersion < 8) TaskPropertiesConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertTaskProperties7ToTaskProperties8(TaskPropertiesConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) TaskPropertiesConstructToConvertV8 = (AutoMate.Constructs.v8.TaskPropertiesConstruct)TaskPropertiesItem;
                    if (SourceDataStoreVersion < 9) TaskPropertiesConstructToConvertV9 = v9.ConversionManager.ConvertTaskProperties800ToTaskProperties900(TaskPropertiesConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) TaskPropertiesConstructToConvertV9 = (AutoMate.Constructs.v9.TaskPropertiesConstruct)TaskPropertiesItem;
                    if (SourceDataStoreVersion < 10) TaskPropertiesConstructToConvertV10 = Migration.v10.ConversionManager.ConvertTaskProperties900ToTaskProperties1000(TaskPropertiesConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) TaskPropertiesConstructToConvertV10 = (AutoMate.Constructs.v10.TaskPropertiesConstruct)TaskPropertiesItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Task Properties", ++CurrentCount, MaxCount);
                    // A second entry with the same ParentID throws.
                    if (!string.IsNullOrWhiteSpace(TaskPropertiesConstructToConvertV10.ParentID))
                        m_TaskProperties.Add(TaskPropertiesConstructToConvertV10.ParentID, TaskPropertiesConstructToConvertV10);
                }

                string msg = string.Format("Task Properties: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Source permission rows join the grants added during user conversion in the same
            // two-level dictionary.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.ItemPermissions) != 0)
            {
                StartTime = DateTime.Now;


                int CurrentCount = 0;
                // The list is non-null here because every source version reads it whenever this
                // bit is set.
                int MaxCount = ItemPermissionsList.Count;

                foreach (object ItemPermissionItem in ItemPermissionsList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.ItemPermissionsConstruct ItemPermissionConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.ItemPermissionsConstruct ItemPermissionConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.ItemPermissionsConstruct ItemPermissionConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.ItemPermissionsConstruct ItemPermissionConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) ItemPermissionConstructToConvertV7 = (AutoMate.Constructs.v7.ItemPermissionsConstruct)ItemPermissionItem;
                    if (SourceDataStoreVersion < 8) ItemPermissionConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertItemPermissions7ToItemPermissions8(ItemPermissionConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) ItemPermissionConstructToConvertV8 = (AutoMate.Constructs.v8.ItemPermissionsConstruct)ItemPermissionItem;
                    if (SourceDataStoreVersion < 9) ItemPermissionConstructToConvertV9 = v9.ConversionManager.ConvertItemPermissions800ToItemPermissions900(ItemPermissionConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) ItemPermissionConstructToConvertV9 = (AutoMate.Constructs.v9.ItemPermissionsConstruct)ItemPermissionItem;
                    if (SourceDataStoreVersion < 10) ItemPermissionConstructToConvertV10 = Migration.v10.ConversionManager.ConvertItemPermissions900ToItemPermissions1000(ItemPermissionConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) ItemPermissionConstructToConvertV10 = (AutoMate.Constructs.v10.ItemPermissionsConstruct)ItemPermissionItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Item Permissions", ++CurrentCount, MaxCount);
                    Dictionary<string, Constructs.v10.ItemPermissionsConstruct> GroupPermissionsList = null;
                    // The inner dictionary may already exist from a user-folder grant or an
                    // earlier row for the same construct.
                    if (!m_ItemPermissions.ContainsKey(ItemPermissionConstructToConvertV10.ConstructID))
                    {
                        GroupPermissionsList = new Dictionary<string, Constructs.v10.ItemPermissionsConstruct>();
                        m_ItemPermissions.Add(ItemPermissionConstructToConvertV10.ConstructID, GroupPermissionsList);
                    }

                    GroupPermissionsList = m_ItemPermissions[ItemPermissionConstructToConvertV10.ConstructID];
                    // Throws ArgumentException when two rows grant the same group on the same
                    // construct, including a clash with a generated user-folder grant.
                    GroupPermissionsList.Add(ItemPermissionConstructToConvertV10.GroupID, ItemPermissionConstructToConvertV10);
                }

                string msg = string.Format("Item Permissions: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Exclusions are stored per construct, then per exclusion ID.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Exclusions) != 0)
            {

                // Versions 7 and 8 never read exclusions, so the block is skipped for them even
                // when the bit is set.
                if (ExclusionPeriodList != null && SourceDataStoreVersion != 7 && SourceDataStoreVersion != 8)
                {
                    StartTime = DateTime.Now;

                    int CurrentCount = 0;
                    int MaxCount = ExclusionPeriodList.Count;

                    foreach (object ExclusionPeriodItem in ExclusionPeriodList)
                    {
                        // Convert Source .NET types to .NET types that contain the v10 database schema
                        #region .NET type conversions
                        AutoMate.Constructs.v9.ExclusionPeriod ExclusionPeriodConstructToConvertV9 = null;
                        AutoMate.Constructs.v10.ExclusionPeriod ExclusionPeriodConstructToConvertV10 = null;

                        // The chain starts at version 9, the earliest source with this table.
                        if (SourceDataStoreVersion == 9) ExclusionPeriodConstructToConvertV9 = (AutoMate.Constructs.v9.ExclusionPeriod)ExclusionPeriodItem;
                        if (SourceDataStoreVersion < 10) ExclusionPeriodConstructToConvertV10 = Migration.v10.ConversionManager.ConvertExclusionPeriod900ToExclusionPeriod1000(ExclusionPeriodConstructToConvertV9);

                        if (SourceDataStoreVersion == 10) ExclusionPeriodConstructToConvertV10 = (AutoMate.Constructs.v10.ExclusionPeriod)ExclusionPeriodItem;
                        #endregion
                        // END: .NET type conversions

                        RaiseOnConstructUpgraded("Exclusions", ++CurrentCount, MaxCount);
                        Dictionary<string, Constructs.v10.ExclusionPeriod> ConstructExclusionsList = null;
                        // Creates the inner dictionary for a construct's first exclusion.
                        if (!m_Exclusions.ContainsKey(ExclusionPeriodConstructToConvertV10.ConstructID))
                        {
                            ConstructExclusionsList = new Dictionary<string, Constructs.v10.ExclusionPeriod>();
                            m_Exclusions.Add(ExclusionPeriodConstructToConvertV10.ConstructID, ConstructExclusionsList);
                        }

                        ConstructExclusionsList = m_Exclusions[ExclusionPeriodConstructToConvertV10.ConstructID];
                        // Keyed by the exclusion's own ID; a repeated ID under the same construct
                        // throws.
                        ConstructExclusionsList.Add(ExclusionPeriodConstructToConvertV10.ID, ExclusionPeriodConstructToConvertV10);
                    }

                    string msg = string.Format("Exclusions: {0}", DateTime.Now - StartTime);
                    TimingText.AppendLine(msg);
                }
            }

            // System permissions allow one row per group.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.SystemPermissions) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = SystemPermissionsList.Count;

                foreach (object SystemPermissionsItem in SystemPermissionsList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.SystemPermissionsConstruct SystemPermissionsConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.SystemPermissionsConstruct SystemPermissionsConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.SystemPermissionsConstruct SystemPermissionsConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.SystemPermissionsConstruct SystemPermissionsConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) SystemPermissionsConstructToConvertV7 = (AutoMate.Constructs.v7.SystemPermissionsConstruct)SystemPermissionsItem;
                    if (SourceDataStoreVersion < 8) SystemPermissionsConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertSystemPermissions7ToSystemPermissions8(SystemPermissionsConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) SystemPermissionsConstructToConvertV8 = (AutoMate.Constructs.v8.SystemPermissionsConstruct)SystemPermissionsItem;
                    if (SourceDataStoreVersion < 9) SystemPermissionsConstructToConvertV9 = v9.ConversionManager.ConvertSystemPermissions800ToSystemPermissions900(SystemPermissionsConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) SystemPermissionsConstructToConvertV9 = (AutoMate.Constructs.v9.SystemPermissionsConstruct)SystemPermissionsItem;
                    if (SourceDataStoreVersion < 10) SystemPermissionsConstructToConvertV10 = Migration.v10.ConversionManager.ConvertSystemPermissions900ToSystemPermissions1000(SystemPermissionsConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) SystemPermissionsConstructToConvertV10 = (AutoMate.Constructs.v10.SystemPermissionsConstruct)SystemPermissionsItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("System Permissions", ++CurrentCount, MaxCount);
                    // Keyed by GroupID; a second row for the same group throws.
                    m_SystemPermissions.Add(SystemPermissionsConstructToConvertV10.GroupID, SystemPermissionsConstructToConvertV10);
                }

                string msg = string.Format("System Permissions: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // General events are keyed by ID.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.GeneralEvents) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = GeneralEventsList.Count;

                foreach (object GeneralEventsItem in GeneralEventsList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.GeneralEventConstruct GeneralEventConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.GeneralEventConstruct GeneralEventConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.GeneralEventConstruct GeneralEventConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.GeneralEventConstruct GeneralEventConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) GeneralEventConstructToConvertV7 = (AutoMate.Constructs.v7.GeneralEventConstruct)GeneralEventsItem;
                    if (SourceDataStoreVersion < 8) GeneralEventConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertGeneralEvent7ToGeneralEvent8(GeneralEventConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) GeneralEventConstructToConvertV8 = (AutoMate.Constructs.v8.GeneralEventConstruct)GeneralEventsItem;
                    if (SourceDataStoreVersion < 9) GeneralEventConstructToConvertV9 = v9.ConversionManager.ConvertGeneralEvent800ToGeneralEvent900(GeneralEventConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) GeneralEventConstructToConvertV9 = (AutoMate.Constructs.v9.GeneralEventConstruct)GeneralEventsItem;
                    if (SourceDataStoreVersion < 10) GeneralEventConstructToConvertV10 = Migration.v10.ConversionManager.ConvertGeneralEvent900ToGeneralEvent1000(GeneralEventConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) GeneralEventConstructToConvertV10 = (AutoMate.Constructs.v10.GeneralEventConstruct)GeneralEventsItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("General Events", ++CurrentCount, MaxCount);
                    // A repeated event ID throws ArgumentException.
                    m_GeneralEvents.Add(GeneralEventConstructToConvertV10.ID, GeneralEventConstructToConvertV10);
                }

                string msg = string.Format("General Events: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Execution events are keyed by ID.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.ExecutionEvents) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = ExecutionEventsList.Count;

                foreach (object ExecutionEventsItem in ExecutionEventsList)
                {
                    // Convert Source .NET types to .NET types that contain the v10 database schema
                    #region .NET type conversions
                    AutoMate.Constructs.v7.ExecutionEventConstruct ExecutionEventConstructToConvertV7 = null;
                    AutoMate.Constructs.v8.ExecutionEventConstruct ExecutionEventConstructToConvertV8 = null;
                    AutoMate.Constructs.v9.ExecutionEventConstruct ExecutionEventConstructToConvertV9 = null;
                    AutoMate.Constructs.v10.ExecutionEventConstruct ExecutionEventConstructToConvertV10 = null;

                    if (SourceDataStoreVersion == 7) ExecutionEventConstructToConvertV7 = (AutoMate.Constructs.v7.ExecutionEventConstruct)ExecutionEventsItem;
                    if (SourceDataStoreVersion < 8) ExecutionEventConstructToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertExecutionEvent7ToExecutionEvent8(ExecutionEventConstructToConvertV7);

                    if (SourceDataStoreVersion == 8) ExecutionEventConstructToConvertV8 = (AutoMate.Constructs.v8.ExecutionEventConstruct)ExecutionEventsItem;
                    if (SourceDataStoreVersion < 9) ExecutionEventConstructToConvertV9 = v9.ConversionManager.ConvertExecutionEvent800ToExecutionEvent900(ExecutionEventConstructToConvertV8);

                    if (SourceDataStoreVersion == 9) ExecutionEventConstructToConvertV9 = (AutoMate.Constructs.v9.ExecutionEventConstruct)ExecutionEventsItem;
                    if (SourceDataStoreVersion < 10) ExecutionEventConstructToConvertV10 = Migration.v10.ConversionManager.ConvertExecutionEvent900ToExecutionEvent1000(ExecutionEventConstructToConvertV9);

                    if (SourceDataStoreVersion == 10) ExecutionEventConstructToConvertV10 = (AutoMate.Constructs.v10.ExecutionEventConstruct)ExecutionEventsItem;
                    #endregion
                    // END: .NET type conversions

                    RaiseOnConstructUpgraded("Execution Events", ++CurrentCount, MaxCount);
                    // A repeated event ID throws ArgumentException.
                    m_ExecutionEvents.Add(ExecutionEventConstructToConvertV10.ID, ExecutionEventConstructToConvertV10);
                }

                string msg = string.Format("Execution Events: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Server properties are always processed, whatever the bit field says. For version 8
            // to 10 sources that do not have the ServerProperties bit set, the value passed into the chain is
            // null.
            StartTime = DateTime.Now;
            {
                // A single item, so progress reports ("Server Properties", 1, 1).
                int CurrentCount = 0;
                int MaxCount = 1;

                AutoMate.Constructs.v7.ServerPropertiesConstructEx4 ServerPropertiesConstructToConvertV7 = null;
                AutoMate.Constructs.v8.ServerPropertiesConstruct ServerPropertiesConstructToConvertV8 = null;
                AutoMate.Constructs.v9.ServerPropertiesConstruct ServerPropertiesConstructToConvertV9 = null;
                AutoMate.Constructs.v10.ServerPropertiesConstruct ServerPropertiesConstructToConvertV10 = null;

                // The cast matches what the version 7 reader stored: the caller's object or a new
                // default construct.
                if (SourceDataStoreVersion == 7) ServerPropertiesConstructToConvertV7 = (AutoMate.Constructs.v7.ServerPropertiesConstructEx4)ServerPropertiesConstruct;
                if (SourceDataStoreVersion < 8)
                {
                    // The 7-to-8 step uses ConversionManagerEx, as for agent properties.
                    ServerPropertiesConstructToConvertV8 = BPAServer.Migration.v8.ConversionManagerEx.ConvertServerProperties7ToServerProperties8(ServerPropertiesConstructToConvertV7);
                }

                if (SourceDataStoreVersion == 8) ServerPropertiesConstructToConvertV8 = (AutoMate.Constructs.v8.ServerPropertiesConstruct)ServerPropertiesConstruct;
                // The 8-to-9 step runs for versions 7 and 8 only.
                if (SourceDataStoreVersion < 9) ServerPropertiesConstructToConvertV9 = v9.ConversionManager.ConvertServerProperties800ToServerProperties900(ServerPropertiesConstructToConvertV8);

                if (SourceDataStoreVersion == 9) ServerPropertiesConstructToConvertV9 = (AutoMate.Constructs.v9.ServerPropertiesConstruct)ServerPropertiesConstruct;
                // The 9-to-10 step runs for versions 7 to 9 only.
                if (SourceDataStoreVersion < 10) ServerPropertiesConstructToConvertV10 = Migration.v10.ConversionManager.ConvertServerProperties900ToServerProperties1000(ServerPropertiesConstructToConvertV9);

                // For a version 10 source this is a cast, which yields null when the bit was
                // clear.
                if (SourceDataStoreVersion == 10) ServerPropertiesConstructToConvertV10 = (AutoMate.Constructs.v10.ServerPropertiesConstruct)ServerPropertiesConstruct;

                RaiseOnConstructUpgraded("Server Properties", ++CurrentCount, MaxCount);
                // Replaces any earlier value. Null here makes the commit skip server properties.
                m_ServerProperties = ServerPropertiesConstructToConvertV10;
            }

            // The Server Properties timing line is written on every run, whether or not the bit is
            // set.
            string Timingmsg = string.Format("Server Properties: {0}", DateTime.Now - StartTime);
            TimingText.AppendLine(Timingmsg);

            // API permissions exist only in version 10 sources.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.ApiPermissions) != 0)
            {
                // The version tests let through only version 10 sources, which also read this
                // list, so the block never runs for older versions.
                if (ApiPermissionsList != null && SourceDataStoreVersion != 7 && SourceDataStoreVersion != 8 && SourceDataStoreVersion != 9)
                {
                    StartTime = DateTime.Now;

                    int CurrentCount = 0;
                    int MaxCount = ApiPermissionsList.Count;

                    foreach (object ApiPermissionsItem in ApiPermissionsList)
                    {
                        // Convert Source .NET types to .NET types that contain the v10 database schema
                        #region .NET type conversions
                        AutoMate.Constructs.v10.ApiPermissionsConstruct ApiPermissionsConstructToConvertV10 = null;

                        // There is no conversion chain; a version 10 item is only cast.
                        if (SourceDataStoreVersion == 10) ApiPermissionsConstructToConvertV10 = (AutoMate.Constructs.v10.ApiPermissionsConstruct)ApiPermissionsItem;
                        #endregion
                        // END: .NET type conversions

                        RaiseOnConstructUpgraded("API Permissions", ++CurrentCount, MaxCount);
                        // Keyed by GroupID; a second row for the same group throws.
                        m_ApiPermissions.Add(ApiPermissionsConstructToConvertV10.GroupID, ApiPermissionsConstructToConvertV10);
                    }

                    string msg = string.Format("API Permissions: {0}", DateTime.Now - StartTime);
                    TimingText.AppendLine(msg);
                }
            }
            #endregion
            // END: Construct v10 dictionaries

            AutoMate.Utilities.v10.StringManager.GuardedWriteToEventLog(EVENTLOGSOURCE, TimingText.ToString(), EventLogEntryType.Information);

            // Raised only after every selected table, server properties and the event log write
            // have finished.
            RaiseOnUpgradingFinished();
        }

        /// <summary>
        /// Writes the dictionaries filled by MigrateFromSourceDatastore to a version 10 target, so
        /// it must run on the same instance, after that method. It is called only from the entry
        /// points. SystemConstants and SystemSqlConnections, when not null, must hold version 7
        /// ConstantConstruct items.
        /// </summary>
        private void CommitToDestinationDatastore10(Constructs.v10.DataStoreType DestinationDataStoreType, string DestinationConnectionString, ulong BitFieldOfTablesToTransfer,
                                                   System.Collections.ArrayList SystemConstants, System.Collections.ArrayList SystemSqlConnections)
        {
            // A fresh Local data manager handles the target; the commit never reuses the one that
            // read the source.
            AutoMate.BPAServer.DataManager.v10.BPAServerDataManager TargetDatastore = 
                new AutoMate.BPAServer.DataManager.v10.BPAServerDataManager(BPAServer.DataManager.v10.ServerType.Local);

            // Same adapter choices as the version 8 to 10 readers. VistaDb has no case, so a
            // VistaDb target loads no adapter.
            switch (DestinationDataStoreType)
            {
                case Constructs.v10.DataStoreType.OleDb:
                case Constructs.v10.DataStoreType.Microsoft_Access:
                    TargetDatastore.LoadOleDbDataAdapter(DestinationConnectionString);
                    break;
                case Constructs.v10.DataStoreType.SqlServer:
                    TargetDatastore.LoadSQLDataAdapter(DestinationConnectionString);
                    break;
                case Constructs.v10.DataStoreType.MySQL:
                    TargetDatastore.LoadMySQLDataAdapter(DestinationConnectionString);
                    break;
                case Constructs.v10.DataStoreType.Oracle:
                    TargetDatastore.LoadODPDataAdapter(DestinationConnectionString);
                    break;
            }
            // End: Load the target data store into the BPAServer DataManager
            
            // Commit processing in the necessary order to satisfy Referential Integrity
            StringBuilder TimingText = new StringBuilder();
            DateTime StartTime;
            #region Commit Processing
            // Folders are written first, including folders generated for users. The users' folder
            // IDs only point at written folders when this bit is set together with Users.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Folders) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_Folders.Values.Count;

                foreach (AutoMate.Constructs.v10.FolderConstruct FolderItem in m_Folders.Values)
                {
                    // Progress is raised after each record is created; an exception from
                    // CreateRecord stops the whole commit at that item.
                    TargetDatastore.CreateRecord(FolderItem);
                    RaiseOnConstructMigrated("Folders", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Folders: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Tasks are written with the AML returned by the bulk upgrade.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Tasks) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_Tasks.Values.Count;

                foreach (AutoMate.Constructs.v10.TaskConstruct TaskItem in m_Tasks.Values)
                {
                    TargetDatastore.CreateRecord(TaskItem);
                    RaiseOnConstructMigrated("Tasks", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Tasks: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Processes are written after folders and tasks.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Processes) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_Processes.Values.Count;

                foreach (AutoMate.Constructs.v10.ProcessConstruct ProcessItem in m_Processes.Values)
                {
                    TargetDatastore.CreateRecord(ProcessItem);
                    RaiseOnConstructMigrated("Processes", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Processes: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Workflows are written after tasks and processes.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Workflows) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_Workflows.Values.Count;

                foreach (AutoMate.Constructs.v10.WorkFlowConstruct WorkFlowItem in m_Workflows.Values)
                {
                    TargetDatastore.CreateRecord(WorkFlowItem);
                    RaiseOnConstructMigrated("Workflows", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Workflows: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // The same dictionary that was reported as "Conditions" during conversion.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Triggers) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = this.m_Triggers.Values.Count;

                foreach (AutoMate.Constructs.v10.TriggerConstruct TriggerItem in m_Triggers.Values)
                {
                    TargetDatastore.CreateRecord(TriggerItem);
                    RaiseOnConstructMigrated("Triggers", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Triggers: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Users are written after the four folder kinds they can refer to.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Users) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_Users.Values.Count;

                foreach (AutoMate.Constructs.v10.UserConstruct UserItem in m_Users.Values)
                {
                    TargetDatastore.CreateRecord(UserItem);
                    RaiseOnConstructMigrated("Users", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Users: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // User groups are written after users.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.UserGroups) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_UserGroups.Values.Count;

                foreach (AutoMate.Constructs.v10.UserGroupConstruct UserGroupItem in m_UserGroups.Values)
                {
                    TargetDatastore.CreateRecord(UserGroupItem);
                    RaiseOnConstructMigrated("User Groups", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("User Groups: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Agents are written after users and groups.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Agents) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_Agents.Values.Count;

                foreach (AutoMate.Constructs.v10.AgentConstruct AgentItem in m_Agents.Values)
                {
                    TargetDatastore.CreateRecord(AgentItem);
                    RaiseOnConstructMigrated("Agents", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Agents: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentGroups) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_AgentGroups.Values.Count;

                foreach (AutoMate.Constructs.v10.AgentGroupConstruct AgentGroupItem in m_AgentGroups.Values)
                {
                    TargetDatastore.CreateRecord(AgentGroupItem);
                    RaiseOnConstructMigrated("Agent Groups", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Agent Groups: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // The property tables come after the constructs they are attached to by ParentID.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.AgentProperties) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_AgentProperties.Values.Count;

                foreach (AutoMate.Constructs.v10.AgentPropertiesConstruct AgentPropertiesItem in m_AgentProperties.Values)
                {
                    TargetDatastore.CreateRecord(AgentPropertiesItem);
                    RaiseOnConstructMigrated("Agent Properties", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Agent Properties: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowProperties) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_WorkflowProperties.Values.Count;

                foreach (AutoMate.Constructs.v10.WorkflowPropertiesConstruct WorkflowPropertiesItem in m_WorkflowProperties.Values)
                {
                    TargetDatastore.CreateRecord(WorkflowPropertiesItem);
                    RaiseOnConstructMigrated("Workflow Properties", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Workflow Properties: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // For a version 7 source this dictionary is empty, so the block only logs a timing
            // line.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.WorkflowItemProperties) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_WorkflowItemProperties.Values.Count;

                foreach (AutoMate.Constructs.v10.WorkflowItemPropertiesConstruct WorkflowItemPropertiesItem in m_WorkflowItemProperties.Values)
                {
                    TargetDatastore.CreateRecord(WorkflowItemPropertiesItem);
                    RaiseOnConstructMigrated("Workflow Item Properties", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Workflow Item Properties: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            if ((BitFieldOfTablesToTransfer & (ulong)Tables.TaskProperties) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_TaskProperties.Values.Count;

                foreach (AutoMate.Constructs.v10.TaskPropertiesConstruct TaskPropertiesItem in m_TaskProperties.Values)
                {
                    TargetDatastore.CreateRecord(TaskPropertiesItem);
                    RaiseOnConstructMigrated("Task Properties", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Task Properties: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }


            // We must send every v10 database schema item permissions row
            // Because of this, we must include Migration table processing for folders before this
            // operation in the commit order
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.ItemPermissions) != 0)
            {
                // Item permissions are written after every construct kind, including generated
                // folders.
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = 0;
                // First pass: totals the inner counts so progress has a real maximum. Constructs
                // with 2, 1 and 4 grants give MaxCount 7.
                foreach (var ItemPermissionsList in m_ItemPermissions.Values)
                {
                    MaxCount += ItemPermissionsList.Values.Count;
                }
                // Second pass: writes every grant, construct by construct.
                foreach (var ItemPermissionsList in m_ItemPermissions.Values)
                {
                    foreach (var ItemPermissionsItem in ItemPermissionsList.Values)
                    {
                        TargetDatastore.CreateRecord(ItemPermissionsItem);
                        RaiseOnConstructMigrated("Item Permissions", ++CurrentCount, MaxCount);
                    }
                }

                string msg = string.Format("Item Permissions: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // One row per group, as keyed during conversion.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.SystemPermissions) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = m_SystemPermissions.Values.Count;

                foreach (var SystemPermissionsItem in m_SystemPermissions.Values)
                {
                    TargetDatastore.CreateRecord(SystemPermissionsItem);
                    RaiseOnConstructMigrated("System Permissions", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("System Permissions: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Same two-pass counting as item permissions. The dictionary is empty for version 7
            // and 8 sources.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.Exclusions) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = 0;
                foreach (var ConstructExclusionsList in m_Exclusions.Values)
                {
                    MaxCount += ConstructExclusionsList.Values.Count;
                }
                foreach (var ConstructExclusionsList in m_Exclusions.Values)
                {
                    foreach (var ExclusionPeriodItem in ConstructExclusionsList.Values)
                    {
                        TargetDatastore.CreateRecord(ExclusionPeriodItem);
                        RaiseOnConstructMigrated("Exclusions", ++CurrentCount, MaxCount);
                    }
                }

                string msg = string.Format("Exclusions: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // General events are written after permissions and exclusions.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.GeneralEvents) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = this.m_GeneralEvents.Values.Count;

                foreach (AutoMate.Constructs.v10.GeneralEventConstruct GeneralEventItem in m_GeneralEvents.Values)
                {
                    TargetDatastore.CreateRecord(GeneralEventItem);
                    RaiseOnConstructMigrated("General Events", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("General Events: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Execution events are written after general events.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.ExecutionEvents) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = this.m_ExecutionEvents.Values.Count;

                foreach (AutoMate.Constructs.v10.ExecutionEventConstruct ExecutionEventItem in m_ExecutionEvents.Values)
                {
                    TargetDatastore.CreateRecord(ExecutionEventItem);
                    RaiseOnConstructMigrated("Execution Events", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Execution Events: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Commit Server Properties
            StartTime = DateTime.Now;
            {
                // Server properties are written whenever a value exists, whatever the
                // ServerProperties bit says.
                int CurrentCount = 0;
                int MaxCount = 1;

                // Null for a version 10 source read without the bit; nothing is written then.
                if(m_ServerProperties!=null)
                {
                    TargetDatastore.CreateRecord(this.m_ServerProperties);
                    // CurrentCount + 1 gives 1, so progress reports 1 of 1.
                    RaiseOnConstructMigrated("Server Properties", CurrentCount + 1, MaxCount);
                }
            }

            string Timingmsg = string.Format("Server Properties: {0}", DateTime.Now - StartTime);
            TimingText.AppendLine(Timingmsg);

            // Only filled for version 10 sources, so for older sources this loop writes nothing.
            if ((BitFieldOfTablesToTransfer & (ulong)Tables.ApiPermissions) != 0)
            {
                StartTime = DateTime.Now;

                int CurrentCount = 0;
                int MaxCount = this.m_ApiPermissions.Values.Count;

                foreach (AutoMate.Constructs.v10.ApiPermissionsConstruct ApiPermissionsItem in m_ApiPermissions.Values)
                {
                    TargetDatastore.CreateRecord(ApiPermissionsItem);
                    RaiseOnConstructMigrated("Api Permissions", ++CurrentCount, MaxCount);
                }

                string msg = string.Format("Api Permissions: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Constants always go through the full 7-to-10 chain, whatever the source version.
            // Only the version 7 entry point can supply them. An item that is not a version 7
            // ConstantConstruct throws InvalidCastException at the cast.
            if (SystemConstants != null)
            {
                StartTime = DateTime.Now;

                for (int ConstantIndex = 0; ConstantIndex < SystemConstants.Count; ConstantIndex++)
                {
                    // Items are cast in list order, and the index drives both the read and the
                    // progress count.
                    AutoMate.Constructs.v7.ConstantConstruct ConstantToConvertV7 = (AutoMate.Constructs.v7.ConstantConstruct)SystemConstants[ConstantIndex];
                    AutoMate.Constructs.v8.ConstantConstruct ConstantToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertConstant7ToConstant8(ConstantToConvertV7);
                    AutoMate.Constructs.v9.ConstantConstruct ConstantToConvertV9 = v9.ConversionManager.ConvertConstant800ToConstant900(ConstantToConvertV8);
                    AutoMate.Constructs.v10.ConstantConstruct ConstantToConvertV10 = Migration.v10.ConversionManager.ConvertConstant900ToConstant1000(ConstantToConvertV9);
                    // Set after conversion, so it overrides whatever usage the converters
                    // produced.
                    ConstantToConvertV10.ConstantUsage = AutoMate.Constructs.v10.ConstantUsageType.SystemConstant;
                    TargetDatastore.CreateRecord(ConstantToConvertV10);
                    // The 1-based index and list size serve as count and total, since there is no
                    // running counter here.
                    RaiseOnConstructMigrated("System Constants", ConstantIndex + 1, SystemConstants.Count);
                }

                string msg = string.Format("System Constants: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }

            // Same conversion chain as system constants; only the usage differs.
            if (SystemSqlConnections != null)
            {
                StartTime = DateTime.Now;

                for (int ConnectionIndex = 0; ConnectionIndex < SystemSqlConnections.Count; ConnectionIndex++)
                {
                    AutoMate.Constructs.v7.ConstantConstruct ConnectionToConvertV7 = (AutoMate.Constructs.v7.ConstantConstruct)SystemSqlConnections[ConnectionIndex];
                    AutoMate.Constructs.v8.ConstantConstruct ConnectionToConvertV8 = BPAServer.Migration.v8.ConversionManager.ConvertConstant7ToConstant8(ConnectionToConvertV7);
                    AutoMate.Constructs.v9.ConstantConstruct ConnectionToConvertV9 = v9.ConversionManager.ConvertConstant800ToConstant900(ConnectionToConvertV8);
                    AutoMate.Constructs.v10.ConstantConstruct ConnectionToConvertV10 = Migration.v10.ConversionManager.ConvertConstant900ToConstant1000(ConnectionToConvertV9);
                    // Marks these records as SQL connections, so they are told apart from system
                    // constants stored as the same construct type.
                    ConnectionToConvertV10.ConstantUsage = AutoMate.Constructs.v10.ConstantUsageType.SqlConnection;
                    TargetDatastore.CreateRecord(ConnectionToConvertV10);
                    RaiseOnConstructMigrated("System Sql Connections", ConnectionIndex + 1, SystemSqlConnections.Count);
                }

                string msg = string.Format("System Sql Connections: {0}", DateTime.Now - StartTime);
                TimingText.AppendLine(msg);
            }
            #endregion
            // END: Commit Processing

            AutoMate.Utilities.v10.StringManager.GuardedWriteToEventLog(EVENTLOGSOURCE, TimingText.ToString(), EventLogEntryType.Information);

            // Called once, after every CreateRecord and after the timing log is written. An
            // exception from any earlier write skips Flush and the completion event.
            TargetDatastore.Flush();

            // Signals the end of the commit phase.
            RaiseOnMigratingFinished();
        }
        #endregion
        // END: "Generic Mapping and Commit Throughput"

        #region Migration Entry Points

        public void MigrateFromSourceDatastore7ToDestinationDatastore10(Constructs.v10.DataStoreType SourceDataStoreType, string SourceConnectionString,
                                                                        Constructs.v10.DataStoreType DestinationDataStoreType, string DestinationConnectionString)
        {
            // Selects every table, then calls the full overload with no constants, SQL connections
            // or server properties.
            ulong BitFieldOfTablesToTransfer = SetAllTables();
            MigrateFromSourceDatastore7ToDestinationDatastore10(SourceDataStoreType, SourceConnectionString, DestinationDataStoreType, DestinationConnectionString,
                                                                BitFieldOfTablesToTransfer, null, null, null);
        }

        /// <summary>
        /// The only entry point that passes caller-supplied constants, SQL connections and server
        /// properties. The server properties object must be a version 7
        /// ServerPropertiesConstructEx4, or the later cast throws.
        /// </summary>
        public void MigrateFromSourceDatastore7ToDestinationDatastore10(Constructs.v10.DataStoreType SourceDataStoreType, string SourceConnectionString,
                                                                        Constructs.v10.DataStoreType DestinationDataStoreType, string DestinationConnectionString,
                                                                        ulong BitFieldOfTablesToTransfer, System.Collections.ArrayList SystemConstants,
                                                                        System.Collections.ArrayList SystemSqlConnections, object SystemServerProperties)
        {
            // Reading and conversion must finish before the commit starts, because the commit
            // reads the dictionaries this call fills.
            MigrateFromSourceDatastore(SourceDataStoreType, SourceConnectionString, 7, BitFieldOfTablesToTransfer, true, SystemServerProperties);
            // The same bit field is used for both phases, so a table skipped during conversion is
            // also skipped during the commit.
            CommitToDestinationDatastore10(DestinationDataStoreType, DestinationConnectionString, BitFieldOfTablesToTransfer, SystemConstants, SystemSqlConnections);
        }

        /// <summary>
        /// Selects every table and forwards to the overload that takes a bit field.
        /// </summary>
        public void MigrateFromSourceDatastore8ToDestinationDatastore10(Constructs.v10.DataStoreType SourceDataStoreType, string SourceConnectionString,
                                                                        Constructs.v10.DataStoreType DestinationDataStoreType, string DestinationConnectionString)
        {
            ulong BitFieldOfTablesToTransfer = SetAllTables();
            MigrateFromSourceDatastore8ToDestinationDatastore10(SourceDataStoreType, SourceConnectionString, DestinationDataStoreType, DestinationConnectionString, BitFieldOfTablesToTransfer);
        }

        /// <summary>
        /// Version 8 sources get no constants or SQL connections, and their server properties come
        /// from the datastore.
        /// </summary>
        public void MigrateFromSourceDatastore8ToDestinationDatastore10(Constructs.v10.DataStoreType SourceDataStoreType, string SourceConnectionString,
                                                                        Constructs.v10.DataStoreType DestinationDataStoreType, string DestinationConnectionString,
                                                                        ulong BitFieldOfTablesToTransfer)
        {
            // Reads with version code 8, then commits with the same mask.
            MigrateFromSourceDatastore(SourceDataStoreType, SourceConnectionString, 8, BitFieldOfTablesToTransfer, true, null);
            CommitToDestinationDatastore10(DestinationDataStoreType, DestinationConnectionString, BitFieldOfTablesToTransfer, null, null);
        }

        /// <summary>
        /// Selects every table and forwards to the overload that takes a bit field.
        /// </summary>
        public void MigrateFromSourceDatastore9ToDestinationDatastore10(Constructs.v10.DataStoreType SourceDataStoreType, string SourceConnectionString,
                                                                        Constructs.v10.DataStoreType DestinationDataStoreType, string DestinationConnectionString)
        {
            ulong BitFieldOfTablesToTransfer = SetAllTables();
            MigrateFromSourceDatastore9ToDestinationDatastore10(SourceDataStoreType, SourceConnectionString, DestinationDataStoreType, DestinationConnectionString, BitFieldOfTablesToTransfer);
        }

        public void MigrateFromSourceDatastore9ToDestinationDatastore10(Constructs.v10.DataStoreType SourceDataStoreType, string SourceConnectionString,
                                                                        Constructs.v10.DataStoreType DestinationDataStoreType, string DestinationConnectionString,
                                                                        ulong BitFieldOfTablesToTransfer)
        {
            // Reads with version code 9, then commits with the same mask.
            MigrateFromSourceDatastore(SourceDataStoreType, SourceConnectionString, 9, BitFieldOfTablesToTransfer, true, null);
            CommitToDestinationDatastore10(DestinationDataStoreType, DestinationConnectionString, BitFieldOfTablesToTransfer, null, null);
        }

        /// <summary>
        /// Selects every table for a version 10 to version 10 copy.
        /// </summary>
        public void MigrateFromSourceDatastore10ToDestinationDatastore10(Constructs.v10.DataStoreType SourceDataStoreType, string SourceConnectionString,
                                                                         Constructs.v10.DataStoreType DestinationDataStoreType, string DestinationConnectionString)
        {
            ulong BitFieldOfTablesToTransfer = SetAllTables();
            MigrateFromSourceDatastore10ToDestinationDatastore10(SourceDataStoreType, SourceConnectionString, DestinationDataStoreType, DestinationConnectionString, BitFieldOfTablesToTransfer);
        }

        public void MigrateFromSourceDatastore10ToDestinationDatastore10(Constructs.v10.DataStoreType SourceDataStoreType, string SourceConnectionString,
                                                                         Constructs.v10.DataStoreType DestinationDataStoreType, string DestinationConnectionString,
                                                                         ulong BitFieldOfTablesToTransfer)
        {
            // Version 10 items skip every conversion step, so this phase mainly regroups them into
            // the dictionaries, plus the bulk AML pass and the user-folder generation.
            MigrateFromSourceDatastore(SourceDataStoreType, SourceConnectionString, 10, BitFieldOfTablesToTransfer, true, null);
            CommitToDestinationDatastore10(DestinationDataStoreType, DestinationConnectionString, BitFieldOfTablesToTransfer, null, null);
        }
        #endregion
    }
}
