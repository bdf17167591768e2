using System;
using System.Windows.Forms;

namespace DorleRix
{
    static class Program
    {
        /// <summary>
        /// Starts the tray program with its main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DorleRix());
        }
    }
}
