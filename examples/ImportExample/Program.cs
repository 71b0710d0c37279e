using System;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using Editor = TELTATRO.AppKit.Editor;

namespace ImportExample
{
    /// <summary>
    /// The calling application's part: start the host, then run the import wizard for the type
    /// named on the command line ("HTML" by default), or with "--new-project" the host's New
    /// Project wizard, which offers the import wizard of every type.
    /// </summary>
    public static class Program
    {
        static readonly string[] sImportTypes = { ImportTypes.Html, ImportTypes.Word, ImportTypes.Frame, ImportTypes.Dita, ImportTypes.Excel };

        [STAThread]
        public static int Main(string[] args)
        {
            TELTATRO.AppKit.Application app = new TELTATRO.AppKit.Application();
            app.PrimaryEditor = new Editor();
            bool newProject = args.Length > 0 && args[0] == "--new-project";
            ExampleImportWizard[] imports = (newProject ? sImportTypes : new[] { args.Length > 0 ? args[0] : "HTML" })
                .Select(type => new ExampleImportWizard(type)).ToArray();
            using (WizardDialog wizard = newProject ? NewProjectWizard(imports) : imports[0])
            {
                DialogResult result = wizard.Run(null);
                Console.WriteLine("Import: {0}", result);
                if (result == DialogResult.OK)
                    Console.WriteLine("Project: {0}", imports.Select(i => i.NewProjectFileUrl).First(u => u != null));
                return result == DialogResult.OK ? 0 : 1;
            }
        }

        static WizardDialog NewProjectWizard(ExampleImportWizard[] imports)
        {
            NewProjectWizardDialog wizard = new NewProjectWizardDialog();
            foreach (ExampleImportWizard import in imports)
                wizard.AddImport(import.ImportType, import);
            return wizard;
        }
    }
}
