/*
 * Starts the site's serve.sh on a free loopback port, waits for the contact page, then posts its
 * form twice through one WebClient: once to check that the visitor's row lands in the User table,
 * read back through DBClass, and once after renaming that table so the insert cannot succeed, to
 * check that the page reports failure and keeps the typed name. The finally block renames the
 * table back, deletes the row, stops the server and removes the database file if this run created
 * it.
 */
extern alias site;
using System;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using site::MySite.page;
using site::System.Data.OleDb;
using Xunit;

public class ContactPageTests
{
    [Fact]
    public void VisitorsMessageIsSavedOrKeptForARetry()
    {
        string root = AppDomain.CurrentDomain.BaseDirectory;
        // Walks up from the test's output folder until a directory holding MySite is found.
        while (!Directory.Exists(Path.Combine(root, "MySite")))
            root = Path.GetDirectoryName(root);
        string site = Path.Combine(root, "MySite");
        string mdb = Path.Combine(site, "App_Data", "Telvevan.mdb");
        // Remembered so cleanup deletes the database only when the run created it.
        bool hadDatabase = File.Exists(mdb);

        // Port 0 lets the OS choose a free port; the listener is stopped at once so the server can
        // bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string url = "http://127.0.0.1:" + port + "/page/contact.aspx";
        var serve = Process.Start(new ProcessStartInfo("bash", Path.Combine(site, "serve.sh") + " " + port) { UseShellExecute = false });

        var db = new DBClass();
        Func<OleDbConnection> conn = () => new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdb);
        string name = "visitor-" + Guid.NewGuid().ToString("N");
        try
        {
            var web = new WebClient { Encoding = Encoding.UTF8 };
            string page = null;
            // Polls up to 180 times, sleeping one second after each failed request, while the
            // server starts.
            for (int i = 0; i < 180 && page == null; i++)
            {
                try { page = web.DownloadString(url); }
                catch (WebException) { Thread.Sleep(1000); }
            }
            Assert.NotNull(page);

            // The hidden view-state and event-validation values are copied from the fetched page
            // so ASP.NET accepts the postback; btnSave names the button pressed.
            var form = new NameValueCollection
            {
                { "__VIEWSTATE", Regex.Match(page, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value },
                { "__EVENTVALIDATION", Regex.Match(page, "id=\"__EVENTVALIDATION\" value=\"([^\"]*)\"").Groups[1].Value },
                { "txtUserName", name }, { "txtPhone", "13800000000" }, { "txtEmail", "visitor@example.com" },
                { "txtQQ", "10001" }, { "txtOpinions", "很好" }, { "btnSave", "提交" },
            };
            Func<string> post = () => Encoding.UTF8.GetString(web.UploadValues(url, form));

            page = post();
            Assert.Contains("alert('提交成功，感谢你的光临！');", page);
            // After a successful save the page is expected not to echo the name back.
            Assert.DoesNotContain(name, page);
            var rows = db.GetDataSet("SELECT UserName,Phone,Email,QQ,Opinions FROM [User]", conn()).Tables[0].Rows;
            // Single also fails if the unique name was saved twice.
            var row = rows.Cast<DataRow>().Single(r => (string)r[0] == name);
            Assert.Equal(new object[] { name, "13800000000", "visitor@example.com", "10001", "很好" }, row.ItemArray);

            // Renaming keeps the saved row but makes the next insert fail; the page is then
            // expected to put the name back into its input's value.
            Assert.True(db.execute_SQL("ALTER TABLE [User] RENAME TO UserHeld", conn()));
            page = post();
            Assert.Contains("alert('提交失败，请重新提交！');", page);
            Assert.Contains("value=\"" + name + "\"", page);
        }
        finally
        {
            db.execute_SQL("ALTER TABLE UserHeld RENAME TO [User]", conn());
            // The value binds to the ? by position, since the parameter collection ignores the
            // name.
            db.DBCmd.Parameters.AddWithValue("@UserName", name);
            db.execute_SQL("DELETE FROM [User] WHERE UserName = ?", conn());
            // Sends SIGTERM to the bash process, then waits up to 30 seconds for it to exit.
            Process.Start("kill", "-TERM " + serve.Id).WaitForExit();
            serve.WaitForExit(30000);
            if (!hadDatabase)
                File.Delete(mdb);
        }
    }
}
