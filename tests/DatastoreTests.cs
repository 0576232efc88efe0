/*
 * Runs the migration manager's store operations against real databases: probing for tables,
 * creating and clearing them, testing connections, and a round trip of every record kind through
 * the v10 data manager. MySQL databases come from TestStores, which gives each test a fresh
 * database and its connection string. The file-store test works in a temporary folder and deletes
 * it afterwards. Records are written through one data manager and read through a second one opened
 * afresh, so reads cannot come from the writer instance.
 */
using System;
using System.IO;
using System.Linq;
using AutoMate.BPAServer.DataManager;
using AutoMate.BPAServer.Migration.v10;
using AutoMate.Constructs.v10;
using Xunit;
using DataManager10 = AutoMate.BPAServer.DataManager.v10.BPAServerDataManager;
using ServerType10 = AutoMate.BPAServer.DataManager.v10.ServerType;

public class DatastoreTests
{
    /// <summary>
    /// QueryDoTablesExist with both flags set to Initial beforehand, so a test sees which it set.
    /// </summary>
    private static void Query(DataStoreType Type, string Connection, bool Initial, out bool Connected, out bool Exist)
    {
        // Both flags are preset to Initial so a test can pass true and see false, or the reverse.
        // This proves that QueryDoTablesExist wrote each flag instead of leaving it alone.
        Connected = Initial;
        Exist = Initial;
        MigrationManager.QueryDoTablesExist(Type, Connection, ref Connected, ref Exist);
    }

    [Fact]
    public void CreateDatabaseTablesMakesTablesQueryDoTablesExistFinds()
    {
        string Connection = TestStores.NewDatabase("ds_create");
        bool Connected, Exist;

        // A fresh database opens but holds no tables, so Exist must turn the preset true into
        // false.
        Query(DataStoreType.MySQL, Connection, true, out Connected, out Exist);
        Assert.True(Connected);
        Assert.False(Exist);

        MigrationManager.CreateDatabaseTables(DataStoreType.MySQL, Connection);
        // This time the preset is false, so a true result shows the call found the new tables.
        Query(DataStoreType.MySQL, Connection, false, out Connected, out Exist);
        Assert.True(Connected);
        Assert.True(Exist);

        // A wrong password must clear Connected. Exist is not checked in that case.
        Query(DataStoreType.MySQL, TestStores.ConnectionString("bpatest_ds_create", "wrong"), true, out Connected, out Exist);
        Assert.False(Connected);
    }

    [Fact]
    public void TestDataStoreConnectionIsTrueOnlyForAStoreThatOpens()
    {
        string Connection = TestStores.NewDatabase("ds_test");
        Assert.True(MigrationManager.TestDataStoreConnection(DataStoreType.MySQL, Connection, false));
        // The numeric type 1 is expected to open the same MySQL database.
        Assert.True(MigrationManager.TestDataStoreConnection(1, Connection, false));

        // A wrong password fails at Open; a malformed string already in the constructor.
        Assert.False(MigrationManager.TestDataStoreConnection(DataStoreType.MySQL, TestStores.ConnectionString("bpatest_ds_test", "wrong"), false));
        Assert.False(MigrationManager.TestDataStoreConnection(1, "Server=localhost;NoSuchKey=1", false));
        // An Oracle string built for localhost is expected to fail.
        Assert.False(MigrationManager.TestDataStoreConnection(DataStoreType.Oracle,
            MigrationManager.BuildConnectionString(DataStoreType.Oracle, true, "localhost", "", "bpa", "bpa"), false));
    }

    [Fact]
    public void DataManagerReadsBackEveryKindItWroteAndClearEmptiesThem()
    {
        string Connection = TestStores.NewDatabase("ds_records");
        MigrationManager.CreateDatabaseTables(DataStoreType.MySQL, Connection);

        FolderConstruct Folder = new FolderConstruct { Name = "Folder", ParentID = TasksConstruct.Guid };
        TaskConstruct Task = new TaskConstruct { Name = "Task", ParentID = Folder.ID, AML = "<AMAutomation><AMShowDialog /></AMAutomation>" };
        WorkFlowConstruct Workflow = new WorkFlowConstruct { Name = "Workflow", ParentID = Folder.ID };
        Workflow.Items.Add(new WorkFlowWaitConstruct { WorkflowID = Workflow.ID, ConstructType = ConstructType.WorkflowWaitItem });
        Workflow.Items.Add(new WorkFlowItemConstruct { WorkflowID = Workflow.ID, ConstructID = Task.ID, ConstructType = ConstructType.Task });
        ScheduleTriggerConstruct Trigger = new ScheduleTriggerConstruct { Name = "Schedule", ParentID = Folder.ID, Frequency = 5 };
        ServerPropertiesConstruct Server = new ServerPropertiesConstruct { ID = "{F910794D-0969-409d-9096-BB9A5BF3D5FE}", Name = "Server" };
        ObjectConstruct[] Records =
        {
            Folder, Task, Workflow, Trigger,
            new ProcessConstruct { Name = "Process", ParentID = Folder.ID },
            new UserConstruct { Name = "User", Username = "user" },
            new UserGroupConstruct { Name = "Group" },
            new AgentConstruct { Name = "Agent" },
            new AgentGroupConstruct { Name = "Agents" },
            new AgentPropertiesConstruct { Name = "AgentProperties", ParentID = "{A}" },
            new TaskPropertiesConstruct { Name = "TaskProperties", ParentID = Task.ID },
            new WorkflowPropertiesConstruct { Name = "WorkflowProperties", ParentID = Workflow.ID },
            new WorkflowItemPropertiesConstruct { Name = "ItemProperties", ParentID = Workflow.Items[1].ID },
            new ItemPermissionsConstruct { Name = "Item", ConstructID = Task.ID, GroupID = "{G}", RunPermission = true },
            new SystemPermissionsConstruct { Name = "System", GroupID = "{G}" },
            new ApiPermissionsConstruct { Name = "Api", GroupID = "{G}" },
            new ExclusionPeriod { Name = "Exclusion", ConstructID = Trigger.ID },
            new GeneralEventConstruct { Name = "General", EventText = "text" },
            new ExecutionEventConstruct { Name = "Execution", ConstructID = Task.ID },
            Server,
            new ConstantConstruct { Name = "Constant", Value = "1", ConstantUsage = ConstantUsageType.SqlConnection },
        };

        DataManager10 Writer = new DataManager10(ServerType10.Local);
        Writer.LoadMySQLDataAdapter(Connection);
        foreach (ObjectConstruct Record in Records)
        {
            Record.ParentID = Record.ParentID ?? Folder.ID;
            Writer.CreateRecord(Record);
        }
        // Flush commits the writer's records before the second manager opens the store.
        Writer.Flush();

        DataManager10 Reader = new DataManager10(ServerType10.Local);
        Reader.LoadMySQLDataAdapter(Connection);
        foreach (ObjectConstruct Record in Records)
        {
            // GetRecord with a type hint must return the same subclass that was written.
            ObjectConstruct Read = Reader.GetRecord(Record.ID, Record.Type);
            Assert.Equal(Record.GetType(), Read.GetType());
            Assert.Equal(Record.Name, Read.Name);
            Assert.Contains(Reader.GetConstructsByParentID(Record.Type, Record.ParentID).Cast<ObjectConstruct>(), r => r.ID == Record.ID);
            Assert.Single(Reader.GetAllConstructs(Record.Type));
            Assert.Single(Reader.GetConstructsWithWhereClause(Record.Type, ""));
        }
        // Steps are fetched by task ID, apart from the record, and must equal the AML written.
        Assert.Equal(Task.AML, Reader.GetSteps(Task.ID));
        // The first workflow item comes back as the wait subtype, so item subtypes survive
        // storage.
        Assert.IsType<WorkFlowWaitConstruct>(((WorkFlowConstruct)Reader.GetRecord(Workflow.ID)).Items[0]);
        Assert.Equal(5, ((ScheduleTriggerConstruct)Reader.GetRecord(Trigger.ID)).Frequency);
        Assert.True(Reader.GetAllItemPermissionsForItem(Task.ID).Single().RunPermission);
        // With "%" as the item ID and BPASystem as the type, the call is expected to return the
        // one exclusion written.
        Assert.Single(Reader.GetAllItemExclusionsForItem("%", ConstructType.BPASystem));
        Assert.Equal("Server", Reader.GetServerProperties(Server.ID).Name);
        // A non-empty where-clause filters by column and must still find the task by its name.
        Assert.Single(Reader.GetConstructsWithWhereClause(ConstructType.Task, "Name = 'Task'"));
        Reader.Flush();

        MigrationManager.ClearDatabaseTables(DataStoreType.MySQL, Connection);
        // The adapter is loaded again so the reads see the store after clearing.
        Reader.LoadMySQLDataAdapter(Connection);
        foreach (ObjectConstruct Record in Records)
            Assert.Empty(Reader.GetAllConstructs(Record.Type));
        Reader.Flush();
        bool Connected, Exist;
        Query(DataStoreType.MySQL, Connection, false, out Connected, out Exist);
        Assert.True(Exist);
    }

    [Fact]
    public void QueryDoTablesExistFindsAVersion7FileStore()
    {
        // A GUID in the folder name keeps repeated runs from reusing an old folder.
        string Folder = Path.Combine(Path.GetTempPath(), "bpatest_vista_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        try
        {
            string Connection = "Data Source=" + Path.Combine(Folder, "bpa.vdb3");
            // The store is made directly through DataStore with version 7 constructs and tables,
            // not through the migration manager.
            DataStore Store = new DataStore(StoreProvider.VistaDb, Connection, "AutoMate.Constructs.v7");
            Store.CreateTables(7);
            Store.Flush();

            bool Connected, Exist;
            Query(DataStoreType.VistaDb, Connection, false, out Connected, out Exist);
            Assert.True(Connected);
            Assert.True(Exist);

            // A file with no tables is not a store.
            Query(DataStoreType.VistaDb, "Data Source=" + Path.Combine(Folder, "empty.vdb3"), true, out Connected, out Exist);
            Assert.False(Connected);
        }
        finally
        {
            // The folder and its store files are removed even when an assertion fails.
            Directory.Delete(Folder, true);
        }
    }
}
