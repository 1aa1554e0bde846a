/*
 * Each test gets a fresh temporary file used as the SQLite database behind the OleDb connection,
 * with table T created in the constructor and the file deleted in Dispose; xUnit builds a new
 * instance per test. The tests check that DBClass's batch methods keep all rows or none, that its
 * single-statement and query helpers report results, and how InputText cleans text.
 */
extern alias site;
using System;
using System.Collections;
using System.IO;
using site::MySite.page;
using site::System.Data.OleDb;
using Xunit;

public class DBClassTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file, which exists, so FailIfMissing lets SQLite open it as
    /// a new database.
    /// </summary>
    private readonly string path = Path.GetTempFileName();
    private readonly DBClass db = new DBClass();

    public DBClassTests()
    {
        Assert.True(db.execute_SQL("CREATE TABLE T (ID INTEGER, Name TEXT)", Conn()));
    }

    public void Dispose()
    {
        File.Delete(path);
    }

    private OleDbConnection Conn()
    {
        return new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path);
    }

    private string Count()
    {
        return db.ReturnString("SELECT COUNT(*) FROM T", Conn());
    }

    [Fact]
    public void BatchKeepsAllItsRowsOrNone()
    {
        Assert.True(db.ExcuteSQL(new[] { "INSERT INTO T VALUES (1,'a')", "INSERT INTO T VALUES (2,'b')" }, Conn()));
        Assert.Equal("2", Count());
        // The second statement targets a missing table, so row 3 is expected to be rolled back as
        // well.
        Assert.False(db.ExcuteSQL(new ArrayList { "INSERT INTO T VALUES (3,'c')", "INSERT INTO Missing VALUES (4)" }, Conn()));
        Assert.Equal("2", Count());
    }

    [Fact]
    public void ErrorListBatchNamesTheFailingStatementAndKeepsNothing()
    {
        var batch = new ArrayList { "INSERT INTO T VALUES (1,'a')", "INSERT INTO Missing VALUES (2)", "INSERT INTO T VALUES (3,'c')" };
        // With the error-list flag a failure comes back as the zero-based index of the failing
        // statement, here "1", and success as "true".
        Assert.Equal(new ArrayList { "1" }, db.ExcuteSQL(batch, true, Conn()));
        Assert.Equal("0", Count());
        batch.RemoveAt(1);
        Assert.Equal(new ArrayList { "true" }, db.ExcuteSQL(batch, true, Conn()));
        Assert.Equal("2", Count());
    }

    [Fact]
    public void SingleStatementReportsFailure()
    {
        Assert.False(db.execute_SQL("INSERT INTO Missing VALUES (1)", Conn()));
        // The file named here does not exist, so FailIfMissing makes opening fail, and false is
        // expected.
        Assert.False(db.execute_SQL("INSERT INTO T VALUES (1)", new OleDbConnection("Data Source=" + path + ".missing")));
    }

    [Fact]
    public void QueriesReturnWhatWasWritten()
    {
        // On an empty table GetIDInfo is expected to return 1.
        Assert.Equal(1, db.GetIDInfo("SELECT ID FROM T", Conn()));
        db.ExcuteSQL(new[] { "INSERT INTO T VALUES (41,'a')", "INSERT INTO T VALUES (7,'b')" }, Conn());
        // GetIDInfo disposed the command; the instance goes on using it.
        Assert.Equal(41, db.GetIDInfo("SELECT MAX(ID) FROM T", Conn()));
        Assert.Equal("a", db.ReturnString("SELECT Name FROM T ORDER BY ID", Conn()));
        Assert.Equal(7, Convert.ToInt32(db.execute_SQLrv("SELECT ID FROM T ORDER BY ID", Conn())));
        Assert.Equal(2, db.GetDataSet("SELECT * FROM T", Conn()).Tables[0].Rows.Count);
        Assert.Equal("a", db.GetOleDbDataView("SELECT Name FROM T WHERE ID = 41", Conn())[0]["Name"]);
    }

    [Fact]
    public void InputTextTrimsCutsAndEncodes()
    {
        // Trimming gives <a>'"bc and cutting to six gives <a>'"b; the expected result encodes <, >
        // and the double quote and turns the apostrophe into a space.
        Assert.Equal("&lt;a&gt; &quot;b", DBClass.InputText("  <a>'\"bc  ", 6));
        Assert.Equal("", DBClass.InputText(null, 6));
    }
}
