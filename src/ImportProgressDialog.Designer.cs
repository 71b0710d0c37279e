using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.CatapultImportUserInterfaceKit {
    public partial class ImportProgressDialog {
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
            this.mProgress = new System.Windows.Forms.ProgressBar();
            this.mCancel = new System.Windows.Forms.Button();
            this.mOutputBox = new TELTATRO.AppKit.OutputTabControl();
            this.mProgress2 = new System.Windows.Forms.ProgressBar();
            this.mSaveLog = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mProgress
            // 
            this.mProgress.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mProgress.Location = new System.Drawing.Point(12, 13);
            this.mProgress.Name = "mProgress";
            this.mProgress.Size = new System.Drawing.Size(401, 11);
            this.mProgress.TabIndex = 7;
            // 
            // mCancel
            // 
            this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancel.Location = new System.Drawing.Point(334, 175);
            this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(79, 23);
            this.mCancel.TabIndex = 9;
            this.mCancel.Text = "Cancel";
            // 
            // mOutputBox
            // 
            this.mOutputBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mOutputBox.Location = new System.Drawing.Point(13, 49);
            this.mOutputBox.Name = "mOutputBox";
            this.mOutputBox.SelectedIndex = 0;
            this.mOutputBox.Size = new System.Drawing.Size(400, 119);
            this.mOutputBox.TabIndex = 14;
            // 
            // mProgress2
            // 
            this.mProgress2.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mProgress2.Location = new System.Drawing.Point(12, 31);
            this.mProgress2.Name = "mProgress2";
            this.mProgress2.Size = new System.Drawing.Size(401, 11);
            this.mProgress2.TabIndex = 15;
            // 
            // mSaveLog
            // 
            this.mSaveLog.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mSaveLog.Location = new System.Drawing.Point(13, 175);
            this.mSaveLog.Name = "mSaveLog";
            this.mSaveLog.Size = new System.Drawing.Size(125, 23);
            this.mSaveLog.TabIndex = 18;
            this.mSaveLog.Text = "Save Log";
            this.mSaveLog.UseVisualStyleBackColor = true;
            // 
            // ImportProgressDialog
            // 
            this.CancelButton = this.mCancel;
            this.ClientSize = new System.Drawing.Size(426, 208);
            this.Controls.Add(this.mSaveLog);
            this.Controls.Add(this.mProgress2);
            this.Controls.Add(this.mOutputBox);
            this.Controls.Add(this.mCancel);
            this.Controls.Add(this.mProgress);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(257, 198);
            this.Name = "ImportProgressDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Import Progress";
            this.ResumeLayout(false);
        }
        private ProgressBar mProgress;
        private Button mCancel;
        private OutputTabControl mOutputBox;
        private ProgressBar mProgress2;
        private Button mSaveLog;

        #endregion

    }
}
