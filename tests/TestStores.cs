using System;
using AutoMate.BPAServer.DataManager;
using AutoMate.BPAServer.Migration.v10;
using AutoMate.Constructs.v10;
using MySql.Data.MySqlClient;

/// <summary>
/// MariaDB stores for the tests: server, user and password come from BPA_TEST_MYSQL_SERVER,
/// BPA_TEST_MYSQL_USER and BPA_TEST_MYSQL_PASSWORD (localhost, bpa, bpa by default).
/// </summary>
public static class TestStores
{
    private static string Setting(string Name, string Default)
    {
        return Environment.GetEnvironmentVariable(Name) ?? Default;
    }

    public static string ConnectionString(string Database, string Password = null)
    {
        return MigrationManager.BuildConnectionString(DataStoreType.MySQL, true, Setting("BPA_TEST_MYSQL_SERVER", "localhost"),
            Database, Setting("BPA_TEST_MYSQL_USER", "bpa"), Password ?? Setting("BPA_TEST_MYSQL_PASSWORD", "bpa"));
    }

    /// <summary>
    /// Drops and makes again the empty database bpatest_Name; returns its connection string.
    /// </summary>
    public static string NewDatabase(string Name)
    {
        using (MySqlConnection Connection = new MySqlConnection(ConnectionString("mysql")))
        {
            Connection.Open();
            using (MySqlCommand Command = Connection.CreateCommand())
            {
                Command.CommandText = "DROP DATABASE IF EXISTS `bpatest_" + Name + "`; CREATE DATABASE `bpatest_" + Name + "`;";
                Command.ExecuteNonQuery();
            }
        }
        return ConnectionString("bpatest_" + Name);
    }

    /// <summary>
    /// A new store of the given schema version holding the given records of that version; a
    /// version 7 task's AML goes into the steps table, as version 7 keeps it there.
    /// </summary>
    public static string NewSourceStore(string Name, int Version, params object[] Records)
    {
        string Connection = NewDatabase(Name);
        DataStore Store = new DataStore(StoreProvider.MySql, Connection, "AutoMate.Constructs.v" + Version);
        Store.CreateTables(Version);
        foreach (object Record in Records)
        {
            AutoMate.Constructs.v7.TaskConstruct Task7 = Record as AutoMate.Constructs.v7.TaskConstruct;
            if (Task7 == null)
            {
                Store.Insert(Record);
                continue;
            }
            string Aml = Task7.AML;
            Task7.AML = null;
            Store.Insert(Task7);
            Store.WriteSteps(Task7.ID, Aml);
            Task7.AML = Aml;
        }
        Store.Flush();
        return Connection;
    }
}
