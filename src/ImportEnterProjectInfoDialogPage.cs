/*
 * Wizard page on which the user picks a new or an existing project, enters its name and folder,
 * and can bind it to source control. Both choices share the name and folder fields, and
 * ShowProject swaps their contents on each switch. New-project values are kept in fields, while
 * existing-project values are kept in PropertyBag under ExistingProjectName and
 * ExistingProjectFolder. OnDialogInit seeds defaults, OnUpdateUI reacts to each change, and
 * OnValidateInput stops a forward move while the name or folder is blank. When activated in a
 * wizard, the page asks that wizard for its next page.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.CatapultImportUserInterfaceKit {
    //------------------------------------------------------------------------------
    public partial class ImportEnterProjectInfoDialogPage : Dialog {
        /// <summary>
        /// Records which choice the fields now show. It starts false to match the New project
        /// button, which is checked by default.
        /// </summary>
        private bool mShowingExisting = false;
        /// <summary>
        /// These hold the new project's name and folder while the fields show the existing
        /// project's.
        /// </summary>
        private string mNewProjectName = string.Empty;
        private string mNewProjectFolder = string.Empty;

        //------------------------------------------------------------------------------
        private string ImportType { get; set; }

        //------------------------------------------------------------------------------
        /// <summary>
        /// True when the import makes a new project; false when it goes into the existing project
        /// kept as ExistingProjectName and ExistingProjectFolder.
        /// </summary>
        public bool ForNewProject { get { return mNewProject.Checked; } }

        //------------------------------------------------------------------------------
        public ImportEnterProjectInfoDialogPage(string importType) {
            InitializeComponent();
            ImportType = importType;
        }

        //------------------------------------------------------------------------------
        public override void InitLocalizedStrings() {
            base.InitLocalizedStrings();
            this.Text = S.Get(230, "Project");
            mNewProject.Text = S.Get(231, "New project");
            mExistingProject.Text = S.Get(232, "Existing project");
            label1.Text = S.Get(233, "Project name:");
            label2.Text = S.Get(234, "Project folder:");
            sync_BindToSourceControl.Text = S.Get(235, "Bind project to source control");
            label3.Text = S.Get(236, "Provider:");
            label4.Text = S.Get(237, "Database:");
            label5.Text = S.Get(238, "Database root:");
            sync_attribute_CheckOutNow.Text = S.Get(239, "Check out files now");
        }

        //------------------------------------------------------------------------------
        protected override bool OnControlClicked(Control c) {
            // Returns true for the folder button without calling the base; other controls go to
            // the base.
            if (c == mPickFolder) {
                IUrl folder = SelectFolder(this, S.Get(240, "Select Project Folder"));
                if (folder != null) {
                    SetControl(sync_attribute_ProjectFolder, folder.ToFileSystemPath());
                    // When the existing project is shown, this also stores the picked folder in
                    // PropertyBag.
                    OnUpdateUI(null);
                }
                return true;
            }

            return base.OnControlClicked(c);
        }

        //------------------------------------------------------------------------------
        protected override void OnDialogActivated(EventArgs e) {
            base.OnDialogActivated(e);

            // Outside a wizard the page sets neither a subheading nor a next page.
            if (WizardDialog != null) {
                WizardDialog.ParentWizard.WizardSubheading = S.Get(241, "Choose the project to import into...");
                // The key is "ProjectInfo" followed by the type, the form that
                // ExampleImportWizard.GetNextPage checks.
                WizardDialog.ParentWizard.SetNextPage(((ImportWizardDialogBase)WizardDialog).GetNextPage(String.Format("ProjectInfo{0}", ImportType)));
            }
        }

        //------------------------------------------------------------------------------
        protected override void OnDialogInit(EventArgs e) {
            base.OnDialogInit(e);
            // A new project goes by default into the "My Projects" folder in the user's documents;
            // an existing one is by default the host's current project.
            sync_attribute_ProjectFolder.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), SharedStrings.MyProjects);
            sync_attribute_SourceControlProviderType.SelectedIndex = 0;
            // No existing-project defaults are set without a shared Application, or when its
            // current project is not a CatapultProject.
            CatapultProject current = TELTATRO.AppKit.Application.Shared == null ? null : TELTATRO.AppKit.Application.Shared.PrimaryEditor.GetCurrentProject() as CatapultProject;
            // Values already in PropertyBag are kept, so the defaults apply only while
            // ExistingProjectName is absent. The name is the project file's name without its
            // extension, so Guide.flprj gives Guide.
            if (current != null && PropertyBag.GetString("ExistingProjectName") == null) {
                PropertyBag["ExistingProjectName"] = current.SourceUrl.NameWithoutExtension;
                PropertyBag["ExistingProjectFolder"] = current.BaseUrl.ToFileSystemPath();
            }
        }

        //------------------------------------------------------------------------------
        protected override void OnUpdateUI(Control c) {
            base.OnUpdateUI(c);
            // ShowProject runs first, so the fields already hold the shown choice's values before
            // they are copied to PropertyBag.
            ShowProject(mExistingProject.Checked);
            if (mShowingExisting) {
                // While the existing project is shown, every UI update writes the fields back to
                // PropertyBag, so edits survive switching away and back.
                PropertyBag["ExistingProjectName"] = GetControlString(sync_attribute_ProjectName);
                PropertyBag["ExistingProjectFolder"] = GetControlString(sync_attribute_ProjectFolder);
            }

            // The four source control fields are enabled only while binding is checked.
            bool bind = sync_BindToSourceControl.Checked;
            sync_attribute_SourceControlProviderType.Enabled = bind;
            sync_attribute_SourceControlDatabase.Enabled = bind;
            sync_attribute_SourceControlDatabaseRoot.Enabled = bind;
            sync_attribute_CheckOutNow.Enabled = bind;
        }

        //------------------------------------------------------------------------------
        protected override void OnValidateInput(CancelEventArgs e) {
            //------------------------------
            // call base when wizard going back.
            //------------------------------
            if (WizardDialog != null) {
                // Going back skips the name and folder checks and calls only the base.
                if (WizardDialog.IsGoingBack) {
                    base.OnValidateInput(e);
                    return;
                }
                // While the wizard is closing, neither these checks nor the base validation run.
                if (WizardDialog.InClosing == true) {
                    return;
                }
            }

            //--------------------------
            // validate name and folder
            //--------------------------
            if (GetControlString(sync_attribute_ProjectName).Trim().Length == 0) {
                // A name of only whitespace counts as empty; setting e.Cancel stops the page from
                // being left.
                UA.ReportException(S.Get(242, "Enter a project name."));
                ShowValidationError(sync_attribute_ProjectName);
                e.Cancel = true;
                return;
            }
            if (GetControlString(sync_attribute_ProjectFolder).Trim().Length == 0) {
                // The folder is checked only after the name passes, so at most one error is shown
                // per attempt.
                UA.ReportException(S.Get(243, "Enter a project folder."));
                ShowValidationError(sync_attribute_ProjectFolder);
                e.Cancel = true;
                return;
            }

            base.OnValidateInput(e);
        }

        #region methods

        //------------------------------------------------------------------------------
        /// <summary>
        /// The name and folder fields show the new project's values or the existing project's,
        /// and each choice keeps its own values while the other is shown.
        /// </summary>
        private void ShowProject(bool existing) {
            // Nothing is swapped when the choice has not changed. This keeps the repeated calls
            // from OnUpdateUI from overwriting the saved values.
            if (existing == mShowingExisting) return;
            mShowingExisting = existing;
            string name = mNewProjectName;
            string folder = mNewProjectFolder;
            // Switching to existing saves the fields as new-project values and loads the existing
            // ones from PropertyBag. Switching back restores the saved new-project values. The
            // existing values need no saving here, because OnUpdateUI keeps them in PropertyBag.
            if (existing) {
                mNewProjectName = GetControlString(sync_attribute_ProjectName);
                mNewProjectFolder = GetControlString(sync_attribute_ProjectFolder);
                name = PropertyBag.GetString("ExistingProjectName");
                folder = PropertyBag.GetString("ExistingProjectFolder");
            }
            InSetControl++;
            // A value missing from PropertyBag shows as empty text.
            SetControl(sync_attribute_ProjectName, name ?? string.Empty);
            SetControl(sync_attribute_ProjectFolder, folder ?? string.Empty);
            InSetControl--;
        }

        #endregion

    }
}
