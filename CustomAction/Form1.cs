using System.Configuration.Install;
using System.Windows.Forms;

namespace CustomWindow
{
    /// <summary>
    /// The dialog shown by the installer; setup goes on once the user presses OK.
    /// </summary>
    public partial class Form1 : Form
    {
        // Mono's installutil hands the installer a null context, so it is only kept, never read.
        private InstallContext context;

        public Form1(InstallContext context)
        {
            InitializeComponent();
            this.context = context;
        }
    }
}
