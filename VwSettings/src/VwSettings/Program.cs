namespace VwSettings
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Tvn40 Xml Configuration Tool entry point
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
