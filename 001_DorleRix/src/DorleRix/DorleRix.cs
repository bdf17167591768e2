using System;
using System.Windows.Forms;

namespace DorleRix
{
    /// <summary>
    /// The main window and its tray icon. CoreProvider writes the upload status into
    /// noImageToolStripMenuItem.
    /// </summary>
    public partial class DorleRix : Form
    {
        public DorleRix()
        {
            InitializeComponent();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
    }
}
