/*
 * Exercises export of folder contents into a version 10 package and import of such packages into a
 * store, including conflict resolution and version 9 packages. A Helper answers the permission,
 * folder and naming questions both managers ask, reading through the same data manager the manager
 * uses. A Fixture builds the source tree in a fresh store. Export fills a PackageConstruct1000 in
 * memory, which is serialised to XML and given to Import. Import opens a new data manager for each
 * pass and flushes it afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using AutoMate.BPAServer.DataManager.v10;
using AutoMate.BPAServer.Migration.v10;
using AutoMate.Constructs.v10;
using AutoMate.Utilities.v10;
using Xunit;

/// <summary>
/// ExportManager and ImportManager over MariaDB stores written and read
/// through the v10 data manager.
/// </summary>
public class ExportImportTests
{
    /// <summary>
    /// The caller's part: rights, root folders, folder contents and free names, read plainly from
    /// the data manager.
    /// </summary>
    private class Helper : IExportHelper, IImportHelper
    {
        /// <summary>
        /// This is shared with the manager under test, so the helper's queries see the same store
        /// and records.
        /// </summary>
        public BPAServerDataManager Data;
        /// <summary>
        /// The ID of the one construct whose READ check fails. When it is null, no construct is
        /// refused.
        /// </summary>
        public string DeniedRead;
        public bool DenyCreate;

        public bool ValidateOperation(ObjectConstruct Construct, string UserID, ItemPermissionType Operation)
        {
            // READ passes for every construct except DeniedRead, and any operation other than READ
            // or CREATE always passes.
            if (Operation == ItemPermissionType.READ)
                return Construct.ID != DeniedRead;
            return !(Operation == ItemPermissionType.CREATE && DenyCreate);
        }

        public string FindRootFolderID(string FolderParentID)
        {
            ObjectConstruct Parent;
            // The loop climbs while the ID names a stored folder. For F it goes F, then P, then
            // the tasks root, which has no folder record and is returned.
            while ((Parent = Data.GetRecord(FolderParentID, ConstructType.FOLDER)) != null)
                FolderParentID = Parent.ParentID;
            return FolderParentID;
        }

        public List<AutomationObjectInfoConstruct> GetObjectInfosOfFolderContents(string FolderID)
        {
            List<AutomationObjectInfoConstruct> Infos = new List<AutomationObjectInfoConstruct>();
            // Only these five kinds are reported as folder contents.
            foreach (ConstructType Kind in new[] { ConstructType.Folder, ConstructType.Task, ConstructType.Process, ConstructType.Trigger, ConstructType.Workflow })
                foreach (ObjectConstruct Record in Data.GetConstructsByParentID(Kind, FolderID))
                    Infos.Add(new AutomationObjectInfoConstruct(Record));
            return Infos;
        }

        public string FindLocallyUniqueName(string FolderID, string ConstructName, ConstructType ConstructType)
        {
            // Only names of the same kind in the same folder count, so a task and a workflow can
            // share a name.
            List<string> Names = Data.GetConstructsByParentID(ConstructType, FolderID).Cast<ObjectConstruct>().Select(Record => Record.Name).ToList();
            // Numbering starts at 2 and the bare name is never returned. "Copy files" gives "Copy
            // files (2)", or "(3)" if "(2)" is taken.
            int Number = 2;
            while (Names.Contains(ConstructName + " (" + Number + ")"))
                Number++;
            return ConstructName + " (" + Number + ")";
        }

        public TaskPropertiesConstruct GetCompositeTaskProperties(string TaskID, string AgentID, string WorkflowID, string ServerID, TaskPropertiesConstruct Prototype)
        {
            ConstructCollection Found = Data.GetConstructsByParentID(ConstructType.TASK_PROPERTIES, TaskID);
            // The first properties record stored under the task is returned, otherwise the
            // prototype. The agent, workflow and server IDs are not used.
            return Found.Count > 0 ? (TaskPropertiesConstruct)Found[0] : Prototype;
        }

        public WorkflowPropertiesConstruct GetCompositeWorkflowProperties(string WorkflowID, string ServerID, WorkflowPropertiesConstruct Prototype)
        {
            ConstructCollection Found = Data.GetConstructsByParentID(ConstructType.WORKFLOW_PROPERTIES, WorkflowID);
            return Found.Count > 0 ? (WorkflowPropertiesConstruct)Found[0] : Prototype;
        }
    }

    /// <summary>
    /// A v10 store holding folder P (under the tasks root) with folder F in it; F holds task T
    /// (steps, properties with a password only), task S and workflow W, whose item I runs T beside a
    /// wait item that runs nothing. W has workflow properties and item properties for itself and
    /// for I. Folder E is empty.
    /// </summary>
    private class Fixture
    {
        public string Connection;
        public FolderConstruct P = new FolderConstruct { Name = "Parent", ParentID = TasksConstruct.Guid };
        public FolderConstruct F = new FolderConstruct { Name = "Nightly: jobs/1" };
        public FolderConstruct E = new FolderConstruct { Name = "Empty", ParentID = TasksConstruct.Guid };
        public TaskConstruct T = new TaskConstruct { Name = "Copy files" };
        public TaskConstruct S = new TaskConstruct { Name = "Secret" };
        public WorkFlowConstruct W = new WorkFlowConstruct { Name = "Daily" };
        public WorkFlowItemConstruct I = new WorkFlowItemConstruct { ConstructType = ConstructType.TASK, AgentID = "{AGENT}" };

        public Fixture(string Name)
        {
            Connection = NewStore(Name);
            F.ParentID = P.ID;
            // The parent and item links are set before any record is written, so the stored
            // records carry them.
            T.ParentID = S.ParentID = W.ParentID = F.ID;
            I.ConstructID = T.ID;
            I.WorkflowID = W.ID;
            W.Items.Add(I);
            // W is written with two items: I, which runs T, and a wait item with no ConstructID.
            W.Items.Add(new WorkFlowWaitConstruct { WorkflowID = W.ID });
            BPAServerDataManager Data = Open(Connection);
            foreach (ObjectConstruct Record in new ObjectConstruct[] { P, F, E, T, S, W })
                Data.CreateRecord(Record);
            // Steps are stored apart from the task record, and export must bring them back as the
            // task's AML.
            Data.SetSteps(T.ID, "<AMVARIABLE NAME=\"x\" />");
            Data.CreateRecord(new TaskPropertiesConstruct { ParentID = T.ID, LogonPassword = "pa55" });
            Data.CreateRecord(new WorkflowPropertiesConstruct { ParentID = W.ID });
            Data.CreateRecord(new WorkflowItemPropertiesConstruct { ParentID = W.ID });
            Data.CreateRecord(new WorkflowItemPropertiesConstruct { ParentID = I.ID });
            // Flush commits the fixture so the managers opened later on this connection see it.
            Data.Flush();
        }
    }

    private static string NewStore(string Name)
    {
        string Connection = TestStores.NewDatabase(Name);
        // Tables are created at once, so both source and target stores start empty but usable.
        MigrationManager.CreateDatabaseTables(DataStoreType.MySQL, Connection);
        return Connection;
    }

    private static BPAServerDataManager Open(string Connection)
    {
        BPAServerDataManager Data = new BPAServerDataManager(ServerType.Local);
        Data.LoadMySQLDataAdapter(Connection);
        return Data;
    }

    private static string Serialize(object Package)
    {
        using (StringWriter Writer = new StringWriter())
        {
            new XmlSerializer(Package.GetType()).Serialize(Writer, Package);
            return Writer.ToString();
        }
    }

    private static bool Export(Helper Helper, List<string> IDs, PackageConstruct1000 Package, ref string Name, ref string Type, List<string> NotExported)
    {
        ExportManager Manager = new ExportManager();
        Manager.DataManager = Helper.Data;
        Manager.ExportHelper = Helper;
        // A fresh ExportManager runs each time, and NotExported collects the names of items it
        // skips.
        return Manager.ExportConstructs(IDs, Package, new UserConstruct(), 0, ref Name, ref Type, ref NotExported);
    }

    /// <summary>
    /// Runs one import pass against the store and commits it.
    /// </summary>
    private static ImportPackagesResponse Import(string Connection, string Xml, List<ImportConflict> Conflicts, Helper Helper = null, string FolderID = TasksConstruct.Guid)
    {
        // A helper passed in keeps its flags, but its Data is always replaced by a new manager on
        // Connection.
        Helper = Helper ?? new Helper();
        Helper.Data = Open(Connection);
        ImportManager Manager = new ImportManager();
        Manager.DataManager = Helper.Data;
        Manager.ImportHelper = Helper;
        ImportPackagesRequest Request = new ImportPackagesRequest { FolderID = FolderID, FolderContentsType = ConstructType.TASK };
        Request.PackagesXml.Add(Xml);
        Request.ImportConflicts.AddRange(Conflicts);
        ImportPackagesResponse Response = Manager.ImportPackages(Request, "{USER}", "session");
        // Flush commits the pass. Without it, the next Open would not see what was imported.
        Helper.Data.Flush();
        return Response;
    }

    [Fact]
    public void ExportsFolderContentsOnceWithRootsEncryptedCredentialsAndNames()
    {
        Fixture Store = new Fixture("export");
        // S is refused READ, so it must be missing from the package and listed in NotExported.
        Helper Helper = new Helper { Data = Open(Store.Connection), DeniedRead = Store.S.ID };
        PackageConstruct1000 Package = new PackageConstruct1000();
        string Name = string.Empty, Type = string.Empty;
        List<string> NotExported = new List<string>();

        Assert.True(Export(Helper, new List<string> { Store.F.ID }, Package, ref Name, ref Type, NotExported));
        // P is not exported, so F, the package's top folder, is re-parented to the tasks root.
        Assert.Equal(TasksConstruct.Guid, Package.Folders.Single().ParentID);
        TaskConstruct Task = Package.Tasks.Single();
        Assert.Equal(Store.T.ID, Task.ID);
        // F is in the package, so T keeps F as its parent.
        Assert.Equal(Store.F.ID, Task.ParentID);
        Assert.Equal("<AMVARIABLE NAME=\"x\" />", Task.AML);
        Assert.Equal(Store.W.ID, Package.WorkFlows.Single().ID);
        // Skipped items are reported as "Kind: Name".
        Assert.Equal(new[] { "Task: Secret" }, NotExported);
        TaskPropertiesConstruct Properties = Package.TaskProperties.Single();
        Assert.StartsWith("#!ENCRYPTED!#", Properties.LogonUsername);
        Assert.StartsWith("#!ENCRYPTED!#", Properties.LogonPassword);
        // Substring(13) strips the 13-character "#!ENCRYPTED!#" prefix before the salted
        // decryption.
        Assert.Equal("pa55", StringManager.DecryptTripleDESSalted(Properties.LogonPassword.Substring(13)));
        Assert.Single(Package.WorkFlowProperties);
        Assert.Equal(2, Package.WorkflowItemProperties.Count);
        // ':' and '/' become '_', so "Nightly: jobs/1" gives the package name "Nightly_ jobs_1".
        Assert.Equal("Nightly_ jobs_1", Name);
        Assert.Equal("Objects", Type);

        // The same folder again is a duplicate: the export stops and the package is unchanged.
        Assert.False(Export(Helper, new List<string> { Store.F.ID }, Package, ref Name, ref Type, NotExported));
        Assert.Single(Package.Folders);
        Assert.Single(Package.Tasks);
        Assert.Single(Package.TaskProperties);

        // A folder then a workflow gives "Workflows"; top-level workflows and the tasks they run
        // go to their roots.
        Package = new PackageConstruct1000();
        Name = Type = string.Empty;
        // The name comes from the first ID, E, while adding a workflow makes the type "Workflows".
        Assert.True(Export(Helper, new List<string> { Store.E.ID, Store.W.ID }, Package, ref Name, ref Type, NotExported));
        Assert.Equal("Empty", Name);
        Assert.Equal("Workflows", Type);
        Assert.Equal(WorkflowsConstruct.Guid, Package.WorkFlows.Single().ParentID);
        Assert.Equal(TasksConstruct.Guid, Package.Tasks.Single().ParentID);
        Helper.Data.Flush();
    }

    [Fact]
    public void ImportsExportedPackageAndResolvesConflicts()
    {
        Fixture Source = new Fixture("importsource");
        Helper Exporter = new Helper { Data = Open(Source.Connection) };
        // A condition in F with an exclusion period of its own.
        ScheduleTriggerConstruct Trigger = new ScheduleTriggerConstruct { Name = "Nightly", ParentID = Source.F.ID };
        Exporter.Data.CreateRecord(Trigger);
        Exporter.Data.CreateRecord(new ExclusionPeriod { ConstructID = Trigger.ID, SourceType = ConstructType.TRIGGER });
        PackageConstruct1000 Package = new PackageConstruct1000();
        string Name = string.Empty, Type = string.Empty;
        Export(Exporter, new List<string> { Source.F.ID }, Package, ref Name, ref Type, new List<string>());
        Exporter.Data.Flush();
        string Xml = Serialize(Package);
        string Target = NewStore("importtarget");

        // First pass: nothing in the store, so no conflicts; the second pass imports.
        ImportPackagesResponse Response = Import(Target, Xml, new List<ImportConflict>());
        Assert.True(Response.ResponseResult);
        // The five objects are F, T, S, W and the trigger. S is exported here because this helper
        // refuses nothing.
        Assert.Equal(5, Response.ImportConflicts.Count);
        Assert.All(Response.ImportConflicts, Conflict => Assert.Equal(ImportConflictType.NO_CONFLICT, Conflict.ConflictType));
        // Feeding the reported conflicts back makes the second pass import.
        Assert.True(Import(Target, Xml, Response.ImportConflicts).ResponseResult);

        BPAServerDataManager Data = Open(Target);
        // F was under P in the source, but P is not in the package, so F lands in the request's
        // folder, the tasks root.
        Assert.Equal(TasksConstruct.Guid, Data.GetRecord(Source.F.ID).ParentID);
        TaskConstruct Task = (TaskConstruct)Data.GetRecord(Source.T.ID);
        Assert.Equal(Source.F.ID, Task.ParentID);
        Assert.Equal("<AMVARIABLE NAME=\"x\" />", Data.GetSteps(Task.ID));
        Assert.Single(Data.GetConstructsByParentID(ConstructType.TASK_PROPERTIES, Task.ID));
        Assert.Equal(Source.F.ID, Data.GetRecord(Source.W.ID).ParentID);
        Data.Flush();

        // Again: every object clashes by ID and name, and gets a free name.
        List<ImportConflict> Conflicts = Import(Target, Xml, new List<ImportConflict>()).ImportConflicts;
        Assert.All(Conflicts, Conflict => Assert.Equal(ImportConflictType.NAME_AND_ID_CONFLICT, Conflict.ConflictType));
        // The new name comes from Helper.FindLocallyUniqueName, which starts at " (2)".
        Assert.Equal("Copy files (2)", Conflicts.Single(Conflict => Conflict.ImportedObjectInfo.ID == Source.T.ID).NewName);

        // ASSIGNNEWID copies the folder, its tasks, condition and workflow under new IDs and
        // names: the original folder stays, the copies go into the copied folder, the copied
        // condition owns its copied exclusion and the copied workflow runs the copied task.
        foreach (ImportConflict Conflict in Conflicts)
            Conflict.ResolutionType = ConflictResolutionType.ASSIGNNEWID;
        Response = Import(Target, Xml, Conflicts);
        Assert.True(Response.ResponseResult, Response.ResponseErrorText);
        Data = Open(Target);
        Assert.Equal("Nightly: jobs/1", Data.GetRecord(Source.F.ID).Name);
        // The original folder keeps its name, and the copy is found by its numbered name.
        FolderConstruct CopiedFolder = Data.GetAllConstructs(ConstructType.FOLDER).Cast<FolderConstruct>().Single(Each => Each.Name == "Nightly: jobs/1 (2)");
        Assert.Equal(TasksConstruct.Guid, CopiedFolder.ParentID);
        TriggerConstruct CopiedTrigger = Data.GetConstructsByParentID(ConstructType.TRIGGER, CopiedFolder.ID).Cast<TriggerConstruct>().Single();
        Assert.Equal(ConstructType.TRIGGER, Data.GetAllItemExclusionsForItem(CopiedTrigger.ID, ConstructType.TRIGGER).Single().SourceType);
        Assert.Single(Data.GetAllItemExclusionsForItem(Trigger.ID, ConstructType.TRIGGER));
        TaskConstruct Copy = Data.GetConstructsByParentID(ConstructType.TASK, CopiedFolder.ID).Cast<TaskConstruct>().Single(Each => Each.Name == "Copy files (2)");
        Assert.NotEqual(Source.T.ID, Copy.ID);
        Assert.Equal("<AMVARIABLE NAME=\"x\" />", Copy.AML);
        Assert.Single(Data.GetConstructsByParentID(ConstructType.TASK_PROPERTIES, Copy.ID));
        WorkFlowConstruct Workflow = Data.GetConstructsByParentID(ConstructType.WORKFLOW, CopiedFolder.ID).Cast<WorkFlowConstruct>().Single(Each => Each.Name == "Daily (2)");
        Assert.NotEqual(Source.W.ID, Workflow.ID);
        // The copy's first item must point at the copied task, not at T.
        Assert.Equal(Copy.ID, Workflow.Items[0].ConstructID);
        Assert.Single(Data.GetConstructsByParentID(ConstructType.WORKFLOW_ITEM_PROPERTIES, Workflow.Items[0].ID));
        Data.Flush();

        // OVERWRITE replaces the originals, item properties included.
        foreach (ImportConflict Conflict in Conflicts)
            Conflict.ResolutionType = ConflictResolutionType.OVERWRITE;
        Response = Import(Target, Xml, Conflicts);
        Assert.True(Response.ResponseResult, Response.ResponseErrorText);
        Data = Open(Target);
        // Four item-properties records are the original two plus the copy's two, so overwriting
        // replaced records instead of adding more.
        Assert.Equal(4, Data.GetAllConstructs(ConstructType.WORKFLOW_ITEM_PROPERTIES).Count);
        // The four tasks are T and S plus their two copies.
        Assert.Equal(4, Data.GetAllConstructs(ConstructType.TASK).Count);
        Data.Flush();

        // A user who may not create anything gets the rights message.
        Response = Import(Target, Xml, Conflicts, new Helper { DenyCreate = true });
        Assert.False(Response.ResponseResult);
        Assert.Equal("You do not have the rights to import an item.", Response.ResponseErrorText);
    }

    [Fact]
    public void ImportsVersion9PackagesAndRejectsMalformedXml()
    {
        // The v9 task starts under the tasks root.
        AutoMate.Constructs.v9.TaskConstruct Task9 = new AutoMate.Constructs.v9.TaskConstruct { Name = "Old task", ParentID = TasksConstruct.Guid, AML = "<AMMESSAGEBOX />" };
        AutoMate.BPAServer.Migration.v9.PackageConstruct900 Package9 = new AutoMate.BPAServer.Migration.v9.PackageConstruct900();
        Package9.Tasks.Add(Task9);
        // A workflow whose item runs the task on no particular agent.
        AutoMate.Constructs.v9.WorkFlowConstruct Workflow9 = new AutoMate.Constructs.v9.WorkFlowConstruct { Name = "Old workflow", ParentID = TasksConstruct.Guid };
        Workflow9.Items.Add(new AutoMate.Constructs.v9.WorkFlowItemConstruct { WorkflowID = Workflow9.ID, ConstructID = Task9.ID, ConstructType = ConstructType.TASK });
        Package9.WorkFlows.Add(Workflow9);
        string Xml = Serialize(Package9);

        // ConvertXmlToPackage takes the v9 XML and gives a v10 package that keeps the task's ID.
        PackageConstruct1000 Package = new ImportManager().ConvertXmlToPackage(Xml);
        Assert.Equal(Task9.ID, Package.Tasks.Single().ID);

        string Target = NewStore("importv9");
        // With one default conflict and "{TARGET}" as the destination, this single pass imports.
        Assert.True(Import(Target, Xml, new List<ImportConflict> { new ImportConflict() }, null, "{TARGET}").ResponseResult);
        BPAServerDataManager Data = Open(Target);
        TaskConstruct Task = (TaskConstruct)Data.GetRecord(Task9.ID, ConstructType.TASK);
        // The root-level task ends up in the request's folder.
        Assert.Equal("{TARGET}", Task.ParentID);
        Assert.Equal("<AMMESSAGEBOX />", Task.AML);
        WorkFlowConstruct Workflow = (WorkFlowConstruct)Data.GetRecord(Workflow9.ID, ConstructType.WORKFLOW);
        // The workflow item still runs the task by its unchanged ID.
        Assert.Equal(Task9.ID, Workflow.Items.Single().ConstructID);
        Data.Flush();

        // Truncated XML makes the import fail with the general error text.
        ImportPackagesResponse Response = Import(Target, "<PackageConstruct1000><Folders>", new List<ImportConflict>());
        Assert.False(Response.ResponseResult);
        Assert.Equal("There was an error during the import.", Response.ResponseErrorText);
    }
}
