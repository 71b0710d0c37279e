/*
 * Drives the example's HTML import wizard from start to finish on Ui's single UI thread, then
 * checks what it wrote to disk and what the editor has open. Most tests go through Import, which
 * builds three fixed steps for the info, source files and finish pages and then appends the test's
 * own steps for the dialogs the import raises. Accept and stopsAfterReport build such steps; each
 * returns false until its dialog or message appears, so Ui.Drive retries it. NewProject and BindTo
 * return fillers that type into the info page's controls by name. Every test makes fresh temp
 * folders and reads the results back after Ui.Run returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using ImportExample;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using Xunit;

namespace ImportKit.Tests
{
    /// <summary>The wizard's jobs, run through the example as a user clicks through them.</summary>
    public class ImportWizardTests
    {
        /// <summary>
        /// Runs the HTML wizard: fill the info page, add the files (and a folder), Finish, then the
        /// given steps for the dialogs of the import.
        /// </summary>
        static ExampleImportWizard Import(Action<Dialog> fillInfo, string[] files, string folder, bool finishEnabledBeforeFill, params Func<bool>[] afterFinish)
        {
            // Assigned inside the UI-thread lambda and read only after Ui.Run has waited for that
            // lambda to end, so the caller gets the wizard that actually ran.
            ExampleImportWizard wizard = null;
            Ui.Run(() =>
            {
                // Built inside Ui.Run, after Run has installed a new host application and editor,
                // so the wizard works against that editor on the UI thread.
                wizard = new ExampleImportWizard(ImportTypes.Html);
                List<Func<bool>> steps = new List<Func<bool>>
                {
                    () =>
                    {
                        // Checks Finish before any field is filled; every call here passes false,
                        // so an empty info page must not allow Finish.
                        Assert.Equal(finishEnabledBeforeFill, Ui.Find<Button>(wizard, "mFinish").Enabled);
                        fillInfo(wizard.CurrentPage);
                        // Ui.Click posts the click with BeginInvoke, so the page changes after
                        // this step returns, and the next step, run on a later 50 ms tick, finds
                        // the source files page.
                        Ui.Click(wizard, "mNext");
                        return true;
                    },
                    () =>
                    {
                        // Queued before the click so the fake file dialog that mPickSource opens
                        // returns these paths; with the queue empty it would return Cancel and add
                        // nothing.
                        FakeFileDialog.Answers.Enqueue(files);
                        Ui.Click(wizard.CurrentPage, "mPickSource");
                        // A null folder skips the folder pick, so only the picked files are
                        // listed.
                        if (folder != null)
                        {
                            FakeFileDialog.Answers.Enqueue(new[] { folder });
                            Ui.Click(wizard.CurrentPage, "mPickFolder");
                        }
                        Ui.Click(wizard, "mNext");
                        return true;
                    },
                    () =>
                    {
                        // On the finish note page Next is disabled because there is no later page,
                        // and Finish is relabelled Import.
                        Assert.Contains("The HTML Import wizard is ready", Ui.Find<Label>(wizard.CurrentPage, "label1").Text);
                        Assert.False(Ui.Find<Button>(wizard, "mNext").Enabled);
                        Assert.Equal("Import", Ui.Find<Button>(wizard, "mFinish").Text);
                        Ui.Click(wizard, "mFinish");
                        return true;
                    },
                };
                // Steps after Finish answer the dialogs the import raises, such as the
                // ResultDialog, and run in the order given.
                steps.AddRange(afterFinish);
                // Drive rethrows with the step number if a step throws or stays false for 60
                // seconds, and asserts that every step ran, so a dialog that never appears fails
                // the test.
                Assert.Equal(DialogResult.OK, Ui.Drive(() => wizard.Run(null), steps.ToArray()));
            });
            return wizard;
        }

        /// <summary>
        /// Returns a step that finds the newest visible form of type T and clicks the named button,
        /// mOK by default; while no such form is shown it returns false and Drive tries again on
        /// the next tick.
        /// </summary>
        static Func<bool> Accept<T>(string button = "mOK") where T : Form
        {
            return () =>
            {
                T dialog = Ui.Top<T>();
                if (dialog == null) return false;
                Ui.Click(dialog, button);
                return true;
            };
        }

        /// <summary>
        /// Returns a filler that types the project name and folder into the controls bound to those
        /// attributes, then runs more, if given, for extra settings such as a primary target or a
        /// source control binding.
        /// </summary>
        static Action<Dialog> NewProject(string name, string folder, Action<Dialog> more = null)
        {
            return page =>
            {
                Ui.Type(page, "sync_attribute_ProjectName", name);
                Ui.Type(page, "sync_attribute_ProjectFolder", folder);
                more?.Invoke(page);
            };
        }

        /// <summary>
        /// The project the editor has open after the import; the cast assumes it is a
        /// CatapultProject.
        /// </summary>
        static CatapultProject CurrentProject()
        {
            return (CatapultProject)TELTATRO.AppKit.Application.Shared.PrimaryEditor.GetCurrentProject();
        }

        [Fact]
        public void HtmlImportMakesAndOpensANewProject()
        {
            string sources = Ui.NewFolder();
            string a = Ui.Write(sources, "a.htm", "<html><body>A</body></html>");
            string b = Ui.Write(sources, "b.htm", "<html><body>B</body></html>");
            Ui.Write(sources, "sub/c.html", "<html><body>C</body></html>");
            string projects = Ui.NewFolder();

            // The folder path ends in a separator, which marks list entries as folders; c.html
            // inside it must end up in Content beside the two picked files.
            ExampleImportWizard wizard = Import(NewProject("Demo", projects), new[] { a, b }, Path.Combine(sources, "sub") + Path.DirectorySeparatorChar,
                false, Accept<ResultDialog>());

            // The new project gets a folder named after the project under the chosen folder,
            // holding Demo.flprj.
            string folder = Path.Combine(projects, "Demo");
            string projectFile = Path.Combine(folder, "Demo.flprj");
            Assert.Equal(projectFile, wizard.NewProjectFileUrl.ToString());
            Assert.Equal(new[] { "a.htm", "b.htm", "c.html" },
                Directory.GetFiles(Path.Combine(folder, "Content")).Select(Path.GetFileName).OrderBy(n => n));
            // A new HTML project gets one HTML5 target and one Standard skin in Project, and two
            // stylesheets in Content.
            Assert.Equal(new[] { "HTML5.fltar" }, Directory.GetFiles(Path.Combine(folder, "Project", "Targets")).Select(Path.GetFileName));
            Assert.Equal(new[] { "Standard.flskn" }, Directory.GetFiles(Path.Combine(folder, "Project", "Skins")).Select(Path.GetFileName));
            Assert.Equal(new[] { "Modern.css", "Styles.css" },
                Directory.GetFiles(Path.Combine(folder, "Content", "Resources", "Stylesheets")).Select(Path.GetFileName).OrderBy(n => n));
            // The project has exactly one user file, and it names the HTML5 target as primary by a
            // path relative to the project folder.
            string userFile = Directory.GetFiles(Path.Combine(folder, "Project", "Users")).Single();
            Assert.Equal(Path.Combine("Project", "Targets", "HTML5.fltar"), (string)XDocument.Load(userFile).Root.Attribute("PrimaryTarget"));
            // The import also opened the new project in the editor.
            Assert.Equal(projectFile, CurrentProject().SourceUrl.ToString());
        }

        [Fact]
        public void ImportIntoAnExistingProjectKeepsTheFilesLeftUnchecked()
        {
            string project = Ui.NewFolder();
            // Makes an existing project from the host's empty template, with a.htm and b.htm
            // already in its Content folder.
            Ui.ProjectFile(project, "Manual");
            Ui.Write(project, "Content/a.htm", "OLD A");
            Ui.Write(project, "Content/b.htm", "OLD B");
            string sources = Ui.NewFolder();
            // c.htm has no existing copy, so only a.htm and b.htm clash with the project's
            // content.
            string[] files = { Ui.Write(sources, "a.htm", "NEW A"), Ui.Write(sources, "b.htm", "NEW B"), Ui.Write(sources, "c.htm", "NEW C") };

            ExampleImportWizard wizard = Import(page =>
                {
                    // Chooses an existing project and passes its folder without the trailing
                    // separator that Ui.NewFolder adds.
                    Ui.Find<RadioButton>(page, "mExistingProject").Checked = true;
                    NewProject("Manual", project.TrimEnd(Path.DirectorySeparatorChar))(page);
                }, files, null, false,
                Accept<ResultDialog>(),
                () =>
                {
                    // Runs after the ResultDialog step and returns false until the confirm dialog
                    // listing the files that would be overwritten is shown.
                    ConfirmDeleteDialog confirm = Ui.Top<ConfirmDeleteDialog>();
                    if (confirm == null) return false;
                    DataGridView grid = Ui.Find<DataGridView>(confirm, "mTable");
                    Assert.Equal(new[] { "a.htm", "b.htm" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["File"].Value).OrderBy(n => n));
                    // Only b.htm is ticked for overwrite, so a.htm keeps its old text while b.htm
                    // and the clash-free c.htm get the new text.
                    grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["File"].Value == "b.htm").Cells["Overwrite"].Value = true;
                    Ui.Click(confirm, "mOK");
                    return true;
                });

            // NewProjectFileUrl points at the existing project file even though no project was
            // created.
            Assert.Equal(Path.Combine(project, "Manual.flprj"), wizard.NewProjectFileUrl.ToString());
            Assert.Equal("OLD A", File.ReadAllText(Path.Combine(project, "Content", "a.htm")));
            Assert.Equal("NEW B", File.ReadAllText(Path.Combine(project, "Content", "b.htm")));
            Assert.Equal("NEW C", File.ReadAllText(Path.Combine(project, "Content", "c.htm")));
        }

        [Fact]
        public void APrimaryTargetThatCantBeLoadedStillMakesTheProject()
        {
            string projects = Ui.NewFolder();
            string source = Ui.Write(Ui.NewFolder(), "a.htm", "A");

            // Writes the primary target straight into the root dialog's property bag, bypassing
            // the info page's controls, and points it at a target file that does not exist.
            Import(NewProject("Untargeted", projects, page => page.RootDialog.PropertyBag["attribute_PrimaryTarget"] = "Project/Targets/Missing.fltar"),
                new[] { source }, null, false, Accept<ResultDialog>());

            // No message box was shown, and the project still gets a stylesheet, though only
            // Styles.css, while the HTML5-targeted project in the first test also gets Modern.css.
            Assert.Empty(Ui.Messages);
            Assert.Equal(new[] { "Styles.css" },
                Directory.GetFiles(Path.Combine(projects, "Untargeted", "Content", "Resources", "Stylesheets")).Select(Path.GetFileName));
        }

        [Fact]
        public void AProjectThatCantBeOpenedOrMadeStopsTheImport()
        {
            string broken = Ui.NewFolder();
            // A project file whose content is not a valid project, so opening it as an existing
            // project fails.
            Ui.Write(broken, "Manual.flprj", "not a project");
            string source = Ui.Write(Ui.NewFolder(), "a.htm", "A");
            string projects = Ui.NewFolder();
            Ui.Run(() =>
            {
                ExampleImportWizard wizard = new ExampleImportWizard(ImportTypes.Html);
                // The failure is reported, and no import runs on a project left from before it.
                Func<int, Func<bool>> stopsAfterReport = count => () =>
                {
                    // Waits until at least count messages exist, so the second use waits for the
                    // second failure's report instead of re-reading the first.
                    if (Ui.Messages.Count < count) return false;
                    Assert.StartsWith("Failed to create new project", Ui.Messages.Last());
                    // No progress or result dialog is open, which shows the import did not start
                    // after the failure.
                    Assert.Null(Ui.Top<ImportProgressDialog>());
                    Assert.Null(Ui.Top<ResultDialog>());
                    return true;
                };
                // Cancel is expected because, after two failed attempts and one success, the
                // session ends with mCancel.
                Assert.Equal(DialogResult.Cancel, Ui.Drive(() => wizard.Run(null),
                    () =>
                    {
                        // Points the wizard at the broken project as an existing project, so
                        // Finish reports a failure.
                        Ui.Find<RadioButton>(wizard.CurrentPage, "mExistingProject").Checked = true;
                        NewProject("Manual", broken.TrimEnd(Path.DirectorySeparatorChar))(wizard.CurrentPage);
                        Ui.Click(wizard, "mNext");
                        return true;
                    },
                    () => { FakeFileDialog.Answers.Enqueue(new[] { source }); Ui.Click(wizard.CurrentPage, "mPickSource"); Ui.Click(wizard, "mFinish"); return true; },
                    stopsAfterReport(1),
                    () => { Ui.Click(wizard, "mBack"); return true; },
                    () =>
                    {
                        // Back on the info page, switches to a new project so this Finish
                        // succeeds; the ResultDialog it brings is dismissed with its mCancel
                        // button.
                        Ui.Find<RadioButton>(wizard.CurrentPage, "mNewProject").Checked = true;
                        NewProject("Retry", projects)(wizard.CurrentPage);
                        Ui.Click(wizard, "mFinish");
                        return true;
                    },
                    Accept<ResultDialog>("mCancel"),
                    () => { Ui.Type(wizard.CurrentPage, "sync_attribute_ProjectName", new string('N', 300)); Ui.Click(wizard, "mFinish"); return true; },
                    stopsAfterReport(2),
                    () => { Ui.Click(wizard, "mCancel"); return true; }));
            });
            // The broken project file is left unchanged and no Content folder appears beside it.
            Assert.Equal("not a project", File.ReadAllText(Path.Combine(broken, "Manual.flprj")));
            Assert.False(Directory.Exists(Path.Combine(broken, "Content")));
        }

        /// <summary>An importer that fails with an error of its own.</summary>
        class FailingImportWizard : ExampleImportWizard
        {
            public FailingImportWizard() : base(ImportTypes.Html) { }
            /// <summary>
            /// Every import this wizard runs uses FailingController, whose ImportAsync throws an
            /// IOException.
            /// </summary>
            public override TELTATRO.CommonInterfacesKit.IImporterController CreateImporterController(Control refc) { return new FailingController(); }
        }

        class FailingController : ExampleImportController
        {
            public FailingController() : base(ImportTypes.Html, null) { }
            /// <summary>
            /// Throws directly instead of returning a faulted task, so the exception surfaces at
            /// the call itself.
            /// </summary>
            public override Task<bool> ImportAsync() { throw new IOException("The disk is full."); }
        }

        [Fact]
        public void AnImporterThatThrowsLeavesTheEditorWatchingFiles()
        {
            string projects = Ui.NewFolder();
            string source = Ui.Write(Ui.NewFolder(), "a.htm", "A");
            Ui.Run(() =>
            {
                FailingImportWizard wizard = new FailingImportWizard();
                // Taken before the run; the final step asserts its DisableFileSystemEvents count
                // is back at 0 after the failure.
                Editor editor = TELTATRO.AppKit.Application.Shared.PrimaryEditor;
                Assert.Equal(DialogResult.Cancel, Ui.Drive(() => wizard.Run(null),
                    () => { NewProject("Failing", projects)(wizard.CurrentPage); Ui.Click(wizard, "mNext"); return true; },
                    () => { FakeFileDialog.Answers.Enqueue(new[] { source }); Ui.Click(wizard.CurrentPage, "mPickSource"); Ui.Click(wizard, "mFinish"); return true; },
                    () => { Assert.Equal(0, editor.DisableFileSystemEvents); Ui.Click(wizard, "mCancel"); return true; }));
            });
        }

        [Fact]
        public void NewProjectIsBoundToSourceControlAfterTheImport()
        {
            // A plain temp folder is typed in as the Subversion database path.
            string database = Ui.NewFolder();
            string projects = Ui.NewFolder();
            string source = Ui.Write(Ui.NewFolder(), "a.htm", "A");

            Import(NewProject("Bound", projects, BindTo(database)), new[] { source }, null, false, Accept<ResultDialog>());

            string folder = Path.Combine(projects, "Bound");
            XElement root = XDocument.Load(Path.Combine(folder, "Bound.flprj")).Root;
            // The project file records the binding settings typed by BindTo, as attributes on its
            // root.
            Assert.Equal("true", (string)root.Attribute("SourceControlBound"));
            Assert.Equal(database, (string)root.Attribute("SourceControlDatabase"));
            Assert.Equal("Projects/Bound", (string)root.Attribute("SourceControlDatabaseRoot"));
            Assert.Equal("Subversion", (string)root.Attribute("SourceControlProviderType"));
            // The project is added under the database root Projects/Bound with its project file
            // and content, but its Project/Users folder exists only in the local project.
            string added = Path.Combine(database, "Projects", "Bound");
            Assert.True(File.Exists(Path.Combine(added, "Bound.flprj")));
            Assert.True(File.Exists(Path.Combine(added, "Content", "a.htm")));
            Assert.True(Directory.Exists(Path.Combine(folder, "Project", "Users")));
            Assert.False(Directory.Exists(Path.Combine(added, "Project", "Users")));
        }

        [Fact]
        public void ADatabaseThatCantBeReachedLeavesTheProjectUnbound()
        {
            string projects = Ui.NewFolder();
            string source = Ui.Write(Ui.NewFolder(), "a.htm", "A");
            StringWriter log = new StringWriter();
            // Console.Error is redirected to capture the connection failure report, and restored
            // in finally even if the import throws.
            TextWriter console = Console.Error;
            Console.SetError(log);
            try
            {
                // The database path points at a folder that was never created.
                Import(NewProject("Unbound", projects, BindTo(Path.Combine(projects, "missing"))), new[] { source }, null, false, Accept<ResultDialog>());
            }
            finally { Console.SetError(console); }

            Assert.Contains("Failed to connect to source control.", log.ToString());
            // The import still completes, but the project file carries no SourceControlBound
            // attribute.
            Assert.Null(XDocument.Load(Path.Combine(projects, "Unbound", "Unbound.flprj")).Root.Attribute("SourceControlBound"));
        }

        [Fact]
        public void NewProjectWizardMakesTheProjectThroughAnImport()
        {
            string sources = Ui.NewFolder();
            string[] files = { Ui.Write(sources, "a.htm", "A"), Ui.Write(sources, "b.htm", "B") };
            string projects = Ui.NewFolder();
            ExampleImportWizard html = null;
            Ui.Run(() =>
            {
                // The new project wizard hosts the import wizards: an HTML one that works and a
                // DITA one that reports its program missing.
                NewProjectWizardDialog wizard = new NewProjectWizardDialog();
                wizard.AddImport(ImportTypes.Html, html = new ExampleImportWizard(ImportTypes.Html));
                wizard.AddImport(ImportTypes.Dita, new WizardPageTests.NoProgramWizard(ImportTypes.Dita));
                Button finish = Ui.Find<Button>(wizard, "mFinish");
                // Picks an import type by setting the combo box's selected item to the type
                // string.
                Action<string> choose = type => Ui.Find<ComboBox>(wizard.CurrentPage, "mImportType").SelectedItem = type;
                Assert.Equal(DialogResult.OK, Ui.Drive(() => wizard.Run(null),
                    () => { Ui.Type(wizard.CurrentPage, "sync_attribute_Folder", projects); Ui.Click(wizard, "mNext"); return true; },
                    () => { choose(ImportTypes.Dita); Ui.Click(wizard, "mNext"); return true; },
                    () =>
                    {
                        // The DITA import's program is missing: its source files page returns to SelectImport.
                        Assert.Same(wizard.FindPage("SelectImport"), wizard.CurrentPage);
                        choose(ImportTypes.Html);
                        Ui.Click(wizard, "mNext");
                        return true;
                    },
                    () =>
                    {
                        // The HTML source files page comes up with no files yet, so Finish is
                        // disabled.
                        Assert.IsType<ImportSelectSourceFilesDialogPage>(wizard.CurrentPage);
                        Assert.False(finish.Enabled);
                        // Two Backs reach the page with the Name field; the next step types the
                        // name and clicks Next twice to return to the source files page.
                        Ui.Click(wizard, "mBack");
                        Ui.Click(wizard, "mBack");
                        return true;
                    },
                    () => { Ui.Type(wizard.CurrentPage, "sync_attribute_Name", "Nested"); Ui.Click(wizard, "mNext"); Ui.Click(wizard, "mNext"); return true; },
                    () => { FakeFileDialog.Answers.Enqueue(files); Ui.Click(wizard.CurrentPage, "mPickSource"); Ui.Click(wizard, "mNext"); return true; },
                    () =>
                    {
                        // The finish note page follows the source files page, and here Finish is
                        // enabled and labelled Import.
                        Assert.IsType<ImportFinishNoteDialogPage>(wizard.CurrentPage);
                        Assert.True(finish.Enabled);
                        Assert.Equal("Import", finish.Text);
                        Ui.Click(wizard, "mFinish");
                        return true;
                    },
                    Accept<ResultDialog>()));
            });

            // The project lands in a folder named Nested under the folder typed on the first page.
            string projectFile = Path.Combine(projects, "Nested", "Nested.flprj");
            Assert.Equal(projectFile, html.NewProjectFileUrl.ToString());
            Assert.Equal(new[] { "a.htm", "b.htm" }, Directory.GetFiles(Path.Combine(projects, "Nested", "Content")).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(projectFile, CurrentProject().SourceUrl.ToString());
        }

        /// <summary>
        /// Returns a filler that ticks the binding box and types the provider, database and root;
        /// the root is always Projects/Bound, whatever the project is named.
        /// </summary>
        static Action<Dialog> BindTo(string database)
        {
            return page =>
            {
                Ui.Find<CheckBox>(page, "sync_BindToSourceControl").Checked = true;
                Ui.Type(page, "sync_attribute_SourceControlProviderType", "Subversion");
                Ui.Type(page, "sync_attribute_SourceControlDatabase", database);
                Ui.Type(page, "sync_attribute_SourceControlDatabaseRoot", "Projects/Bound");
            };
        }
    }
}
