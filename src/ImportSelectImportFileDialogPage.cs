/*
 * Wizard page that lets the user pick a saved import data file for a Word, Frame, Dita or Excel
 * import, loads it when the user moves forward, and passes the loaded document to the root dialog.
 * The constructor's ImportType decides the file picker's registry key and extension, which
 * CatapultImportFile subclass is created, and which interface RootDialog is cast to when storing
 * it. Activation takes the wizard's next page from the "ImportFile" key. An empty path, or a type
 * matching none of the four, passes validation without loading anything.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.CatapultImportUserInterfaceKit {
    //------------------------------------------------------------------------------
    public partial class ImportSelectImportFileDialogPage : Dialog {

        //------------------------------------------------------------------------------
        private string ImportType { get; set; }
        
        //------------------------------------------------------------------------------
        public ImportSelectImportFileDialogPage(string importType) {
            InitializeComponent();
            ImportType = importType;
            // Sets the "saveitems" control property on the import-document combo box.
            SetControlProperty(sync_attribute_ImportDocument, "saveitems", true);
        }

        //------------------------------------------------------------------------------
        public override void InitLocalizedStrings() {
            base.InitLocalizedStrings();
            mPickSource.Text = S.Get(6, "Saved Import Data...");
            this.Text = S.Get(45, "Import File");
            label1.Text = S.Get(165, "Click \"Saved Import Data...\" to import a project using previously selected data or click \"Next\" to start from scratch."); 
        }

        //------------------------------------------------------------------------------
        protected override bool OnControlClicked(Control c) {
            if (c == mPickSource) {
                using (OpenFileDialog dlg = new OpenFileDialog()) {
                    // Both stay empty when ImportType matches none of the four types, so the
                    // picker then gets an empty registry key and extension.
                    string registryName = string.Empty;
                    string ext = string.Empty;
                    if (ImportType == ImportTypes.Word) {
                        registryName = "ImportMsWordWizardImportDoc";
                        ext = ImportFileExtensions.Word;
                    } else if (ImportType == ImportTypes.Frame) {
                        registryName = "ImportFrameWizardImportDoc";
                        ext = ImportFileExtensions.Frame;
                    } else if (ImportType == ImportTypes.Dita) {
                        registryName = "ImportDitaWizardImportDoc";
                        ext = ImportFileExtensions.Dita;
                    } else if (ImportType == ImportTypes.Excel) {
                        registryName = "ImportMsExcelWizardImportDoc";
                        ext = ImportFileExtensions.Excel;
                    }

                    // The picker's saved state is restored under the type's registry key before it
                    // is shown, and stored again right after, whatever the user chose.
                    RestoreFileDialog(dlg, registryName);
                    // For a Word import the filter is described as "Flare Word Import Data",
                    // passed through Branding.GetBrandedString.
                    AddFilterExtension(dlg, Branding.GetBrandedString(string.Format(S.Get(49, "Flare {0} Import Data"), ImportType)), ext);
                    dlg.Multiselect = false;

                    DialogResult result = dlg.ShowDialog();
                    StoreFileDialog(dlg, registryName);

                    if (result == DialogResult.OK) {
                        // Puts the chosen path into the combo box and refreshes the UI; a
                        // cancelled picker changes nothing.
                        SetControl(sync_attribute_ImportDocument, dlg.FileName);
                        OnUpdateUI(null);
                    }
                }
                // Returning true marks the click as handled, so the base handler does not also
                // process it.
                return true;
            }

            return base.OnControlClicked(c);
        }

        //------------------------------------------------------------------------------
        protected override void OnDialogActivated(EventArgs e) {
            base.OnDialogActivated(e);

            if (WizardDialog != null) {
                // Only applies when hosted in a wizard; the cast below throws InvalidCastException
                // if that wizard is not an ImportWizardDialogBase.
                WizardDialog.ParentWizard.WizardSubheading = S.Get(40, "Reuse Previous Import Data...");
                // The next page comes from the wizard for the "ImportFile" key.
                WizardDialog.ParentWizard.SetNextPage(((ImportWizardDialogBase)WizardDialog).GetNextPage("ImportFile"));
            }
        }

        //------------------------------------------------------------------------------
        protected override void OnDialogInit(EventArgs e) {
            base.OnDialogInit(e);
        }

        //------------------------------------------------------------------------------
        protected override void OnDialogVisible(EventArgs e) {
            base.OnDialogVisible(e);
        }

        //------------------------------------------------------------------------------
        protected override void OnSelectedIndexChanged(Control c) {
            base.OnSelectedIndexChanged(c);
        }

        //------------------------------------------------------------------------------
        protected override void OnUpdateUI(Control c) {
            base.OnUpdateUI(c);
        }

        //------------------------------------------------------------------------------
        protected override void OnValidateInput(CancelEventArgs e) {
            //------------------------------
            // call base when wizard going back.
            //------------------------------
            if (WizardDialog != null) {
                // Going back runs only the base validation, so the user can leave this page
                // without a valid file.
                if (WizardDialog.IsGoingBack) {
                    base.OnValidateInput(e);
                    return;
                }
                // While the wizard is closing, validation is skipped and e.Cancel is left as it
                // came in.
                if (WizardDialog.InClosing == true) {
                    return;
                }
            }

            //--------------------------
            // validate import file
            //--------------------------    
            if (!ValidateExistingFile(sync_attribute_ImportDocument, true, S.Get(41, "Import Data File"))) {
                // A missing file keeps the wizard on this page.
                e.Cancel = true;
                return;
            }

            string sFilePath = this.GetControlString(sync_attribute_ImportDocument);
            // Relative paths are kept relative when parsed.
            Url fileUrl = new Url(sFilePath, UrlParseOptions.KeepRelativeInOut, UriKind.RelativeOrAbsolute);
            CatapultImportFile importFile = null;

            // For an unknown type importFile stays null and no loading happens.
            if (ImportType == ImportTypes.Word) importFile = new CatapultImportWordFile(null);
            else if (ImportType == ImportTypes.Frame) importFile = new CatapultImportFrameFile(null);
            else if (ImportType == ImportTypes.Dita) importFile = new CatapultImportDitaFile(null);
            else if (ImportType == ImportTypes.Excel) importFile = new CatapultImportExcelFile(null);
            
            if(!fileUrl.IsEmpty && importFile != null) { 
                // When the load fails, its last exception text is reported and the page is kept,
                // so nothing reaches the root dialog.
                if (!importFile.TryLoad(fileUrl, false)) {
                    UA.Format(S.Get(42, "Failed to load import document [{0}]"), importFile.LastExceptionString);
                    UA.ReportException();
                    e.Cancel = true;
                    return;
                } 

                // RootDialog must implement the interface matching the type, or this cast throws
                // InvalidCastException.
                if (ImportType == ImportTypes.Word) {
                    ((IWordImportDialog)RootDialog).ImportDocument = (CatapultImportWordFile)importFile;
                } else if (ImportType == ImportTypes.Frame) {
                    ((IFrameImportDialog)RootDialog).ImportDocument = (CatapultImportFrameFile)importFile;
                } else if (ImportType == ImportTypes.Dita) {
                    ((IDitaImportDialog)RootDialog).ImportDocument = (CatapultImportDitaFile)importFile;
                } else if (ImportType == ImportTypes.Excel) {
                    ((IExcelImportDialog)RootDialog).ImportDocument = (CatapultImportExcelFile)importFile;
                }
            }

            // Base validation runs last, only after the file checks have passed.
            base.OnValidateInput(e);
        }

    }
}
