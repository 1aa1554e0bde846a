/*
 * Saves the contact form: the save button inserts the visitor's entries as one row through DBClass
 * and reports the outcome with a browser alert.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;

namespace MySite.page
{
    public partial class Contact : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            OleDbConnection DBConn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Server.MapPath("..\\App_Data\\Telvevan.mdb"));
            DBClass dbc = new DBClass();
            ArrayList al = new ArrayList();
            al.Clear();
            // OLE DB binds the ? placeholders by position and ignores the @ names, so the
            // AddWithValue calls must stay in column order; the timestamp is embedded as text in
            // the server's date format.
            al.Add("INSERT INTO [User] ([UserName],Phone,QQ,Email,Opinions,CreateDateTime) VALUES (?,?,?,?,?,'" + DateTime.Now.ToString() + "')");
            dbc.DBCmd.Parameters.AddWithValue("@UserName", txtUserName.Text);
            dbc.DBCmd.Parameters.AddWithValue("@Phone", txtPhone.Text);
            dbc.DBCmd.Parameters.AddWithValue("@QQ", txtQQ.Text);
            dbc.DBCmd.Parameters.AddWithValue("@Email", txtEmail.Text);
            dbc.DBCmd.Parameters.AddWithValue("@Opinions", txtOpinions.Text);
            if (dbc.ExcuteSQL(al, DBConn))
            {
                // The script key is the current time with its colons replaced by spaces. The
                // fields are cleared only on success, so a failed entry can be submitted again.
                Page.ClientScript.RegisterStartupScript(this.Page.GetType(), DateTime.Now.ToString().Replace(":", " "), "alert('提交成功，感谢你的光临！');", true);
                txtEmail.Text = "";
                txtOpinions.Text = "";
                txtPhone.Text = "";
                txtQQ.Text = "";
                txtUserName.Text = "";
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.Page.GetType(), DateTime.Now.ToString().Replace(":", " "), "alert('提交失败，请重新提交！');", true);
            }
        }
    }
}
