/*
 * Final wizard page that shows a localized note naming the import type and, when hosted in a
 * wizard, makes the wizard end here with an "Import" finish action. The constructor stores the
 * import type, InitLocalizedStrings formats it into the label, and OnDialogActivated sets the
 * wizard's subheading, next page and finish action. Validation defers to the base Dialog except
 * while the wizard is closing, when it is skipped. The remaining overrides only call the base.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.CatapultImportUserInterfaceKit {
    //------------------------------------------------------------------------------
    public partial class ImportFinishNoteDialogPage : Dialog {

        //------------------------------------------------------------------------------
        private string ImportType { get; set; }

        //------------------------------------------------------------------------------
        public ImportFinishNoteDialogPage(string importType) {
            // Creates label1 and sets the page size, so the label exists before
            // InitLocalizedStrings writes to it.
            InitializeComponent();
            // Kept for InitLocalizedStrings, which reads it to fill the {0} slot in the label
            // text.
            ImportType = importType;
        }

        //------------------------------------------------------------------------------
        public override void InitLocalizedStrings() {
            base.InitLocalizedStrings();

            // The designer text is replaced here: with importType "Word" the label reads "The Word
            // Import wizard is ready to start importing…". If ImportType were null, string.Format
            // would leave the slot empty.
            label1.Text = string.Format(
                S.Get(43, "The {0} Import wizard is ready to start importing. Click the \"Finish\" button to start the import."),
                ImportType
            );
            this.Text = S.Get(151, "Finish");
        }

        //------------------------------------------------------------------------------
        protected override bool OnControlClicked(Control c) {
            return base.OnControlClicked(c);
        }

        //------------------------------------------------------------------------------
        protected override void OnDialogActivated(EventArgs e) {
            base.OnDialogActivated(e);

            // Skipped when the page is not hosted in a wizard, so a standalone page changes no
            // wizard state.
            if (WizardDialog != null) {
                WizardDialog.ParentWizard.WizardSubheading = S.Get(152, "Ready to start the import...");
                // A null next page means no page follows this one, which matches the label telling
                // the user to click Finish.
                WizardDialog.ParentWizard.SetNextPage(null);
                WizardDialog.ParentWizard.FinishAction = "Import";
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
        protected override void OnLoadInitialRegistryItems(Control c) {
            base.OnLoadInitialRegistryItems(c);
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
                // Going back runs only the base validation, so the user can always leave this page
                // backwards.
                if (WizardDialog.IsGoingBack) {
                    base.OnValidateInput(e);
                    return;
                }

                // While the wizard is closing, nothing is validated and e.Cancel is left as it
                // came in.
                if (WizardDialog.InClosing == true) {
                    return;
                }
            }

            base.OnValidateInput(e);
        }

    }
}
