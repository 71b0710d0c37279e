using System.ComponentModel;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.CatapultImportUserInterfaceKit {
    public partial class ImportEnterProjectInfoDialogPage {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.mNewProject = new System.Windows.Forms.RadioButton();
            this.mExistingProject = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.sync_attribute_ProjectName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.sync_attribute_ProjectFolder = new System.Windows.Forms.TextBox();
            this.mPickFolder = new System.Windows.Forms.Button();
            this.sync_BindToSourceControl = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.sync_attribute_SourceControlProviderType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.sync_attribute_SourceControlDatabase = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.sync_attribute_SourceControlDatabaseRoot = new System.Windows.Forms.TextBox();
            this.sync_attribute_CheckOutNow = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // mNewProject
            // 
            this.mNewProject.AutoSize = true;
            this.mNewProject.Checked = true;
            this.mNewProject.Location = new System.Drawing.Point(21, 14);
            this.mNewProject.Name = "mNewProject";
            this.mNewProject.Size = new System.Drawing.Size(86, 17);
            this.mNewProject.TabIndex = 0;
            this.mNewProject.TabStop = true;
            this.mNewProject.Text = "New project";
            // 
            // mExistingProject
            // 
            this.mExistingProject.AutoSize = true;
            this.mExistingProject.Location = new System.Drawing.Point(160, 14);
            this.mExistingProject.Name = "mExistingProject";
            this.mExistingProject.Size = new System.Drawing.Size(100, 17);
            this.mExistingProject.TabIndex = 1;
            this.mExistingProject.Text = "Existing project";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Project name:";
            // 
            // sync_attribute_ProjectName
            // 
            this.sync_attribute_ProjectName.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.sync_attribute_ProjectName.Location = new System.Drawing.Point(160, 44);
            this.sync_attribute_ProjectName.Name = "sync_attribute_ProjectName";
            this.sync_attribute_ProjectName.Size = new System.Drawing.Size(408, 20);
            this.sync_attribute_ProjectName.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(130, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Project folder:";
            // 
            // sync_attribute_ProjectFolder
            // 
            this.sync_attribute_ProjectFolder.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.sync_attribute_ProjectFolder.Location = new System.Drawing.Point(160, 72);
            this.sync_attribute_ProjectFolder.Name = "sync_attribute_ProjectFolder";
            this.sync_attribute_ProjectFolder.Size = new System.Drawing.Size(376, 20);
            this.sync_attribute_ProjectFolder.TabIndex = 5;
            // 
            // mPickFolder
            // 
            this.mPickFolder.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
            this.mPickFolder.Location = new System.Drawing.Point(542, 71);
            this.mPickFolder.Name = "mPickFolder";
            this.mPickFolder.Size = new System.Drawing.Size(26, 22);
            this.mPickFolder.TabIndex = 6;
            this.mPickFolder.Text = "...";
            // 
            // sync_BindToSourceControl
            // 
            this.sync_BindToSourceControl.AutoSize = true;
            this.sync_BindToSourceControl.Location = new System.Drawing.Point(21, 112);
            this.sync_BindToSourceControl.Name = "sync_BindToSourceControl";
            this.sync_BindToSourceControl.Size = new System.Drawing.Size(175, 17);
            this.sync_BindToSourceControl.TabIndex = 7;
            this.sync_BindToSourceControl.Text = "Bind project to source control";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(36, 143);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Provider:";
            // 
            // sync_attribute_SourceControlProviderType
            // 
            this.sync_attribute_SourceControlProviderType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.sync_attribute_SourceControlProviderType.Items.AddRange(new object[] {
            "Git",
            "Subversion",
            "Perforce",
            "Team Foundation Server"});
            this.sync_attribute_SourceControlProviderType.Location = new System.Drawing.Point(160, 140);
            this.sync_attribute_SourceControlProviderType.Name = "sync_attribute_SourceControlProviderType";
            this.sync_attribute_SourceControlProviderType.Size = new System.Drawing.Size(220, 21);
            this.sync_attribute_SourceControlProviderType.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(36, 171);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(112, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Database:";
            // 
            // sync_attribute_SourceControlDatabase
            // 
            this.sync_attribute_SourceControlDatabase.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.sync_attribute_SourceControlDatabase.Location = new System.Drawing.Point(160, 168);
            this.sync_attribute_SourceControlDatabase.Name = "sync_attribute_SourceControlDatabase";
            this.sync_attribute_SourceControlDatabase.Size = new System.Drawing.Size(408, 20);
            this.sync_attribute_SourceControlDatabase.TabIndex = 11;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(36, 199);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(112, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Database root:";
            // 
            // sync_attribute_SourceControlDatabaseRoot
            // 
            this.sync_attribute_SourceControlDatabaseRoot.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.sync_attribute_SourceControlDatabaseRoot.Location = new System.Drawing.Point(160, 196);
            this.sync_attribute_SourceControlDatabaseRoot.Name = "sync_attribute_SourceControlDatabaseRoot";
            this.sync_attribute_SourceControlDatabaseRoot.Size = new System.Drawing.Size(408, 20);
            this.sync_attribute_SourceControlDatabaseRoot.TabIndex = 13;
            // 
            // sync_attribute_CheckOutNow
            // 
            this.sync_attribute_CheckOutNow.AutoSize = true;
            this.sync_attribute_CheckOutNow.Location = new System.Drawing.Point(160, 225);
            this.sync_attribute_CheckOutNow.Name = "sync_attribute_CheckOutNow";
            this.sync_attribute_CheckOutNow.Size = new System.Drawing.Size(120, 17);
            this.sync_attribute_CheckOutNow.TabIndex = 14;
            this.sync_attribute_CheckOutNow.Text = "Check out files now";
            // 
            // ImportEnterProjectInfoDialogPage
            // 
            this.ClientSize = new System.Drawing.Size(599, 342);
            this.Controls.Add(this.sync_attribute_CheckOutNow);
            this.Controls.Add(this.sync_attribute_SourceControlDatabaseRoot);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.sync_attribute_SourceControlDatabase);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.sync_attribute_SourceControlProviderType);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.sync_BindToSourceControl);
            this.Controls.Add(this.mPickFolder);
            this.Controls.Add(this.sync_attribute_ProjectFolder);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.sync_attribute_ProjectName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mExistingProject);
            this.Controls.Add(this.mNewProject);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(615, 380);
            this.Name = "ImportEnterProjectInfoDialogPage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Project";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private RadioButton mNewProject;
        private RadioButton mExistingProject;
        private Label label1;
        private TextBox sync_attribute_ProjectName;
        private Label label2;
        private TextBox sync_attribute_ProjectFolder;
        private Button mPickFolder;
        private CheckBox sync_BindToSourceControl;
        private Label label3;
        private ComboBox sync_attribute_SourceControlProviderType;
        private Label label4;
        private TextBox sync_attribute_SourceControlDatabase;
        private Label label5;
        private TextBox sync_attribute_SourceControlDatabaseRoot;
        private CheckBox sync_attribute_CheckOutNow;

        #endregion

    }

}
