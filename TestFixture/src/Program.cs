using System;
using System.Windows.Forms;

namespace TestFixture
{
    static class Program
    {
        /// <summary>
        /// The main form, which the tabs reach for the navigator and the video tiles.
        /// </summary>
        public static FormMain FormMain;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            FormMain = new FormMain();
            Application.Run(FormMain);
        }
    }
}
