using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ImportExample;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using Xunit;

namespace ImportKit.Tests
{
    public class NewProjectImportTests
    {
        [Fact]
        public void HtmlImportThroughTheWizardMakesAndOpensANewProject()
        {
            string sources = Ui.NewFolder();
            string a = Ui.Write(sources, "a.htm", "<html><body>A</body></html>");
            string b = Ui.Write(sources, "b.htm", "<html><body>B</body></html>");
            Ui.Write(sources, "sub/c.html", "<html><body>C</body></html>");
            string projects = Ui.NewFolder();
            bool finishWithoutName = true;
            ExampleImportWizard wizard = null;

            Ui.Run(() =>
            {
                wizard = new ExampleImportWizard(ImportTypes.Html);
                DialogResult result = Ui.Drive(() => wizard.Run(null),
                    () =>
                    {
                        finishWithoutName = Ui.Find<Button>(wizard, "mFinish").Enabled;
                        Ui.Type(wizard.CurrentPage, "sync_attribute_ProjectName", "Demo");
                        Ui.Type(wizard.CurrentPage, "sync_attribute_ProjectFolder", projects);
                        Ui.Click(wizard, "mNext");
                        return true;
                    },
                    () =>
                    {
                        FakeFileDialog.Answers.Enqueue(new[] { a, b });
                        Ui.Click(wizard.CurrentPage, "mPickSource");
                        FakeFileDialog.Answers.Enqueue(new[] { Path.Combine(sources, "sub") + Path.DirectorySeparatorChar });
                        Ui.Click(wizard.CurrentPage, "mPickFolder");
                        Ui.Click(wizard, "mNext");
                        return true;
                    },
                    () =>
                    {
                        Assert.Equal("Import", Ui.Find<Button>(wizard, "mFinish").Text);
                        Ui.Click(wizard, "mFinish");
                        return true;
                    },
                    () =>
                    {
                        ResultDialog review = Ui.Top<ResultDialog>();
                        if (review == null) return false;
                        Ui.Click(review, "mOK");
                        return true;
                    });
                Assert.Equal(DialogResult.OK, result);
            });

            Assert.False(finishWithoutName);
            string folder = Path.Combine(projects, "Demo");
            string projectFile = Path.Combine(folder, "Demo.flprj");
            Assert.Equal(projectFile, wizard.NewProjectFileUrl.ToString());
            Assert.Equal(new[] { "a.htm", "b.htm", "c.html" },
                Directory.GetFiles(Path.Combine(folder, "Content")).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "HTML5.fltar" }, Directory.GetFiles(Path.Combine(folder, "Project", "Targets")).Select(Path.GetFileName));
            Assert.Equal(new[] { "Standard.flskn" }, Directory.GetFiles(Path.Combine(folder, "Project", "Skins")).Select(Path.GetFileName));
            Assert.Equal(new[] { "Modern.css", "Styles.css" },
                Directory.GetFiles(Path.Combine(folder, "Content", "Resources", "Stylesheets")).Select(Path.GetFileName).OrderBy(n => n));
            string userFile = Directory.GetFiles(Path.Combine(folder, "Project", "Users")).Single();
            Assert.Equal(Path.Combine("Project", "Targets", "HTML5.fltar"), (string)XDocument.Load(userFile).Root.Attribute("PrimaryTarget"));
            CatapultProject opened = (CatapultProject)TELTATRO.AppKit.Application.Shared.PrimaryEditor.GetCurrentProject();
            Assert.Equal(projectFile, opened.SourceUrl.ToString());
        }
    }
}
