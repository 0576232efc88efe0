/*
 * Migrates seeded MariaDB stores of schema versions 7, 8, 9 and 10 into fresh version 10 stores
 * through MigrationManager, then reads the results back with the version 10 data manager. Each
 * version gets a record set from its RecordsN builder. Migrate seeds the source with that set,
 * makes and tables an empty target, listens to the four progress events, runs the version-specific
 * call a test passes in, and then checks the event counts and reads every record back. The last
 * test clears one bit of the table field and checks that both the upgrade pass and the full
 * migration skip that table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AutoMate.BPAServer.Migration.v10;
using AutoMate.Constructs.v10;
using Xunit;
using v7 = AutoMate.Constructs.v7;
using v8 = AutoMate.Constructs.v8;
using v9 = AutoMate.Constructs.v9;
using v10 = AutoMate.Constructs.v10;
using DataManager10 = AutoMate.BPAServer.DataManager.v10.BPAServerDataManager;
using ServerType10 = AutoMate.BPAServer.DataManager.v10.ServerType;

public class MigrationTests
{
    /// <summary>
    /// After migration, GetSteps for the task must return exactly this string, whichever version it
    /// came from.
    /// </summary>
    private const string Aml = "<AMAutomation><AMVariable NAME=\"x\" VALUE=\"1\" /></AMAutomation>";
    // A cipher with the marker is kept as it is by the 9 to 10 user conversion.
    private const string Cipher = "#!ENCRYPTED!#cipher";
    /// <summary>
    /// Versions 8 to 10 give their server properties this fixed ID. The version 7 test also reads
    /// its migrated server properties back under this ID, though its server object is made without
    /// it.
    /// </summary>
    private const string ServerID = "{F910794D-0969-409d-9096-BB9A5BF3D5FE}";

    #region Source records, one set per version

    /// <summary>
    /// IDs are never assigned here, so each construct must carry its own once made. The records
    /// link through those IDs: the folder sits under the tasks root, and task, workflow, trigger
    /// and process sit in the folder. The workflow's one item points at the task, the properties
    /// records hang off agent, task and workflow, and both permission records use the user's ID as
    /// group. Migrate expects exactly one TaskConstruct in the set; this one holds 16 records.
    /// </summary>
    private static object[] Records7()
    {
        v7.FolderConstruct Folder = new v7.FolderConstruct { Name = "Folder7", ParentID = TasksConstruct.Guid };
        v7.TaskConstruct Task = new v7.TaskConstruct { Name = "Task7", ParentID = Folder.ID, AML = Aml };
        v7.WorkFlowConstruct Workflow = new v7.WorkFlowConstruct { Name = "Workflow7", ParentID = Folder.ID };
        Workflow.Items.Add(new v7.WorkFlowItemConstruct { ConstructID = Task.ID, ConstructType = ConstructType.Task });
        v7.UserConstruct User = new v7.UserConstruct { Name = "User7", Username = "user7", CipherPassword = Cipher };
        v7.AgentConstruct Agent = new v7.AgentConstruct { Name = "Agent7" };
        return new object[]
        {
            Folder, Task, Workflow, User, Agent,
            new v7.ScheduleTriggerConstruct { Name = "Trigger7", ParentID = Folder.ID },
            new v7.ProcessConstruct { Name = "Process7", ParentID = Folder.ID },
            new v7.UserGroupConstruct { Name = "Group7" },
            new v7.AgentGroupConstruct { Name = "Agents7" },
            new v7.AgentPropertiesConstruct { Name = "AgentProperties7", ParentID = Agent.ID },
            new v7.TaskPropertiesConstruct { Name = "TaskProperties7", ParentID = Task.ID },
            new v7.WorkflowPropertiesConstruct { Name = "WorkflowProperties7", ParentID = Workflow.ID },
            new v7.ItemPermissionsConstruct { Name = "Item7", ConstructID = Task.ID, GroupID = User.ID, ReadPermission = true },
            new v7.SystemPermissionsConstruct { Name = "System7", GroupID = User.ID },
            new v7.GeneralEventConstruct { Name = "General7", EventText = "started" },
            new v7.ExecutionEventConstruct { Name = "Execution7", ConstructID = Task.ID },
        };
    }

    /// <summary>
    /// Same shape as the version 7 set plus a server properties record under ServerID, giving 17
    /// records.
    /// </summary>
    private static object[] Records8()
    {
        v8.FolderConstruct Folder = new v8.FolderConstruct { Name = "Folder8", ParentID = TasksConstruct.Guid };
        v8.TaskConstruct Task = new v8.TaskConstruct { Name = "Task8", ParentID = Folder.ID, AML = Aml };
        v8.WorkFlowConstruct Workflow = new v8.WorkFlowConstruct { Name = "Workflow8", ParentID = Folder.ID };
        Workflow.Items.Add(new v8.WorkFlowItemConstruct { ConstructID = Task.ID, ConstructType = ConstructType.Task });
        v8.UserConstruct User = new v8.UserConstruct { Name = "User8", Username = "user8", CipherPassword = Cipher };
        v8.AgentConstruct Agent = new v8.AgentConstruct { Name = "Agent8" };
        return new object[]
        {
            Folder, Task, Workflow, User, Agent,
            new v8.ScheduleTriggerConstruct { Name = "Trigger8", ParentID = Folder.ID },
            new v8.ProcessConstruct { Name = "Process8", ParentID = Folder.ID },
            new v8.UserGroupConstruct { Name = "Group8" },
            new v8.AgentGroupConstruct { Name = "Agents8" },
            new v8.AgentPropertiesConstruct { Name = "AgentProperties8", ParentID = Agent.ID },
            new v8.TaskPropertiesConstruct { Name = "TaskProperties8", ParentID = Task.ID },
            new v8.WorkflowPropertiesConstruct { Name = "WorkflowProperties8", ParentID = Workflow.ID },
            new v8.ItemPermissionsConstruct { Name = "Item8", ConstructID = Task.ID, GroupID = User.ID, ReadPermission = true },
            new v8.SystemPermissionsConstruct { Name = "System8", GroupID = User.ID },
            new v8.GeneralEventConstruct { Name = "General8", EventText = "started" },
            new v8.ExecutionEventConstruct { Name = "Execution8", ConstructID = Task.ID },
            new v8.ServerPropertiesConstruct { ID = ServerID, Name = "Server8" },
        };
    }

    /// <summary>
    /// Adds an exclusion period for the task with no Name set, so Migrate's name check needs that
    /// default name to come through unchanged; 18 records.
    /// </summary>
    private static object[] Records9()
    {
        v9.FolderConstruct Folder = new v9.FolderConstruct { Name = "Folder9", ParentID = TasksConstruct.Guid };
        v9.TaskConstruct Task = new v9.TaskConstruct { Name = "Task9", ParentID = Folder.ID, AML = Aml };
        v9.WorkFlowConstruct Workflow = new v9.WorkFlowConstruct { Name = "Workflow9", ParentID = Folder.ID };
        Workflow.Items.Add(new v9.WorkFlowItemConstruct { ConstructID = Task.ID, ConstructType = ConstructType.Task });
        v9.UserConstruct User = new v9.UserConstruct { Name = "User9", Username = "user9", CipherPassword = Cipher };
        v9.AgentConstruct Agent = new v9.AgentConstruct { Name = "Agent9" };
        return new object[]
        {
            Folder, Task, Workflow, User, Agent,
            new v9.ScheduleTriggerConstruct { Name = "Trigger9", ParentID = Folder.ID },
            new v9.ProcessConstruct { Name = "Process9", ParentID = Folder.ID },
            new v9.UserGroupConstruct { Name = "Group9" },
            new v9.AgentGroupConstruct { Name = "Agents9" },
            new v9.AgentPropertiesConstruct { Name = "AgentProperties9", ParentID = Agent.ID },
            new v9.TaskPropertiesConstruct { Name = "TaskProperties9", ParentID = Task.ID },
            new v9.WorkflowPropertiesConstruct { Name = "WorkflowProperties9", ParentID = Workflow.ID },
            new v9.ItemPermissionsConstruct { Name = "Item9", ConstructID = Task.ID, GroupID = User.ID, ReadPermission = true },
            new v9.SystemPermissionsConstruct { Name = "System9", GroupID = User.ID },
            new v9.ExclusionPeriod { ConstructID = Task.ID },
            new v9.GeneralEventConstruct { Name = "General9", EventText = "started" },
            new v9.ExecutionEventConstruct { Name = "Execution9", ConstructID = Task.ID },
            new v9.ServerPropertiesConstruct { ID = ServerID, Name = "Server9" },
        };
    }

    /// <summary>
    /// Adds API permissions for the user's ID and gives the exclusion period a name; 19 records.
    /// </summary>
    private static object[] Records10()
    {
        v10.FolderConstruct Folder = new v10.FolderConstruct { Name = "Folder10", ParentID = TasksConstruct.Guid };
        v10.TaskConstruct Task = new v10.TaskConstruct { Name = "Task10", ParentID = Folder.ID, AML = Aml };
        v10.WorkFlowConstruct Workflow = new v10.WorkFlowConstruct { Name = "Workflow10", ParentID = Folder.ID };
        Workflow.Items.Add(new v10.WorkFlowItemConstruct { ConstructID = Task.ID, ConstructType = ConstructType.Task });
        v10.UserConstruct User = new v10.UserConstruct { Name = "User10", Username = "user10", CipherPassword = Cipher };
        v10.AgentConstruct Agent = new v10.AgentConstruct { Name = "Agent10" };
        return new object[]
        {
            Folder, Task, Workflow, User, Agent,
            new v10.ScheduleTriggerConstruct { Name = "Trigger10", ParentID = Folder.ID },
            new v10.ProcessConstruct { Name = "Process10", ParentID = Folder.ID },
            new v10.UserGroupConstruct { Name = "Group10" },
            new v10.AgentGroupConstruct { Name = "Agents10" },
            new v10.AgentPropertiesConstruct { Name = "AgentProperties10", ParentID = Agent.ID },
            new v10.TaskPropertiesConstruct { Name = "TaskProperties10", ParentID = Task.ID },
            new v10.WorkflowPropertiesConstruct { Name = "WorkflowProperties10", ParentID = Workflow.ID },
            new v10.ItemPermissionsConstruct { Name = "Item10", ConstructID = Task.ID, GroupID = User.ID, ReadPermission = true },
            new v10.SystemPermissionsConstruct { Name = "System10", GroupID = User.ID },
            new v10.ApiPermissionsConstruct { Name = "Api10", GroupID = User.ID },
            new v10.ExclusionPeriod { Name = "Exclusion10", ConstructID = Task.ID },
            new v10.GeneralEventConstruct { Name = "General10", EventText = "started" },
            new v10.ExecutionEventConstruct { Name = "Execution10", ConstructID = Task.ID },
            new v10.ServerPropertiesConstruct { ID = ServerID, Name = "Server10" },
        };
    }

    #endregion

    /// <summary>
    /// Reads a public property by name through reflection, since the four versions' records share
    /// no type here. If the type has no such property, GetProperty gives null and the call throws,
    /// failing the test.
    /// </summary>
    private static object Get(object Record, string Property)
    {
        return Record.GetType().GetProperty(Property).GetValue(Record, null);
    }

    /// <summary>
    /// Checks that each label's events count 1, 2, … up to the maximum they give; returns how
    /// many events there were.
    /// </summary>
    private static int Counted(List<Tuple<string, int, int>> Events)
    {
        // GroupBy keeps the order in which labels first appear and the order of events inside each
        // label, so a label's events must arrive numbered in sequence. For example
        // (L,1,3),(L,2,3),(L,3,3) pass, while (L,2,2),(L,1,2) fail. An empty list passes and
        // returns 0.
        foreach (IGrouping<string, Tuple<string, int, int>> Label in Events.GroupBy(Event => Event.Item1))
        {
            Assert.Equal(Enumerable.Range(1, Label.Count()), Label.Select(Event => Event.Item2));
            // Every event of a label must report that label's event count as its maximum.
            Assert.All(Label, Event => Assert.Equal(Label.Count(), Event.Item3));
        }
        return Events.Count;
    }

    /// <summary>
    /// Makes a source store of the version holding Records and an empty version 10 store, runs
    /// the migration, and checks the progress events and that every record, the task's AML and
    /// the user's personal folders are in the version 10 store. Beside the stored records, a
    /// version 7 migration gets the server properties and two constants from the caller.
    /// </summary>
    private static DataManager10 Migrate(string Name, int Version, object[] Records, Action<MigrationManager, string, string> Run)
    {
        // Both databases are dropped and made again each run, so reruns start empty. The target
        // tables must exist before the migration writes to them.
        string Source = TestStores.NewSourceStore(Name, Version, Records);
        string Target = TestStores.NewDatabase(Name + "_v10");
        MigrationManager.CreateDatabaseTables(DataStoreType.MySQL, Target);

        MigrationManager Manager = new MigrationManager();
        List<Tuple<string, int, int>> Upgraded = new List<Tuple<string, int, int>>();
        List<Tuple<string, int, int>> Migrated = new List<Tuple<string, int, int>>();
        int UpgradingFinished = 0, MigratingFinished = 0;
        // Handlers are attached before Run so that no event raised during the migration is missed.
        Manager.OnConstructUpgraded += (Label, Current, Max) => Upgraded.Add(Tuple.Create(Label, Current, Max));
        Manager.OnConstructMigrated += (Label, Current, Max) => Migrated.Add(Tuple.Create(Label, Current, Max));
        Manager.OnUpgradingFinished += () => UpgradingFinished++;
        Manager.OnMigratingFinished += () => MigratingFinished++;
        // Run is the test's version-specific migration call, and all four events fire inside it.
        Run(Manager, Source, Target);

        // Each pass must report finishing exactly once.
        Assert.Equal(1, UpgradingFinished);
        Assert.Equal(1, MigratingFinished);
        // The one user adds four folders and four item permissions to what is migrated.
        Assert.Equal(Records.Length + (Version == 7 ? 1 : 0), Counted(Upgraded));
        Assert.Equal(Records.Length + 8 + (Version == 7 ? 3 : 0), Counted(Migrated));

        // TaskConstruct is the simple type name in every version, so this finds the one task of
        // any set. Single throws if the set does not hold exactly one.
        string TaskID = (string)Get(Records.Single(Record => Record.GetType().Name == "TaskConstruct"), "ID");
        DataManager10 Reader = new DataManager10(ServerType10.Local);
        Reader.LoadMySQLDataAdapter(Target);
        foreach (object Record in Records)
        {
            string ID = (string)Get(Record, "ID");
            // Each record is looked up in the target by its source ID and its own Type, so the
            // migration must keep both.
            ObjectConstruct Read = Reader.GetRecord(ID, (ConstructType)Get(Record, "Type"));
            // The full type name shows which version's class failed to come through.
            Assert.True(Read != null, Record.GetType().FullName + " was not migrated.");
            Assert.Equal(Get(Record, "Name"), Read.Name);
            // TestStores writes a version 7 task's AML to the steps table rather than the task
            // record, so this also checks that those steps reach the version 10 store.
            if (Read is v10.TaskConstruct)
                Assert.Equal(Aml, Reader.GetSteps(ID));
            // The workflow's item still pointing at the source task's ID shows that references
            // between records survive the migration.
            if (Read is v10.WorkFlowConstruct)
                Assert.Equal(TaskID, ((v10.WorkFlowConstruct)Read).Items.Single().ConstructID);
            if (Read is v10.UserConstruct)
                AssertPersonalFolders((v10.UserConstruct)Read, Reader);
        }
        // Returned so a test can check more and then call Flush itself.
        return Reader;
    }

    private static void AssertPersonalFolders(v10.UserConstruct User, DataManager10 Reader)
    {
        // These are parallel arrays: index i pairs each personal folder with its root. The
        // condition folder goes under the triggers root, process under processes, task under tasks
        // and workflow under workflows, so reordering one array without the other breaks the
        // check.
        string[] FolderIDs = { User.ConditionFolderID, User.ProcessFolderID, User.TaskFolderID, User.WorkflowFolderID };
        string[] RootIDs = { TriggersConstruct.Guid, ProcessesConstruct.Guid, TasksConstruct.Guid, WorkflowsConstruct.Guid };
        for (int i = 0; i < FolderIDs.Length; i++)
        {
            ObjectConstruct Folder = Reader.GetRecord(FolderIDs[i], ConstructType.Folder);
            Assert.Equal(RootIDs[i], Folder.ParentID);
            Assert.Equal(User.Name, Folder.Name);
            // Single demands exactly one item permission record on each personal folder, and it
            // must belong to the user's ID.
            ItemPermissionsConstruct Permissions = Reader.GetAllItemPermissionsForItem(Folder.ID).Single();
            Assert.Equal(User.ID, Permissions.GroupID);
            // Every property whose name ends in Permission must be true, giving the user every
            // right on their own folders. The cast assumes all such properties are bool.
            Assert.All(typeof(ItemPermissionsConstruct).GetProperties().Where(p => p.Name.EndsWith("Permission")),
                p => Assert.True((bool)p.GetValue(Permissions, null), p.Name));
        }
    }

    [Fact]
    public void MigratesAVersion7StoreWithConstantsAndServerProperties()
    {
        // Constants and SQL connections go in as separate lists of version 7 constants. After
        // migration they are told apart only by the usage type checked below.
        ArrayList Constants = new ArrayList { new v7.ConstantConstruct { Name = "Constant7", Value = "1" } };
        ArrayList Connections = new ArrayList { new v7.ConstantConstruct { Name = "Connection7", Value = "Server=db" } };
        v7.ServerPropertiesConstructEx4 Server = new v7.ServerPropertiesConstructEx4 { Name = "Server7" };

        DataManager10 Reader = Migrate("mig_v7", 7, Records7(), (Manager, Source, Target) =>
            Manager.MigrateFromSourceDatastore7ToDestinationDatastore10(DataStoreType.MySQL, Source, DataStoreType.MySQL, Target,
                Manager.SetAllTables(), Constants, Connections, Server));

        // The server properties passed by the caller are stored under ServerID.
        Assert.Equal("Server7", Reader.GetServerProperties(ServerID).Name);
        // Sorting by name fixes the order: Connection7 comes before Constant7, so the usages read
        // SqlConnection, then SystemConstant.
        ConstantConstruct[] Stored = Reader.GetAllConstructs(ConstructType.Constant).Cast<ConstantConstruct>().OrderBy(c => c.Name).ToArray();
        Assert.Equal(new[] { "Connection7", "Constant7" }, Stored.Select(c => c.Name));
        Assert.Equal(new[] { ConstantUsageType.SqlConnection, ConstantUsageType.SystemConstant }, Stored.Select(c => c.ConstantUsage).ToArray());
        Reader.Flush();
    }

    [Fact]
    public void MigratesAVersion8Store()
    {
        // Versions 8 to 10 take no extra arguments; their server properties come from the stored
        // records.
        Migrate("mig_v8", 8, Records8(), (Manager, Source, Target) =>
            Manager.MigrateFromSourceDatastore8ToDestinationDatastore10(DataStoreType.MySQL, Source, DataStoreType.MySQL, Target)).Flush();
    }

    [Fact]
    public void MigratesAVersion9Store()
    {
        Migrate("mig_v9", 9, Records9(), (Manager, Source, Target) =>
            Manager.MigrateFromSourceDatastore9ToDestinationDatastore10(DataStoreType.MySQL, Source, DataStoreType.MySQL, Target)).Flush();
    }

    [Fact]
    public void MigratesAVersion10Store()
    {
        Migrate("mig_v10", 10, Records10(), (Manager, Source, Target) =>
            Manager.MigrateFromSourceDatastore10ToDestinationDatastore10(DataStoreType.MySQL, Source, DataStoreType.MySQL, Target)).Flush();
    }

    [Fact]
    public void ATableLeftOutOfTheBitFieldIsLeftOutOfBothPasses()
    {
        v10.FolderConstruct Folder = new v10.FolderConstruct { Name = "Folder", ParentID = ProcessesConstruct.Guid };
        v10.ProcessConstruct Process = new v10.ProcessConstruct { Name = "Process", ParentID = Folder.ID };
        string Source = TestStores.NewSourceStore("mig_bits", 10, Folder, Process);
        string Target = TestStores.NewDatabase("mig_bits_v10");
        MigrationManager.CreateDatabaseTables(DataStoreType.MySQL, Target);
        // Clears the bit of value 4 from the full field. The asserts below show this leaves
        // processes out while folders still go through.
        ulong AllButProcesses = new MigrationManager().SetAllTables() & ~4UL;

        MigrationManager Upgrader = new MigrationManager();
        // The upgrade pass runs alone first and fills the manager's Folders and Processes maps
        // from the source. With the bit cleared, Processes stays empty.
        Upgrader.MigrateFromSourceDatastore(DataStoreType.MySQL, Source, 10, AllButProcesses, true, null);
        Assert.True(Upgrader.Folders.ContainsKey(Folder.ID));
        Assert.Empty(Upgrader.Processes);

        // A full 10 to 10 migration then runs on a new manager with the same field; the folder
        // must reach the target and no process may.
        new MigrationManager().MigrateFromSourceDatastore10ToDestinationDatastore10(DataStoreType.MySQL, Source, DataStoreType.MySQL, Target, AllButProcesses);
        DataManager10 Reader = new DataManager10(ServerType10.Local);
        Reader.LoadMySQLDataAdapter(Target);
        Assert.NotNull(Reader.GetRecord(Folder.ID, ConstructType.Folder));
        Assert.Empty(Reader.GetAllConstructs(ConstructType.Process));
        Reader.Flush();
    }
}
