/*
 * Builds an import wizard for one import type from the kit's pages, each keyed by its page name
 * followed by the type. GetNextPage walks them in order, and HTML imports skip the saved import
 * file page. ScanSourceFiles gathers the chosen files. CreateImporterController then hands the
 * type and the wizard's temporary folder to an ExampleImportController, which does the import.
 */
using System.Windows.Forms;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace ImportExample
{
    /// <summary>The kit's pages chained into one import wizard for an import type.</summary>
    public class ExampleImportWizard : ImportWizardDialogBase, IHtmlImportDialog, IWordImportDialog, IFrameImportDialog, IDitaImportDialog, IExcelImportDialog
    {
        public ExampleImportWizard(string importType)
        {
            ImportType = importType;
            // For the type "Word" the title becomes "Word Import".
            Text = string.Format("{0} Import", importType);
            TempFolder = Url.GenerateTemporaryDirectory(null, "Import");
            // Keys join the page name and the type, so "ProjectInfo" and "Word" give
            // "ProjectInfoWord". GetNextPage compares against these same keys.
            AddPage("ProjectInfo" + importType, new ImportEnterProjectInfoDialogPage(importType));
            if (importType != ImportTypes.Html)
                AddPage("ImportFile" + importType, new ImportSelectImportFileDialogPage(importType));
            AddPage("SourceFiles" + importType, new ImportSelectSourceFilesDialogPage(importType));
            AddPage("Finish" + importType, new ImportFinishNoteDialogPage(importType));
        }

        CatapultImportHtmlFile IHtmlImportDialog.ImportDocument { get; set; }
        CatapultImportWordFile IWordImportDialog.ImportDocument { get; set; }
        CatapultImportFrameFile IFrameImportDialog.ImportDocument { get; set; }
        CatapultImportDitaFile IDitaImportDialog.ImportDocument { get; set; }
        CatapultImportExcelFile IExcelImportDialog.ImportDocument { get; set; }
        /// <summary>
        /// This is always null here; the import is done by the controller from
        /// CreateImporterController.
        /// </summary>
        public IImporter Importer { get { return null; } }
        public IUrl TempUrl { get { return TempFolder; } set { TempFolder = value; } }

        public override string GetNextPage(string currentPage)
        {
            // The order is ProjectInfo, then ImportFile except for HTML, then SourceFiles, then
            // Finish. The method gives null after Finish and for any key it does not know.
            if (currentPage == "ProjectInfo" + ImportType)
                return ImportType == ImportTypes.Html ? "SourceFiles" + ImportType : "ImportFile" + ImportType;
            // The saved import data page asks with its key, whatever its page is named.
            if (currentPage == "ImportFile")
                return "SourceFiles" + ImportType;
            if (currentPage == "SourceFiles" + ImportType)
                return "Finish" + ImportType;
            return null;
        }

        public override bool ScanSourceFiles()
        {
            // Returns false when no source file is found, which keeps the import from going on
            // with nothing to copy.
            mSourceFiles = GetFiles(GetSourceFiles());
            return mSourceFiles.Count > 0;
        }

        public override IImporterController CreateImporterController(Control refc)
        {
            // The controller shares the wizard's temporary folder, which its CleanUp deletes.
            return new ExampleImportController(ImportType, refc) { TempFolder = TempFolder };
        }
    }
}
