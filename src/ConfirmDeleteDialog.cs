/*
 * Shows one row per entry of OutUrls, with an Overwrite check box that starts unchecked, the
 * file's change date, its extension and its folder relative to ProjectRoot, next to a browser pane
 * that previews the selected row. The four buttons check or clear the Overwrite box on all rows or
 * only on the selected ones. When the input is accepted, each row left unchecked whose Tag holds a
 * Url goes into FilesToKeep. Callers therefore set OutUrls and ProjectRoot before the dialog
 * initializes and read FilesToKeep after it closes.
 */
using System;
using System.Windows.Forms;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using System.Drawing;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
    /// <summary>
    /// Lets the user choose which changed, previously imported documents to overwrite.
    /// </summary>
    public class ConfirmDeleteDialog : Dialog
    {
        /// <summary>
        /// Enumerated with no null check in OnDialogInit whenever PreviewMode is off, so it must be
        /// assigned before the dialog runs.
        /// </summary>
        private UrlTimeStampList mOutUrls;
        public UrlTimeStampList OutUrls
        { get { return mOutUrls; } set { mOutUrls = value; } }
        private IUrl mProjectRoot;
        public IUrl ProjectRoot
        { get { return mProjectRoot; } set { mProjectRoot = value; } }
        /// <summary>
        /// Starts as an empty list, so FilesToKeep is never null before acceptance; OnAcceptInput
        /// replaces it with a new list rather than adding to it.
        /// </summary>
        private UrlList mFilesToKeep = new UrlList();
        public UrlList FilesToKeep
        { get { return mFilesToKeep; } }
        private string ImportType { get; set; }
        private System.Windows.Forms.Button mCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button mOK;
        private CustomDataGridView mTable;
        private CustomWebBrowser mBrowser;
        private Button mClearAll;
        private Button mSelectAll;
        private Button mCheckSelected;
        private Button mClearSelected;

        public ConfirmDeleteDialog(string importType)
        {
            InitializeComponent();
            ImportType = importType;
            // The splitter is only built when a shared application instance exists; otherwise the
            // table and browser keep the fixed side-by-side layout from InitializeComponent.
            if (TELTATRO.AppKit.Application.Shared != null)
            {
                WrapInVerticalSplitter(mTable, mBrowser);
            }

            // Only the Word and Frame import types get a context help id; any other type leaves
            // HelpSystemCSHID unchanged.
            if (ImportType == ImportTypes.Word)
            {
                HelpSystemCSHID = "Confirm_Overwrite_Documents_Dialog1";
            }
            else if (ImportType == ImportTypes.Frame)
            {
                HelpSystemCSHID = "Confirm_Overwrite_Documents_Dialog2";
            }
        }

        public override void InitLocalizedStrings()
        {
            base.InitLocalizedStrings();
            mClearAll.Text = S.Get(39, "Clear All");
            mSelectAll.Text = S.Get(142, "Select All");
            mCheckSelected.Text = S.Get(143, "Check Selected");
            mClearSelected.Text = S.Get(144, "Clear Selected");

            Text = S.Get(14, "Confirm Overwrite Documents");
            mCancel.Text = SharedStrings.DialogCancel;
            mOK.Text = SharedStrings.DialogOK;
            label1.Text = S.Get(164, "Some previously imported documents have been changed, do you want to overwrite these?\r\n ");
        }

        /// <summary>
        /// Returning true marks the click as handled here; every other control falls through to the
        /// base dialog's handling.
        /// </summary>
        protected override bool OnControlClicked(Control c)
        {
            if (c == mSelectAll)
            {
                mTable.CheckAllRows("Overwrite", true);
                return true;
            }
            else if (c == mClearAll)
            {
                mTable.CheckAllRows("Overwrite", false);
                return true;
            }
            else if (c == mCheckSelected)
            {
                mTable.CheckSelectedRows("Overwrite", true);
                return true;
            }
            else if (c == mClearSelected)
            {
                mTable.CheckSelectedRows("Overwrite", false);
                return true;
            }
            return base.OnControlClicked(c);
        }

        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);
            mTable.AllowUserToDeleteRows = false;
            mTable.AllowUserToResizeColumns = false;
            mTable.AllowUserToAddRows = false;
            mTable.AllowUserToResizeRows = false;
            mTable.MultiSelect = true;
            mTable.RowHeadersVisible = false;
            mTable.BackgroundColor = Color.White;
            mTable.GridColor = mTable.BackgroundColor;
            mTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The columns are rebuilt so each named column exists once; the names "Overwrite",
            // "File", "Date", "Type" and "Folder" are the keys used by the row loop below, the
            // button handlers and OnAcceptInput.
            mTable.Columns.Clear();

            var col = mTable.AddStandardCheckboxColumn("Overwrite", S.Get(7, "Overwrite"));
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            mTable.AddStandardTextColumn("File", S.Get(8, "File"));
            mTable.AddStandardTextColumn("Date", S.Get(9, "Change Date"));
            mTable.AddStandardTextColumn("Type", S.Get(10, "Type"));
            mTable.AddStandardTextColumn("Folder", S.Get(11, "Folder"));
            mTable.AddFillerColumn();

            // In preview mode no rows are added, so the table stays empty and OnAcceptInput keeps
            // no files.
            if (!PreviewMode)
            {
                foreach (var file in mOutUrls)
                {
                    var url = file.Url;
                    var row = AddRow(mTable);
                    // The Url stored in Tag is what UpdatePreview navigates to and what
                    // OnAcceptInput adds to FilesToKeep.
                    row.Tag = url;
                    row.Cells["Overwrite"].Value = false;
                    row.Cells["File"].Value = url.Name;
                    // Shows the file's current last-write time read from disk, not the timestamp
                    // held in the list entry.
                    row.Cells["Date"].Value = url.TryGetLastWriteTime(false).ToString();
                    row.Cells["Folder"].Value = url.ToFolder().ToRelative(ProjectRoot);
                    row.Cells["Type"].Value = url.Extension;
                }
            }
        }

        protected override void OnDialogVisible(EventArgs e)
        {
            base.OnDialogVisible(e);
            UpdatePreview();
        }

        protected override void OnSelectedIndexChanged(Control c)
        {
            base.OnSelectedIndexChanged(c);
            if (c == mTable)
            {
                UpdatePreview();
            }
        }

        protected override void OnUpdateUI(Control c)
        {
            base.OnUpdateUI(c);
        }

        protected override void OnAcceptInput(EventArgs e)
        {
            base.OnAcceptInput(e);
            // produce a list of files with their new load state
            mFilesToKeep = new UrlList();
            foreach (DataGridViewRow row in mTable.Rows)
            {
                // A null or unreadable cell value counts as false, so such a row is treated as
                // unchecked and its file is kept.
                bool overwrite = Value.GetBooleanValue(row.Cells["Overwrite"].Value, false);
                // We only return that files that are not to be overwritten
                if (!overwrite)
                {
                    Url url = row.Tag as Url;
                    if (url != null)
                    {
                        mFilesToKeep.Add(url);
                    }
                }
            }
        }

        protected void UpdatePreview()
        {
            // With several rows selected only the first entry of SelectedRows is previewed; with
            // none, a placeholder text is shown.
            if (mTable.SelectedRows.Count == 0)
            {
                mBrowser.DocumentText = Dialog.NoSelectionText;
            }
            else
            {
                Url urlToPreview = mTable.SelectedRows[0].Tag as Url;
                // Only topic files are loaded into the browser; every other extension, and a row
                // without a Url tag, shows the no-preview text.
                if (urlToPreview != null && urlToPreview.HasExtensionIn(CatapultTopicFile.ExtensionList))
                    mBrowser.Navigate(urlToPreview.ToString());
                else
                    mBrowser.DocumentText = Dialog.NoPreviewText;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region .NET generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmDeleteDialog));
            this.mCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.mOK = new System.Windows.Forms.Button();
            this.mTable = new TELTATRO.AppKit.CustomDataGridView();
            this.mBrowser = new TELTATRO.AppKit.CustomWebBrowser();
            this.mClearAll = new System.Windows.Forms.Button();
            this.mSelectAll = new System.Windows.Forms.Button();
            this.mCheckSelected = new System.Windows.Forms.Button();
            this.mClearSelected = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.mTable)).BeginInit();
            this.SuspendLayout();
            // 
            // mCancel
            // 
            this.mCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancel.Location = new System.Drawing.Point(557, 415);
            this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(79, 23);
            this.mCancel.TabIndex = 8;
            this.mCancel.Text = "Cancel";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(624, 37);
            this.label1.TabIndex = 0;
            this.label1.Text = "Some previously imported documents have been changed, do you want to overwrite th" +
                "ese?\r\n ";
            // 
            // mOK
            // 
            this.mOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOK.Location = new System.Drawing.Point(472, 415);
            this.mOK.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mOK.Name = "mOK";
            this.mOK.Size = new System.Drawing.Size(79, 23);
            this.mOK.TabIndex = 7;
            this.mOK.Text = "OK";
            // 
            // mTable
            // 
            this.mTable.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mTable.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mTable.AutoSelectOnRightClick = true;
            this.mTable.BackgroundColor = System.Drawing.Color.White;
            this.mTable.BorderColor = System.Drawing.Color.DarkGray;
            this.mTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mTable.Location = new System.Drawing.Point(15, 54);
            this.mTable.Name = "mTable";
            this.mTable.RemoveSelectedRowsOnDelete = false;
            this.mTable.Size = new System.Drawing.Size(297, 347);
            this.mTable.SyncXml = false;
            this.mTable.SyncXmlChild = "Node";
            this.mTable.SyncXmlRoot = "Root";
            this.mTable.TabIndex = 1;
            // 
            // mBrowser
            // 
            this.mBrowser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mBrowser.BorderColor = System.Drawing.Color.DarkGray;
            this.mBrowser.Location = new System.Drawing.Point(318, 54);
            this.mBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.mBrowser.Name = "mBrowser";
            this.mBrowser.Padding = new System.Windows.Forms.Padding(1);
            this.mBrowser.Size = new System.Drawing.Size(318, 347);
            this.mBrowser.TabIndex = 2;
            this.mBrowser.Url = "about:blank";
            // 
            // mClearAll
            // 
            this.mClearAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.mClearAll.Location = new System.Drawing.Point(100, 415);
            this.mClearAll.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mClearAll.Name = "mClearAll";
            this.mClearAll.Size = new System.Drawing.Size(79, 23);
            this.mClearAll.TabIndex = 4;
            this.mClearAll.Text = "Clear All";
            // 
            // mSelectAll
            // 
            this.mSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.mSelectAll.Location = new System.Drawing.Point(15, 415);
            this.mSelectAll.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mSelectAll.Name = "mSelectAll";
            this.mSelectAll.Size = new System.Drawing.Size(79, 23);
            this.mSelectAll.TabIndex = 3;
            this.mSelectAll.Text = "Select All";
            // 
            // mCheckSelected
            // 
            this.mCheckSelected.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.mCheckSelected.Location = new System.Drawing.Point(185, 415);
            this.mCheckSelected.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mCheckSelected.Name = "mCheckSelected";
            this.mCheckSelected.Size = new System.Drawing.Size(115, 23);
            this.mCheckSelected.TabIndex = 5;
            this.mCheckSelected.Text = "Check Selected";
            // 
            // mClearSelected
            // 
            this.mClearSelected.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.mClearSelected.Location = new System.Drawing.Point(306, 415);
            this.mClearSelected.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mClearSelected.Name = "mClearSelected";
            this.mClearSelected.Size = new System.Drawing.Size(115, 23);
            this.mClearSelected.TabIndex = 6;
            this.mClearSelected.Text = "Clear Selected";
            // 
            // ConfirmDeleteDialog
            // 
            this.AcceptButton = this.mOK;
            this.CancelButton = this.mCancel;
            this.ClientSize = new System.Drawing.Size(649, 448);
            this.Controls.Add(this.mClearSelected);
            this.Controls.Add(this.mCheckSelected);
            this.Controls.Add(this.mClearAll);
            this.Controls.Add(this.mSelectAll);
            this.Controls.Add(this.mBrowser);
            this.Controls.Add(this.mTable);
            this.Controls.Add(this.mOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mCancel);
            this.MinimumSize = new System.Drawing.Size(619, 240);
            this.Name = "ConfirmDeleteDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Confirm Overwrite Documents";
            ((System.ComponentModel.ISupportInitialize)(this.mTable)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
