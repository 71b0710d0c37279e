using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
namespace TELTATRO.CatapultImportUserInterfaceKit
{
    public partial class ImportSelectSourceFilesDialogPage : Dialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		 protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
        
        /// <summary>
        /// Required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            mPickSource = new Button();
            sync_attribute_SourceFiles = new DataGridViewEx();
            mUp = new Button();
            mDown = new Button();
            sync_attribute_KeepSourceLinks = new CheckBox();
            sync_attribute_CreateBackups = new CheckBox();
            mOpenFile = new Button();
            mPreviewConversion = new Button();
            mRemove = new Button();
            mPickFolder = new Button();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)sync_attribute_SourceFiles).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // mPickSource
            // 
            mPickSource.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            mPickSource.Location = new Point(398, 3);
            mPickSource.Name = "mPickSource";
            mPickSource.Size = new Size(24, 24);
            mPickSource.TabIndex = 4;
            // 
            // sync_attribute_SourceFiles
            // 
            sync_attribute_SourceFiles.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            sync_attribute_SourceFiles.Dock = DockStyle.Fill;
            sync_attribute_SourceFiles.Location = new Point(6, 6);
            sync_attribute_SourceFiles.Name = "sync_attribute_SourceFiles";
            sync_attribute_SourceFiles.Size = new Size(515, 201);
            sync_attribute_SourceFiles.TabIndex = 0;
            // 
            // mUp
            // 
            mUp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            mUp.Location = new Point(458, 3);
            mUp.Name = "mUp";
            mUp.Size = new Size(24, 24);
            mUp.TabIndex = 6;
            // 
            // mDown
            // 
            mDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            mDown.Location = new Point(488, 3);
            mDown.Name = "mDown";
            mDown.Size = new Size(24, 24);
            mDown.TabIndex = 7;
            // 
            // sync_attribute_KeepSourceLinks
            // 
            sync_attribute_KeepSourceLinks.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            sync_attribute_KeepSourceLinks.AutoSize = true;
            sync_attribute_KeepSourceLinks.Location = new Point(3, 3);
            sync_attribute_KeepSourceLinks.Name = "sync_attribute_KeepSourceLinks";
            sync_attribute_KeepSourceLinks.Size = new Size(200, 17);
            sync_attribute_KeepSourceLinks.TabIndex = 8;
            sync_attribute_KeepSourceLinks.Text = SharedStrings.LinkGeneratedFiles;
            sync_attribute_KeepSourceLinks.UseVisualStyleBackColor = true;
            // 
            // sync_attribute_CreateBackups
            // 
            sync_attribute_CreateBackups.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            sync_attribute_CreateBackups.AutoSize = true;
            sync_attribute_CreateBackups.Location = new Point(209, 3);
            sync_attribute_CreateBackups.Name = "sync_attribute_CreateBackups";
            sync_attribute_CreateBackups.Size = new Size(176, 17);
            sync_attribute_CreateBackups.TabIndex = 9;
            sync_attribute_CreateBackups.Text = "Create Backups of Original Files";
            sync_attribute_CreateBackups.UseVisualStyleBackColor = true;
            // 
            // mOpenFile
            // 
            mOpenFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            mOpenFile.Location = new Point(3, 3);
            mOpenFile.Name = "mOpenFile";
            mOpenFile.Size = new Size(24, 24);
            mOpenFile.TabIndex = 1;
            // 
            // mPreviewConversion
            // 
            mPreviewConversion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            mPreviewConversion.Location = new Point(33, 3);
            mPreviewConversion.Name = "mPreviewConversion";
            mPreviewConversion.Size = new Size(24, 24);
            mPreviewConversion.TabIndex = 2;
            // 
            // mRemove
            // 
            mRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            mRemove.Location = new Point(428, 3);
            mRemove.Name = "mRemove";
            mRemove.Size = new Size(24, 24);
            mRemove.TabIndex = 5;
            // 
            // mPickFolder
            // 
            mPickFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            mPickFolder.Location = new Point(368, 3);
            mPickFolder.Name = "mPickFolder";
            mPickFolder.Size = new Size(24, 24);
            mPickFolder.TabIndex = 3;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 7;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(mOpenFile, 0, 0);
            tableLayoutPanel1.Controls.Add(mRemove, 4, 0);
            tableLayoutPanel1.Controls.Add(mPreviewConversion, 1, 0);
            tableLayoutPanel1.Controls.Add(mDown, 6, 0);
            tableLayoutPanel1.Controls.Add(mPickFolder, 2, 0);
            tableLayoutPanel1.Controls.Add(mUp, 5, 0);
            tableLayoutPanel1.Controls.Add(mPickSource, 3, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(6, 213);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(515, 30);
            tableLayoutPanel1.TabIndex = 10;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(flowLayoutPanel1, 0, 2);
            tableLayoutPanel2.Controls.Add(sync_attribute_SourceFiles, 0, 0);
            tableLayoutPanel2.Controls.Add(tableLayoutPanel1, 0, 1);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(0, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.Padding = new Padding(3);
            tableLayoutPanel2.RowCount = 3;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.Size = new Size(527, 278);
            tableLayoutPanel2.TabIndex = 11;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(sync_attribute_KeepSourceLinks);
            flowLayoutPanel1.Controls.Add(sync_attribute_CreateBackups);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.Location = new Point(6, 249);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(515, 23);
            flowLayoutPanel1.TabIndex = 12;
            // 
            // ImportSelectSourceFilesDialogPage
            // 
            this.ClientSize = new Size(527, 278);
            Controls.Add(tableLayoutPanel2);
            this.MinimizeBox = false;
            MinimumSize = new Size(420, 209);
            this.Name = "ImportSelectSourceFilesDialogPage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            SizeGripStyle = SizeGripStyle.Show;
            this.Text = "Source Files";
            ((System.ComponentModel.ISupportInitialize)sync_attribute_SourceFiles).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private Button mPickSource;
        private DataGridView sync_attribute_SourceFiles;
        private Button mUp;
        private Button mDown;
        private CheckBox sync_attribute_KeepSourceLinks;
        private CheckBox sync_attribute_CreateBackups;
        private Button mOpenFile;
        private Button mPreviewConversion;
        private Button mRemove;
        private Button mPickFolder;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel1;
    }
}
