/*
 * Exercises the import dialogs: the progress dialog running a ScriptedImporter whose Body each
 * test supplies, the result dialog that lists imported files and previews them beside their
 * originals, and the dialog that asks which existing files to overwrite. Each test builds its
 * dialog inside Ui.Run and hands Ui.Drive a function that shows it plus a list of steps. Each step
 * returns false while the dialog is not yet in the state it checks, and true once it has acted.
 * Values read inside steps are copied into captured locals so they can be returned or checked
 * after the dialog has closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ImportExample;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.HtmlConversionKit;
using Xunit;

namespace ImportKit.Tests
{
    /// <summary>An importer that runs what the test gives it.</summary>
    class ScriptedImporter : ImporterBase
    {
        /// <summary>
        /// ImportAsync hands the importer itself to Body and returns Body's task, so the test
        /// decides what is logged, whether Failed is set, and how and when the task ends.
        /// </summary>
        public Func<ScriptedImporter, Task> Body { get; set; }
        public override Task ImportAsync() { return Body(this); }
    }

    /// <summary>The progress, review and overwrite dialogs of an import.</summary>
    public class ImportDialogTests
    {
        /// <summary>
        /// The progress dialog's log, read from its mOutput text box.
        /// </summary>
        static string Output(Form dialog) { return Ui.Find<TextBox>(dialog, "mOutput").Text; }

        /// <summary>Runs the progress dialog over the importer; the steps run once the import has ended.</summary>
        static DialogResult Progress(ScriptedImporter importer, params Func<bool>[] steps)
        {
            // Ui.Run returns nothing, so the dialog result is passed out through this captured
            // local.
            DialogResult result = DialogResult.None;
            Ui.Run(() =>
            {
                ImportProgressDialog dialog = new ImportProgressDialog(ImportTypes.Html) { Importer = importer };
                result = Ui.Drive(() => dialog.Run(null), steps);
            });
            return result;
        }

        /// <summary>A failed run stays open with Save Log enabled; Close then ends it.</summary>
        static string FailedRun(Func<ScriptedImporter, Task> body)
        {
            string output = null;
            // The step waits until the failure line is logged. It checks that the dialog stayed
            // open, with Save Log on and Cancel relabelled Close, and clicking Close gives Cancel.
            Assert.Equal(DialogResult.Cancel, Progress(new ScriptedImporter { Body = body }, () =>
            {
                ImportProgressDialog dialog = Ui.Top<ImportProgressDialog>();
                if (dialog == null || !Output(dialog).Contains("Failed to import files.")) return false;
                Assert.True(Ui.Find<Button>(dialog, "mSaveLog").Enabled);
                Assert.Equal("Close", Ui.Find<Button>(dialog, "mCancel").Text);
                output = Output(dialog);
                Ui.Click(dialog, "mCancel");
                return true;
            }));
            return output;
        }

        [Fact]
        public void ProgressDialogClosesByItselfOnlyAfterACleanRun()
        {
            // Only the clean run closes by itself with OK. Setting Failed, logging an exception
            // and throwing each leave the dialog open for FailedRun to close, and the logged
            // exception's text appears in the output.
            Assert.Equal(DialogResult.OK, Progress(new ScriptedImporter { Body = async i => i.ExecContext.LogStandard("one") }));
            FailedRun(async i => i.Failed = true);
            Assert.Contains("bad entry", FailedRun(async i => i.ExecContext.LogException("bad entry")));
            // The delay makes the task fault after ImportAsync has already returned it. The
            // message is logged as an internal error of the HTML importer, not as a cancellation.
            string thrown = FailedRun(async i => { await Task.Delay(10); throw new InvalidOperationException("boom"); });
            Assert.Contains("HTML Importer (Internal Error): boom", thrown);
            Assert.DoesNotContain("Cancelled", thrown);
        }

        [Fact]
        public void CancellingTheRunLogsCancelledAndKeepsTheDialogOpen()
        {
            bool clicked = false;
            ScriptedImporter importer = new ScriptedImporter
            {
                Body = i => Task.Run(async () =>
                {
                    for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; await Task.Delay(20))
                        i.ExecContext.ThrowOnAborted();
                })
            };
            // The first step clicks Cancel as soon as the dialog exists. The second waits for
            // Cancelled in the log, checks that no failure was reported and that Save Log is on,
            // then closes with the same button.
            Assert.Equal(DialogResult.Cancel, Progress(importer,
                () =>
                {
                    ImportProgressDialog dialog = Ui.Top<ImportProgressDialog>();
                    if (dialog == null) return false;
                    Ui.Click(dialog, "mCancel");
                    return clicked = true;
                },
                () =>
                {
                    ImportProgressDialog dialog = Ui.Top<ImportProgressDialog>();
                    if (!Output(dialog).Contains("Cancelled")) return false;
                    Assert.DoesNotContain("Failed to import files.", Output(dialog));
                    Assert.True(Ui.Find<Button>(dialog, "mSaveLog").Enabled);
                    Ui.Click(dialog, "mCancel");
                    return true;
                }));
            Assert.True(clicked);
        }

        /// <summary>Fails a run, then clicks Save Log; returns the message shown and whether Save Log stayed on.</summary>
        static string SaveLog(CatapultProject project, string folder, out bool enabledAfter)
        {
            string message = null;
            bool enabled = true;
            // The importer logs one line and fails, which enables Save Log. The project may be
            // null; the test below then expects the log in a folder the user picks.
            ScriptedImporter importer = new ScriptedImporter { Project = project, Body = async i => { i.ExecContext.LogStandard("line one"); i.Failed = true; } };
            importer.SourceUrls.Add(new Url("/sources/first.htm"));
            Progress(importer,
                () =>
                {
                    ImportProgressDialog dialog = Ui.Top<ImportProgressDialog>();
                    if (dialog == null || !Ui.Find<Button>(dialog, "mSaveLog").Enabled) return false;
                    // A given folder is queued in FakeFileDialog.Answers before the click, as the
                    // folder the log is saved to.
                    if (folder != null) FakeFileDialog.Answers.Enqueue(new[] { folder });
                    Ui.Click(dialog, "mSaveLog");
                    return true;
                },
                () =>
                {
                    ImportProgressDialog dialog = Ui.Top<ImportProgressDialog>();
                    // Single also asserts that exactly one message was shown. Save Log's state is
                    // read before closing so the caller can check that one save turned it off.
                    if (Ui.Messages.Count == 0) return false;
                    message = Ui.Messages.Single();
                    enabled = Ui.Find<Button>(dialog, "mSaveLog").Enabled;
                    Ui.Click(dialog, "mCancel");
                    return true;
                });
            enabledAfter = enabled;
            return message;
        }

        [Fact]
        public void SaveLogWritesIntoTheReportsFolderOrAPickedFolder()
        {
            string projectFolder = Ui.NewFolder();
            CatapultProject project = new CatapultProject();
            project.Load(new Url(Ui.ProjectFile(projectFolder, "Log")));

            // With a project and no folder queued, the log becomes the only file in
            // Project/Reports under the project folder, named with the HTML Import prefix and the
            // .fllog extension.
            string message = SaveLog(project, null, out bool enabled);
            string log = Directory.GetFiles(Path.Combine(projectFolder, "Project", "Reports")).Single();
            Assert.StartsWith("HTML Import - ", Path.GetFileName(log));
            Assert.EndsWith(".fllog", log);
            Assert.Contains("line one", File.ReadAllText(log));
            Assert.Equal(string.Format("The new import log file \"{0}\" was saved to the Reports folder in the Project Organizer", Path.GetFileName(log)), message);
            Assert.False(enabled);

            // Without a project, the log goes to the picked folder, and the message names that
            // folder instead of the Reports folder.
            string picked = Ui.NewFolder();
            message = SaveLog(null, picked, out enabled);
            log = Directory.GetFiles(picked).Single();
            Assert.Equal(string.Format("The import log file \"{0}\" was saved to {1}.", Path.GetFileName(log), picked), message);
            Assert.False(enabled);
        }

        static void Select(DataGridView grid, string file)
        {
            // Clearing first leaves exactly one row selected; Single throws unless exactly one row
            // shows that file name.
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["File"].Value == file).Selected = true;
        }

        static string Text(Form dialog, string browser)
        {
            return Ui.Find<BrowserAndSourceComboControl>(dialog, browser).WebBrowser.DocumentText;
        }

        [Fact]
        public void ResultDialogListsTheOutputAndPreviewsConvertedAndOriginal()
        {
            // The page and the stylesheet under Content have originals outside it, linked through
            // the two maps below; the image and the .xyz file have none.
            string root = Ui.NewFolder();
            string css = Ui.Write(root, "Content/Resources/style.css", "h1 { color: red; }");
            string page = Ui.Write(root, "Content/page.htm", "<html><body><h1>Page</h1></body></html>");
            string image = Ui.Write(root, "Content/pic.png", "png");
            string data = Ui.Write(root, "Content/data.xyz", "xyz");
            string original = Ui.Write(root, "orig.htm", "<html><body>Orig</body></html>");
            string originalCss = Ui.Write(root, "orig.css", "h1 { color: blue; }");
            DataGridView grid = null;
            CheckBox showSource = null;

            ResultDialog dialog = null;
            Ui.Run(() => Assert.Equal(DialogResult.OK, Ui.Drive(() =>
                {
                    dialog = new ResultDialog
                    {
                        ImporterController = new ExampleImportController(ImportTypes.Html, null),
                        ProjectRoot = new Url(root),
                        IsHtmlConversion = true,
                        ConvertedToOriginalMap = new Dictionary<Url, Url> { { new Url(page), new Url(original) } },
                        ConvertedResourceMap = new Dictionary<Url, Url> { { new Url(css), new Url(originalCss) } }
                    };
                    dialog.OutUrls = new UrlTimeStampList();
                    dialog.OutUrls.AddRange(new[] { css, page, image, data }.Select(f => new UrlTimeStamp(new Url(f))));
                    return dialog.Run(null);
                },
                () =>
                {
                    grid = Ui.Find<DataGridView>(dialog, "mTable");
                    showSource = Ui.Find<CheckBox>(dialog, "mShowSource");
                    // Rows keep the OutUrls order and show the file name, its extension as Type,
                    // and its folder relative to ProjectRoot. page.htm starts selected, so both
                    // browsers open on the text of the converted and original pages.
                    Assert.Equal(new[] { "style.css|css|Content/Resources/", "page.htm|htm|Content/", "pic.png|png|Content/", "data.xyz|xyz|Content/" },
                        grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells["File"].Value, r.Cells["Type"].Value, r.Cells["Folder"].Value)));
                    Assert.Equal(new[] { "page.htm" }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Cells["File"].Value));
                    Assert.Equal("Page", Text(dialog, "mConvertedBrowser"));
                    Assert.Equal("Orig", Text(dialog, "mOriginalBrowser"));
                    Assert.Equal(2, Ui.Find<TabControl>(dialog, "tabControl1").TabPages.Count);
                    Assert.True(showSource.Enabled);
                    // OnClick is protected, so it is invoked through reflection; for a CheckBox
                    // with AutoCheck on, it toggles Checked as a user click would. The converted
                    // browser then shows the page's markup instead of its text.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(showSource, new object[] { EventArgs.Empty });
                    Assert.Contains("<h1>Page</h1>", Text(dialog, "mConvertedBrowser"));
                    // The stylesheet previews against its original from ConvertedResourceMap. The
                    // image turns Show Source off and disables it, and it has no original. The
                    // unknown type has no preview on either side.
                    Select(grid, "style.css");
                    Assert.Contains("color: red", Text(dialog, "mConvertedBrowser"));
                    Assert.Contains("color: blue", Text(dialog, "mOriginalBrowser"));
                    Assert.True(showSource.Enabled);
                    Select(grid, "pic.png");
                    Assert.False(showSource.Enabled || showSource.Checked);
                    Assert.Equal("Unable to load source file...", Text(dialog, "mOriginalBrowser"));
                    Select(grid, "data.xyz");
                    Assert.Equal("(no preview available)", Text(dialog, "mConvertedBrowser"));
                    Assert.Equal("(no preview available)", Text(dialog, "mOriginalBrowser"));
                    Ui.Click(dialog, "mOK");
                    return true;
                })));
        }

        [Fact]
        public void ResultDialogWithoutHtmlConversionHasNoOriginalTab()
        {
            string root = Ui.NewFolder();
            UrlTimeStampList output = new UrlTimeStampList { new UrlTimeStamp(new Url(Ui.Write(root, "Content/a.htm", "<p>A</p>"))) };
            ResultDialog dialog = null;

            // A Word import without IsHtmlConversion or maps shows only the Imported tab, and
            // closing with Cancel makes Run return Cancel.
            Ui.Run(() => Assert.Equal(DialogResult.Cancel, Ui.Drive(() =>
                    (dialog = new ResultDialog { ImporterController = new ExampleImportController(ImportTypes.Word, null), ProjectRoot = new Url(root), OutUrls = output }).Run(null),
                () =>
                {
                    TabControl tabs = Ui.Find<TabControl>(dialog, "tabControl1");
                    Assert.Equal(new[] { "Imported" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                    Assert.Equal("A", Text(dialog, "mConvertedBrowser"));
                    Ui.Click(dialog, "mCancel");
                    return true;
                })));
        }

        [Fact]
        public void ConfirmDeleteDialogKeepsTheRowsLeftUnchecked()
        {
            string root = Ui.NewFolder();
            string topic = Ui.Write(root, "Content/a.htm", "topic text");
            string css = Ui.Write(root, "Content/b.css", "css");
            UrlTimeStampList files = new UrlTimeStampList { new UrlTimeStamp(new Url(topic)), new UrlTimeStamp(new Url(css)) };
            ConfirmDeleteDialog dialog = null;
            DataGridView grid = null;
            // Reads every row's Overwrite cell in row order. It is only called from steps that run
            // after grid has been found.
            Func<bool[]> overwrite = () => grid.Rows.Cast<DataGridViewRow>().Select(r => (bool)r.Cells["Overwrite"].Value).ToArray();
            Func<string> preview = () => Ui.Find<TELTATRO.AppKit.CustomWebBrowser>(dialog, "mBrowser").DocumentText;

            Ui.Run(() => Assert.Equal(DialogResult.OK, Ui.Drive(() =>
                    (dialog = new ConfirmDeleteDialog(ImportTypes.Html) { ProjectRoot = new Url(root), OutUrls = files }).Run(null),
                () =>
                {
                    grid = Ui.Find<DataGridView>(dialog, "mTable");
                    // Every row starts unchecked, and Date holds the file's last write time in its
                    // default string form. Only the topic has a text preview.
                    Assert.Equal(new[] { "False|a.htm|htm|Content/", "False|b.css|css|Content/" },
                        grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells["Overwrite"].Value, r.Cells["File"].Value, r.Cells["Type"].Value, r.Cells["Folder"].Value)));
                    Assert.Equal(File.GetLastWriteTime(topic).ToString(), grid.Rows[0].Cells["Date"].Value);
                    Select(grid, "a.htm");
                    Assert.Equal("topic text", preview());
                    Select(grid, "b.css");
                    Assert.Equal("(no preview available)", preview());
                    Ui.Click(dialog, "mSelectAll");
                    return true;
                },
                () =>
                {
                    Assert.Equal(new[] { true, true }, overwrite());
                    // Select All checked every row. Clear All followed by Check Selected leaves
                    // only b.css checked, since it is still selected from the step before.
                    Ui.Click(dialog, "mClearAll");
                    Ui.Click(dialog, "mCheckSelected");
                    return true;
                },
                () =>
                {
                    Assert.Equal(new[] { false, true }, overwrite());
                    // Checking all rows and then clearing the selected a.htm again leaves only
                    // b.css checked.
                    Ui.Click(dialog, "mSelectAll");
                    Select(grid, "a.htm");
                    Ui.Click(dialog, "mClearSelected");
                    return true;
                },
                () =>
                {
                    Assert.Equal(new[] { false, true }, overwrite());
                    Ui.Click(dialog, "mOK");
                    return true;
                })));
            // FilesToKeep holds the rows left unchecked when OK is pressed, here only the topic.
            Assert.Equal(new[] { topic }, dialog.FilesToKeep.Select(u => u.ToString()));
        }
    }
}
