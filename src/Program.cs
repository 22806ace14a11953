using System;
using System.Windows.Forms;
using BUS;

namespace GUI
{
    static class Program
    {
        /// <summary>
        /// GUI.exe &lt;training name&gt; opens that training; GUI.exe alone opens the tests.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0)
            {
                ProgramInfo.LoadTrainInfo(args[0]);
                Application.Run(new TrainingForm());
            }
            else
            {
                Application.Run(new TestGUI());
            }
        }
    }
}
