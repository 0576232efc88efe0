/*
 * Checks that the connection-string builder gives the expected text for each data-store provider,
 * and that the table mask from SetAllTables has every table bit set.
 */
using AutoMate.BPAServer.Migration.v10;
using AutoMate.Constructs.v10;
using Xunit;

public class ConnectionStringTests
{
    [Fact]
    public void BuildsOneStringPerProviderAndNoneForOthers()
    {
        // The server name " srv " comes out as "srv", so the builder trims its input.
        Assert.Equal("Data Source=srv;Initial Catalog=db;User ID=u;Password=p;",
            MigrationManager.BuildConnectionString(DataStoreType.SqlServer, true, " srv ", "db", "u", "p"));
        // A false second argument switches to integrated security, and the user and password are
        // left out.
        Assert.Equal("Data Source=srv;Initial Catalog=db;Integrated Security = SSPI;",
            MigrationManager.BuildConnectionString(DataStoreType.SqlServer, false, "srv", "db", "u", "p"));
        Assert.Equal("Server=srv;Database=db;Uid=u;Pwd=p;CharSet=utf8;",
            MigrationManager.BuildConnectionString(DataStoreType.MySQL, true, "srv", "db", "u", "p"));
        // The numeric provider 1 is expected to give the MySQL format, and a password of only
        // spaces drops the Pwd pair.
        Assert.Equal("Server=srv;Database=db;Uid=u;CharSet=utf8;",
            MigrationManager.BuildConnectionString(1, true, "srv", "db", "u", "  "));
        // The Oracle format has no database entry, so the "ignored" catalog must not appear in it.
        Assert.Equal("DATA SOURCE=srv;USER ID=u;PASSWORD=p;PERSIST SECURITY INFO=True;",
            MigrationManager.BuildConnectionString(DataStoreType.Oracle, true, "srv", "ignored", "u", "p"));
        // A VistaDb store gets no built string at all.
        Assert.Equal(string.Empty, MigrationManager.BuildConnectionString(DataStoreType.VistaDb, true, "srv", "db", "u", "p"));
    }

    [Fact]
    public void SetAllTablesSelectsEveryTable()
    {
        ulong all = new MigrationManager().SetAllTables();
        ulong expected = 0;
        // The expected mask ORs together every Tables member, so a member that SetAllTables leaves
        // out fails the test.
        foreach (Tables table in System.Enum.GetValues(typeof(Tables)))
            expected |= (ulong)table;
        Assert.Equal(expected, all);
    }
}
