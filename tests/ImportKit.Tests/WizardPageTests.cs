/*
 * Tests single wizard pages by opening the example wizard and jumping with SelectPage straight to
 * the page under test, then checking its controls, the messages shown and the property bag. Preset
 * seeds the source list before Run as a string joined with |, and Files reads the grid back as
 * bare names taken from each row's Tag. RefusedNext and NextWithSavedImportData each run a whole
 * wizard session on the UI thread. They hand back what is left afterwards, the message box text or
 * the wizard itself, for the caller to assert on.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ImportExample;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CoreKit;
using Xunit;

namespace ImportKit.Tests
{
    /// <summary>The source files, saved import data and finish pages, in the example's wizard.</summary>
    public class WizardPageTests
    {
        internal class NoProgramWizard : ExampleImportWizard
        {
            public NoProgramWizard(string importType = ImportTypes.Html) : base(importType) { }
            /// <summary>
            /// Returning false makes the pages that check for the program leave; the new project
            /// wizard test also uses this class.
            /// </summary>
            public override bool CheckRequiredProgramInstalled() { return false; }
        }

        static string[] Files(DataGridView grid)
        {
            // Each row's Tag holds the full path, and folder entries end with a separator that is
            // trimmed so GetFileName returns the folder's own name rather than an empty string.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Path.GetFileName(r.Tag.ToString().TrimEnd(Path.DirectorySeparatorChar))).ToArray();
        }

        /// <summary>The source list as kept in the wizard's property bag.</summary>
        static ExampleImportWizard Preset(ExampleImportWizard wizard, string[] files)
        {
            // Set before Run so the source files page fills its grid from this value when it is
            // shown.
            wizard.PropertyBag["attribute_SourceFiles"] = string.Join("|", files);
            return wizard;
        }

        static void Select(DataGridView grid, int index)
        {
            // Cleared first so exactly one row is selected when a button acts on the selection.
            grid.ClearSelection();
            grid.Rows[index].Selected = true;
        }

        [Fact]
        public void SourceFilesAreAddedOrderedRemovedPreviewedAndKept()
        {
            string sources = Ui.NewFolder();
            string a = Ui.Write(sources, "a.htm", "<html><body>A</body></html>");
            string b = Ui.Write(sources, "b.htm", "B");
            string c = Ui.Write(sources, "c.htm", "<html><head><title>T</title></head><body><p>C</p></body></html>");
            ExampleImportWizard wizard = null;
            DataGridView grid = null;

            Ui.Run(() => Ui.Drive(() => (wizard = new ExampleImportWizard(ImportTypes.Html)).Run(null),
                () =>
                {
                    // Jumps straight to the HTML source files page without filling in the earlier
                    // pages.
                    wizard.SelectPage("SourceFilesHTML");
                    grid = Ui.Find<DataGridView>(wizard.CurrentPage, "sync_attribute_SourceFiles");
                    FakeFileDialog.Answers.Enqueue(new[] { a, b, c });
                    Ui.Click(wizard.CurrentPage, "mPickSource");
                    return true;
                },
                () =>
                {
                    // The HTML page's dialog allows several files at once and filters to .htm,
                    // .html and .xhtml.
                    Assert.Equal("HTML Files (*.htm;*.html;*.xhtml)|*.htm;*.html;*.xhtml", FakeFileDialog.Last.Filter);
                    Assert.True(FakeFileDialog.Last.MultiSelect);
                    Assert.Equal(new[] { "a.htm", "b.htm", "c.htm" }, Files(grid));
                    // Picking a.htm again shows a message ending with the duplicate note, and the
                    // grid still has 3 rows.
                    FakeFileDialog.Answers.Enqueue(new[] { a });
                    Ui.Click(wizard.CurrentPage, "mPickSource");
                    return true;
                },
                () =>
                {
                    Assert.Contains(":\n\nThis file is already in the list.", Ui.Messages.Single());
                    // The second pick opens in the folder of the files picked before.
                    Assert.Equal(sources, FakeFileDialog.Last.InitialDirectory);
                    Assert.Equal(3, grid.Rows.Count);
                    // Up on the last row moves c.htm above b.htm.
                    Select(grid, 2);
                    Ui.Click(wizard.CurrentPage, "mUp");
                    return true;
                },
                () =>
                {
                    Assert.Equal(new[] { "a.htm", "c.htm", "b.htm" }, Files(grid));
                    // Down on row 0 moves a.htm below c.htm and keeps it selected at row 1, so
                    // mRemove then removes a.htm.
                    Select(grid, 0);
                    Ui.Click(wizard.CurrentPage, "mDown");
                    return true;
                },
                () =>
                {
                    Assert.Equal(new[] { "c.htm", "a.htm", "b.htm" }, Files(grid));
                    Assert.True(grid.Rows[1].Selected);
                    Ui.Click(wizard.CurrentPage, "mRemove");
                    return true;
                },
                () =>
                {
                    Assert.Equal(new[] { "c.htm", "b.htm" }, Files(grid));
                    Select(grid, 1);
                    grid.Focus();
                    // A Delete key message passed through PreProcessMessage runs the grid's key
                    // handling without a real keyboard; it returns true when handled and removes
                    // the selected b.htm.
                    Message delete = Message.Create(grid.Handle, 0x0100, (IntPtr)Keys.Delete, IntPtr.Zero);
                    Assert.True(grid.PreProcessMessage(ref delete));
                    Assert.Equal(new[] { "c.htm" }, Files(grid));
                    Select(grid, 0);
                    // Clicking preview twice must still leave just one preview dialog open.
                    Ui.Click(wizard.CurrentPage, "mPreviewConversion");
                    Ui.Click(wizard.CurrentPage, "mPreviewConversion");
                    return true;
                },
                () =>
                {
                    TELTATRO.HtmlConversionKit.ConversionPreviewDialog preview = Ui.Top<TELTATRO.HtmlConversionKit.ConversionPreviewDialog>();
                    Assert.Single(System.Windows.Forms.Application.OpenForms.OfType<TELTATRO.HtmlConversionKit.ConversionPreviewDialog>());
                    // The converted pane shows an XML document that keeps c.htm's body.
                    Assert.Contains("<body><p>C</p></body>", Ui.Find<TELTATRO.HtmlConversionKit.BrowserAndSourceComboControl>(preview, "mConverted").WebBrowser.DocumentText);
                    Assert.StartsWith("<?xml", Ui.Find<TELTATRO.HtmlConversionKit.BrowserAndSourceComboControl>(preview, "mConverted").WebBrowser.DocumentText);
                    Ui.Click(wizard, "mNext");
                    return true;
                },
                () =>
                {
                    Assert.IsType<ImportFinishNoteDialogPage>(wizard.CurrentPage);
                    // After Next, the property bag holds the remaining list, which is just c's
                    // path.
                    Assert.Equal(c, wizard.PropertyBag.GetString("attribute_SourceFiles"));
                    Ui.Click(wizard, "mCancel");
                    return true;
                }));
        }

        [Fact]
        public void StatusColumnTellsMissingAndEmptyAndIconColumnSortsByExtension()
        {
            string s = Ui.NewFolder();
            Ui.Write(s, "z.htm", "Z");
            Ui.Write(s, "a.html", "A");
            Ui.Write(s, "m.htm", "M");
            Ui.Write(s, "empty/readme.txt", "not html");
            ExampleImportWizard wizard = null;

            // The list mixes existing files, a missing file, a missing folder, and a folder
            // holding only a .txt file; folder entries end with a slash.
            Ui.Run(() => Ui.Drive(() => Preset(wizard = new ExampleImportWizard(ImportTypes.Html),
                    new[] { "z.htm", "a.html", "gone.htm", "gonedir/", "empty/", "m.htm" }.Select(f => s + f).ToArray()).Run(null),
                () =>
                {
                    wizard.SelectPage("SourceFilesHTML");
                    DataGridView grid = Ui.Find<DataGridView>(wizard.CurrentPage, "sync_attribute_SourceFiles");
                    Assert.Equal(new object[] { null, null, "Missing file", "Missing folder", "Empty folder", null },
                        grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Status"].Value));
                    // Sorting by the icon column groups entries by extension, folders first, then
                    // .htm, then .html, each group in name order.
                    grid.Sort(grid.Columns["AssignedIcon"], ListSortDirection.Ascending);
                    Assert.Equal(new[] { "empty", "gonedir", "gone.htm", "m.htm", "z.htm", "a.html" }, Files(grid));
                    Ui.Click(wizard, "mCancel");
                    return true;
                }));
        }

        /// <summary>Next on the source files page of the type, with the given files; the page must stay.</summary>
        static string RefusedNext(string importType, params string[] files)
        {
            ExampleImportWizard wizard = null;
            string message = null;
            Ui.Run(() => Ui.Drive(() => Preset(wizard = new ExampleImportWizard(importType), files).Run(null),
                () =>
                {
                    // The page name is SourceFiles followed by the import type string.
                    wizard.SelectPage("SourceFiles" + importType);
                    Ui.Click(wizard, "mNext");
                    return true;
                },
                () =>
                {
                    Assert.IsType<ImportSelectSourceFilesDialogPage>(wizard.CurrentPage);
                    // SingleOrDefault gives null when Next is refused without a message, and
                    // throws if more than one message was shown.
                    message = Ui.Messages.SingleOrDefault();
                    Ui.Click(wizard, "mCancel");
                    return true;
                }));
            return message;
        }

        [Fact]
        public void NextRefusesBadSourceLists()
        {
            string s = Ui.NewFolder();
            // A # in a file name is refused with an illegal filename message.
            Assert.StartsWith("Illegal filename: " + s + "bad#name.htm", RefusedNext(ImportTypes.Html, Ui.Write(s, "bad#name.htm", "x")));
            // An empty HTML list keeps the page but shows no message.
            Assert.Null(RefusedNext(ImportTypes.Html));
            // Word checks that files and folders exist; a folder entry is reported with its
            // trailing slash.
            Assert.Equal("Missing source file: " + s + "gone.doc", RefusedNext(ImportTypes.Word, s + "gone.doc"));
            Assert.Equal("Missing source folder: " + s + "gone/", RefusedNext(ImportTypes.Word, s + "gone/"));
            // DITA requires at least one document, and all DITAMAP files must come from the same
            // folder.
            Assert.Equal("DITA documents have not been selected for import.", RefusedNext(ImportTypes.Dita));
            Assert.StartsWith("You cannot select multiple DITAMAP files from different folders",
                RefusedNext(ImportTypes.Dita, Ui.Write(s, "one/a.ditamap", "<map/>"), Ui.Write(s, "two/b.ditamap", "<map/>")));
        }

        [Fact]
        public void SourceFilesPageLeavesWhenTheRequiredProgramIsMissing()
        {
            NoProgramWizard wizard = null;
            // Selecting the page is the only step: the page finds the program missing and the
            // wizard closes with Cancel without any click.
            Ui.Run(() => Assert.Equal(DialogResult.Cancel, Ui.Drive(() => (wizard = new NoProgramWizard()).Run(null),
                () => { wizard.SelectPage("SourceFilesHTML"); return true; })));
        }

        /// <summary>Next on the wizard's saved import data page with the given file.</summary>
        static ExampleImportWizard NextWithSavedImportData(string importType, string file, out string message)
        {
            ExampleImportWizard wizard = null;
            string shown = null;
            Ui.Run(() => Ui.Drive(() => (wizard = new ExampleImportWizard(importType)).Run(null),
                () =>
                {
                    // ImportFile followed by the type names the saved import data page; the path
                    // is typed into the field bound to ImportDocument.
                    wizard.SelectPage("ImportFile" + importType);
                    Ui.Type(wizard.CurrentPage, "sync_attribute_ImportDocument", file);
                    Ui.Click(wizard, "mNext");
                    return true;
                },
                () =>
                {
                    // When Next succeeds, the source files page comes up with its folder button
                    // hidden.
                    if (wizard.CurrentPage is ImportSelectSourceFilesDialogPage)
                        Assert.False(Ui.Find<Button>(wizard.CurrentPage, "mPickFolder").Visible);
                    shown = Ui.Messages.SingleOrDefault();
                    Ui.Click(wizard, "mCancel");
                    return true;
                }));
            message = shown;
            return wizard;
        }

        [Theory]
        [InlineData(ImportTypes.Word)]
        [InlineData(ImportTypes.Frame)]
        [InlineData(ImportTypes.Dita)]
        [InlineData(ImportTypes.Excel)]
        public void SavedImportDataBecomesTheWizardsImportDocument(string importType)
        {
            // A file whose root element is CatapultImport is accepted as import data.
            string file = Ui.Write(Ui.NewFolder(), "saved.flimp", "<CatapultImport />");
            ExampleImportWizard wizard = NextWithSavedImportData(importType, file, out string message);
            Assert.Null(message);
            Assert.IsType<ImportSelectSourceFilesDialogPage>(wizard.CurrentPage);
            // Exactly one of the four typed ImportDocument values is set after loading.
            Assert.Single(new object[] { ((IWordImportDialog)wizard).ImportDocument, ((IFrameImportDialog)wizard).ImportDocument,
                ((IDitaImportDialog)wizard).ImportDocument, ((IExcelImportDialog)wizard).ImportDocument }, d => d != null);
        }

        [Fact]
        public void AFileThatIsntImportDataIsRefused()
        {
            // Its root element is Other, so loading fails, the wizard stays on the saved data
            // page, and no import document is set.
            string file = Ui.Write(Ui.NewFolder(), "other.flimp", "<Other />");
            ExampleImportWizard wizard = NextWithSavedImportData(ImportTypes.Word, file, out string message);
            Assert.Equal("Failed to load import document [other.flimp is not an import file.]", message);
            Assert.IsType<ImportSelectImportFileDialogPage>(wizard.CurrentPage);
            Assert.Null(((IWordImportDialog)wizard).ImportDocument);
        }
    }
}
