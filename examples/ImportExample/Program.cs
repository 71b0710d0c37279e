using System;
using System.Windows.Forms;
using Editor = TELTATRO.AppKit.Editor;

namespace ImportExample
{
    /// <summary>
    /// The calling application's part: start the host, then run the import wizard for the type
    /// named on the command line ("HTML" by default).
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            TELTATRO.AppKit.Application app = new TELTATRO.AppKit.Application();
            app.PrimaryEditor = new Editor();
            using (ExampleImportWizard wizard = new ExampleImportWizard(args.Length > 0 ? args[0] : "HTML"))
            {
                DialogResult result = wizard.Run(null);
                Console.WriteLine("Import: {0}", result);
                if (result == DialogResult.OK)
                    Console.WriteLine("Project: {0}", wizard.NewProjectFileUrl);
                return result == DialogResult.OK ? 0 : 1;
            }
        }
    }
}
