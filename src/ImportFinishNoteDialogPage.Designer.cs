using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.CatapultImportUserInterfaceKit {
    partial class ImportFinishNoteDialogPage {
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
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(25, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(360, 80);
            this.label1.TabIndex = 0;
            this.label1.Text = "The DITA Import wizard is ready to start importing. Click the \"Finish\" button to start the import.";
            // 
            // ImportFinishNoteDialogPage
            // 
            this.ClientSize = new System.Drawing.Size(409, 75);
            this.Controls.Add(this.label1);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(425, 111);
            this.Name = "ImportFinishNoteDialogPage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Finish";
            this.ResumeLayout(false);
        }
        private System.Windows.Forms.Label label1;

        #endregion

    }
}
