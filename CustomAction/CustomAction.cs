/*
 * Installer that shows a modal Form1, given the install context, before running the standard
 * install steps.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Windows.Forms;
using CustomWindow;

namespace CustomAction
{
    [RunInstaller(true)]
    public class  CustomAction : Installer
    {
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            Form1 formdialog = new Form1(this.Context);

            // Blocks until the form closes, so base.Install waits for the dialog.
            formdialog.ShowDialog();

            base.Install(stateSaver);
        }
    }

    
}
