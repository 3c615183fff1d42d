#region

using System;
using System.Windows.Forms;

#endregion

namespace PrerequisiteCheck
{
    internal static class Program
    {
        /// <summary>
        /// The dialog is the program's own main window: OK ends the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.Run(new Main());
        }
    }
}
