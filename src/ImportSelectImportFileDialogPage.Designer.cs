using System.ComponentModel;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportUserInterfaceKit {
    public partial class ImportSelectImportFileDialogPage {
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
            this.mPickSource = new System.Windows.Forms.Button();
            this.sync_attribute_ImportDocument = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mPickSource
            // 
            this.mPickSource.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
            this.mPickSource.Location = new System.Drawing.Point(298, 99);
            this.mPickSource.Name = "mPickSource";
            this.mPickSource.Size = new System.Drawing.Size(270, 22);
            this.mPickSource.TabIndex = 2;
            this.mPickSource.Text = "Saved Import Data...";
            // 
            // sync_attribute_ImportDocument
            // 
            this.sync_attribute_ImportDocument.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.sync_attribute_ImportDocument.FormattingEnabled = true;
            this.sync_attribute_ImportDocument.Location = new System.Drawing.Point(21, 72);
            this.sync_attribute_ImportDocument.Name = "sync_attribute_ImportDocument";
            this.sync_attribute_ImportDocument.Size = new System.Drawing.Size(547, 21);
            this.sync_attribute_ImportDocument.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(18, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(550, 54);
            this.label1.TabIndex = 6;
            this.label1.Text = "Click \"Saved Import Data...\" to import a project using previously selected data or" +
                " click \"Next\" to start from scratch.";
            // 
            // ImportSelectImportFileDialogPage
            // 
            this.ClientSize = new System.Drawing.Size(599, 342);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.sync_attribute_ImportDocument);
            this.Controls.Add(this.mPickSource);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(615, 380);
            this.Name = "ImportSelectImportFileDialogPage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Import File";
            this.ResumeLayout(false);
        }
        private Button mPickSource;
        private ComboBox sync_attribute_ImportDocument;
        private Label label1;

        #endregion

    }

}
