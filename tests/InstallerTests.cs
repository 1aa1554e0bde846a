/*
 * Runs Install with an empty state on an STA thread, polls Application.OpenForms for up to 30
 * seconds until the Form1 dialog shows, checks Install is still blocked, then presses the dialog's
 * accept button and expects Install to return.
 */
using System.Collections;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class InstallerTests
{
    [Fact]
    public void InstallWaitsForTheDialogsOkButton()
    {
        // As installutil does: no context, Install on its own thread.
        var installer = new CustomAction.CustomAction();
        var install = new Thread(() => installer.Install(new Hashtable()));
        install.SetApartmentState(ApartmentState.STA);
        install.Start();

        Form dialog = null;
        for (int i = 0; i < 300 && dialog == null; i++)
        {
            Thread.Sleep(100);
            dialog = Application.OpenForms.OfType<CustomWindow.Form1>().FirstOrDefault(f => f.Visible);
        }
        Assert.NotNull(dialog);
        Assert.False(install.Join(500));

        // Invoke runs the click on the dialog's own UI thread.
        dialog.Invoke(new MethodInvoker(() => ((Button)dialog.AcceptButton).PerformClick()));
        Assert.True(install.Join(10000));
    }
}
