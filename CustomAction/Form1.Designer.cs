namespace CustomWindow
{
    partial class Form1
    {
        private System.Windows.Forms.Label lblMessage;

        private System.Windows.Forms.Button btnOK;

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // lblMessage
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(12, 20);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Text = "请按“确定”继续安装。";
            // btnOK
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(110, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "确定";
            // Form1
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(300, 100);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnOK);
            this.Name = "Form1";
            this.Text = "安装";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
