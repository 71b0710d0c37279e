using System.Windows.Forms;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace ImportExample
{
    /// <summary>The kit's pages chained into one import wizard for an import type.</summary>
    public class ExampleImportWizard : ImportWizardDialogBase, IHtmlImportDialog, IWordImportDialog
    {
        public ExampleImportWizard(string importType)
        {
            ImportType = importType;
            Text = string.Format("{0} Import", importType);
            TempFolder = Url.GenerateTemporaryDirectory(null, "Import");
            AddPage("ProjectInfo" + importType, new ImportEnterProjectInfoDialogPage(importType));
            if (importType != ImportTypes.Html)
                AddPage("ImportFile", new ImportSelectImportFileDialogPage(importType));
            AddPage("SourceFiles" + importType, new ImportSelectSourceFilesDialogPage(importType));
            AddPage("Finish", new ImportFinishNoteDialogPage(importType));
        }

        CatapultImportHtmlFile IHtmlImportDialog.ImportDocument { get; set; }
        CatapultImportWordFile IWordImportDialog.ImportDocument { get; set; }
        public IImporter Importer { get { return null; } }
        public IUrl TempUrl { get { return TempFolder; } set { TempFolder = value; } }

        public override string GetNextPage(string currentPage)
        {
            if (currentPage == "ProjectInfo" + ImportType)
                return ImportType == ImportTypes.Html ? "SourceFiles" + ImportType : "ImportFile";
            if (currentPage == "ImportFile")
                return "SourceFiles" + ImportType;
            if (currentPage == "SourceFiles" + ImportType)
                return "Finish";
            return null;
        }

        public override bool ScanSourceFiles()
        {
            mSourceFiles = GetFiles(GetSourceFiles());
            return mSourceFiles.Count > 0;
        }

        public override IImporterController CreateImporterController(Control refc)
        {
            return new ExampleImportController(ImportType, refc) { TempFolder = TempFolder };
        }
    }
}
