/*
 * A console tool that drives the migration library against MySQL stores through four commands:
 * test, migrate, export and import. Main picks the command from the first argument and the exact
 * argument count. It returns 0 on success, 1 on a reported failure or a thrown exception, and 2 on
 * a usage error. Test and Migrate call static MigrationManager members. Export and Import open a
 * store through OpenStore and give it, together with a StoreHelper, to an ExportManager or
 * ImportManager. Export writes the filled package as XML. Import reads such a file, imports it in
 * two passes and calls Flush only after the second pass succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using AutoMate.BPAServer.DataManager.v10;
using AutoMate.BPAServer.Migration.v10;
using AutoMate.Constructs.v10;

namespace MigrationExample
{
    /// <summary>
    /// Plays the caller's part for the migration library against MySQL stores: tests a store,
    /// migrates a version 7–10 store into a version 10 one, exports objects into a package file
    /// and imports a package file into a folder.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Printed when no branch of Main matches. The argument counts shown here are the ones Main
        /// checks: export needs at least one ID, so at least five arguments.
        /// </summary>
        private const string UsageText =
            "Usage:\n" +
            "  MigrationExample.exe test <mysql-connection-string> [dialog]\n" +
            "  MigrationExample.exe migrate <source-version 7|8|9|10> <source-mysql> <destination-mysql>\n" +
            "  MigrationExample.exe export <mysql> <user-id> <file.xml> <id>...\n" +
            "  MigrationExample.exe import <mysql> <folder-id> <file.xml>";

        /// <summary>
        /// Runs the main thread in a single-threaded apartment, which Windows dialogs need; Test
        /// can be asked to show one.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // With no arguments the command is empty, so no branch matches and the usage text is
            // printed with exit code 2.
            string Command = args.Length > 0 ? args[0] : string.Empty;
            try
            {
                // A third argument is accepted only when it is the literal "dialog", and only then
                // is ShowDialog true; any other third argument falls through to the usage text.
                if (Command == "test" && (args.Length == 2 || (args.Length == 3 && args[2] == "dialog")))
                    return Test(args[1], args.Length == 3);
                if (Command == "migrate" && args.Length == 4)
                    return Migrate(args[1], args[2], args[3]);
                // The IDs are every argument after the file name. For example, "export cs u1
                // out.xml a b" has six arguments, and GetRange(4, 2) yields [a, b].
                if (Command == "export" && args.Length >= 5)
                    return Export(args[1], args[2], args[3], new List<string>(args).GetRange(4, args.Length - 4));
                if (Command == "import" && args.Length == 4)
                    return Import(args[1], args[2], args[3]);
            }
            catch (Exception ex)
            {
                // Any exception from a command ends here. Only its message is printed, and the
                // exit code is 1.
                Console.Error.WriteLine("Error: " + ex.Message);
                return 1;
            }

            // Reached when the command is unknown or its argument count is wrong. Migrate also
            // returns 2 for a bad source version.
            Console.Error.WriteLine(UsageText);
            return 2;
        }

        private static int Test(string ConnectionString, bool ShowDialog)
        {
            // The exit code depends only on this check; the table check below is printed for
            // information.
            bool Connected = MigrationManager.TestDataStoreConnection(DataStoreType.MySQL, ConnectionString, ShowDialog);
            Console.WriteLine("TestDataStoreConnection: {0}", Connected);

            // Both start false because ref arguments must be assigned before the call.
            bool CouldConnect = false;
            bool TablesExist = false;
            MigrationManager.QueryDoTablesExist(DataStoreType.MySQL, ConnectionString, ref CouldConnect, ref TablesExist);
            Console.WriteLine("QueryDoTablesExist: could connect {0}, tables exist {1}", CouldConnect, TablesExist);

            return Connected ? 0 : 1;
        }

        private static int Migrate(string SourceVersion, string SourceConnectionString, string DestinationConnectionString)
        {
            // The version is checked before either store is touched, so a bad value fails with 2
            // without connecting.
            if (SourceVersion != "7" && SourceVersion != "8" && SourceVersion != "9" && SourceVersion != "10")
            {
                Console.Error.WriteLine("The source version must be 7, 8, 9 or 10.");
                return 2;
            }

            bool CouldConnect = false;
            bool TablesExist = false;
            // Only the destination is probed. A reachable destination without tables gets the
            // version 10 tables created, so an empty database can be the target.
            MigrationManager.QueryDoTablesExist(DataStoreType.MySQL, DestinationConnectionString, ref CouldConnect, ref TablesExist);
            if (!CouldConnect)
            {
                Console.Error.WriteLine("Error: cannot connect to the destination store.");
                return 1;
            }
            if (!TablesExist)
            {
                Console.WriteLine("Creating the version 10 tables at the destination.");
                MigrationManager.CreateDatabaseTables(DataStoreType.MySQL, DestinationConnectionString);
            }

            MigrationManager Manager = new MigrationManager();
            // Handlers are attached before the migration starts so that every step is reported.
            // For example, label "Task A", at 3 of 10, prints "Upgraded 3/10: Task A".
            Manager.OnConstructUpgraded += (Label, CurrentCount, MaxCount) => Console.WriteLine("Upgraded {0}/{1}: {2}", CurrentCount, MaxCount, Label);
            Manager.OnUpgradingFinished += () => Console.WriteLine("Upgrading finished.");
            Manager.OnConstructMigrated += (Label, CurrentCount, MaxCount) => Console.WriteLine("Migrated {0}/{1}: {2}", CurrentCount, MaxCount, Label);
            Manager.OnMigratingFinished += () => Console.WriteLine("Migrating finished.");

            switch (SourceVersion)
            {
                case "7":
                    Manager.MigrateFromSourceDatastore7ToDestinationDatastore10(DataStoreType.MySQL, SourceConnectionString, DataStoreType.MySQL, DestinationConnectionString);
                    break;
                case "8":
                    Manager.MigrateFromSourceDatastore8ToDestinationDatastore10(DataStoreType.MySQL, SourceConnectionString, DataStoreType.MySQL, DestinationConnectionString);
                    break;
                case "9":
                    Manager.MigrateFromSourceDatastore9ToDestinationDatastore10(DataStoreType.MySQL, SourceConnectionString, DataStoreType.MySQL, DestinationConnectionString);
                    break;
                // Only "10" can reach this case, because the version was checked at the top.
                default:
                    Manager.MigrateFromSourceDatastore10ToDestinationDatastore10(DataStoreType.MySQL, SourceConnectionString, DataStoreType.MySQL, DestinationConnectionString);
                    break;
            }
            // Migration failures surface as exceptions that Main turns into exit code 1.
            return 0;
        }

        private static int Export(string ConnectionString, string UserID, string PackageFile, List<string> ConstructIDs)
        {
            BPAServerDataManager DataManager = OpenStore(ConnectionString);
            // A missing user comes back as null and is reported with exit code 1 before anything
            // is exported.
            UserConstruct CurrentUser = (UserConstruct)DataManager.GetRecord(UserID, ConstructType.User);
            if (CurrentUser == null)
            {
                Console.Error.WriteLine("Error: there is no user with the ID " + UserID + ".");
                return 1;
            }

            // The manager reads through DataManager and asks the helper for permissions and names,
            // so both are set before ExportConstructs.
            ExportManager Manager = new ExportManager();
            Manager.DataManager = DataManager;
            Manager.ExportHelper = new StoreHelper(DataManager);

            PackageConstruct1000 Package = new PackageConstruct1000();
            string RecommendedName = string.Empty;
            string TypeName = string.Empty;
            List<string> NamesOfObjectsNotExported = new List<string>();
            // The package is filled in place. The name, type name and the list of skipped objects
            // come back through the ref arguments.
            bool Result = Manager.ExportConstructs(ConstructIDs, Package, CurrentUser, 0, ref RecommendedName, ref TypeName, ref NamesOfObjectsNotExported);
            // Flush runs whether or not the export succeeded, so any writes made during the export
            // are committed either way.
            DataManager.Flush();

            Console.WriteLine("ExportConstructs: {0}", Result);
            Console.WriteLine("Name: {0}", RecommendedName);
            Console.WriteLine("Type: {0}", TypeName);
            // The "conditions" figure counts Package.Triggers.
            Console.WriteLine("Package: {0} folders, {1} tasks, {2} conditions, {3} processes, {4} workflows",
                Package.Folders.Count, Package.Tasks.Count, Package.Triggers.Count, Package.Processes.Count, Package.WorkFlows.Count);
            Console.WriteLine("Not exported: {0}", NamesOfObjectsNotExported.Count == 0 ? "none" : string.Join(", ", NamesOfObjectsNotExported));
            // A failed export writes no file.
            if (!Result)
                return 1;

            // The package file is created, or overwritten if it exists, only after a successful
            // export.
            using (StreamWriter Writer = new StreamWriter(PackageFile))
            {
                new XmlSerializer(typeof(PackageConstruct1000)).Serialize(Writer, Package);
            }
            Console.WriteLine("Written to {0}", PackageFile);
            return 0;
        }

        private static int Import(string ConnectionString, string FolderID, string PackageFile)
        {
            // The file is read before the store is opened, so a missing file fails before any
            // connection is made.
            string PackageXml = File.ReadAllText(PackageFile);
            BPAServerDataManager DataManager = OpenStore(ConnectionString);
            StoreHelper Helper = new StoreHelper(DataManager);

            ImportPackagesRequest Request = new ImportPackagesRequest();
            Request.PackagesXml.Add(PackageXml);
            Request.FolderID = FolderID;
            // The kind of object the folder holds is decided by the root folder that
            // FindRootFolderID reaches by walking parent IDs upward. Any other root ends the
            // command with code 1 before an import is attempted.
            switch (Helper.FindRootFolderID(FolderID))
            {
                case TasksConstruct.Guid:
                    Request.FolderContentsType = ConstructType.Task;
                    break;
                case TriggersConstruct.Guid:
                    Request.FolderContentsType = ConstructType.Trigger;
                    break;
                case ProcessesConstruct.Guid:
                    Request.FolderContentsType = ConstructType.Process;
                    break;
                case WorkflowsConstruct.Guid:
                    Request.FolderContentsType = ConstructType.Workflow;
                    break;
                default:
                    Console.Error.WriteLine("Error: " + FolderID + " is neither a root folder nor a folder under one.");
                    return 1;
            }

            ImportManager Manager = new ImportManager();
            Manager.DataManager = DataManager;
            Manager.ImportHelper = Helper;
            // Prints every object as it is imported, for example Imported TaskConstruct "Backup".
            Manager.OnConstructImported += (Construct, UserID, ConnectionID) => Console.WriteLine("Imported {0} \"{1}\"", Construct.GetType().Name, Construct.Name);

            // First pass: no conflicts in the request, so the package is only compared with the store.
            ImportPackagesResponse Response = Manager.ImportPackages(Request, null, null);
            // The first response lists the conflicts found against the store; a false
            // ResponseResult stops the command without committing.
            if (!PrintResult("First pass", Response))
                return 1;
            foreach (ImportConflict Conflict in Response.ImportConflicts)
            {
                if (Conflict.ConflictType == ImportConflictType.NO_CONFLICT)
                {
                    Console.WriteLine("  NO_CONFLICT");
                }
                else
                {
                    Console.WriteLine("  {0}: \"{1}\" meets \"{2}\", new name \"{3}\"", Conflict.ConflictType,
                        Conflict.ImportedObjectInfo.Name, Conflict.ExistingObjectInfo.Name, Conflict.NewName);
                    // RENAME keeps the object's ID, which only fits a clash of names; an object
                    // whose ID is already stored takes a new ID instead (ASSIGNNEWID) and keeps
                    // its own name when only the ID clashed.
                    Conflict.ResolutionType = ConflictResolutionType.RENAME;
                    // Every conflict other than a pure name clash is switched to a new ID.
                    if (Conflict.ConflictType != ImportConflictType.NAME_CONFLICT)
                        Conflict.ResolutionType = ConflictResolutionType.ASSIGNNEWID;
                    // Without a suggested name, the object keeps its imported name.
                    if (Conflict.NewName == null)
                        Conflict.NewName = Conflict.ImportedObjectInfo.Name;
                }
            }

            // Second pass: every conflict of the first pass goes back, now with its resolution.
            Request.ImportConflicts = Response.ImportConflicts;
            // The same request, now carrying the resolved conflicts, is sent again; only this pass
            // is expected to write.
            Response = Manager.ImportPackages(Request, null, null);
            if (!PrintResult("Second pass", Response))
                return 1;

            // The writes are held in one transaction until Flush commits them; a failed import
            // leaves without committing.
            DataManager.Flush();
            // Exit code 0 is returned only after both passes succeeded and the commit ran.
            return 0;
        }

        /// <summary>
        /// Returns ResponseResult so each caller can stop on a failed pass after the summary line
        /// has been printed.
        /// </summary>
        private static bool PrintResult(string Pass, ImportPackagesResponse Response)
        {
            Console.WriteLine("{0}: ResponseResult {1}, ResponseErrorText \"{2}\", {3} conflicts", Pass, Response.ResponseResult, Response.ResponseErrorText, Response.ImportConflicts.Count);
            return Response.ResponseResult;
        }

        /// <summary>
        /// Both Export and Import open their store here: a local data manager with the MySQL
        /// adapter loaded for the given connection string.
        /// </summary>
        private static BPAServerDataManager OpenStore(string ConnectionString)
        {
            BPAServerDataManager DataManager = new BPAServerDataManager(ServerType.Local);
            DataManager.LoadMySQLDataAdapter(ConnectionString);
            return DataManager;
        }
    }
}
