/*
 * Shows the files an import produced so the user can accept or cancel the import. The caller sets
 * the properties before the dialog opens. OnDialogInit builds the table from OutUrls, and
 * OnDialogVisible selects the first topic. Each selection change then calls UpdatePreview, which
 * loads the converted file and, for HTML conversions only, the matching original through the two
 * URL maps. The Show Source checkbox switches both browsers between rendered and source view, and
 * Accept and Cancel close the dialog with OK and Cancel.
 */
namespace TELTATRO.CatapultImportUserInterfaceKit
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using TELTATRO.CoreKit;
	using TELTATRO.AppKit;
	using TELTATRO.CatapultProjectKit;
	using TELTATRO.FileBrowserKit;
	using TELTATRO.CommonInterfacesKit;
	using TELTATRO.HtmlConversionKit;

	public class ResultDialog : TELTATRO.AppKit.Dialog
	{
		// Properties
		public IImporterController ImporterController { get; set; }
		/// <summary>
		/// Must be set before OnDialogInit unless PreviewMode is on; each entry becomes one table
		/// row whose Tag holds its Url.
		/// </summary>
		public UrlTimeStampList OutUrls { get; set; }
		/// <summary>
		/// The Folder column shows each file's folder relative to this root.
		/// </summary>
		public IUrl ProjectRoot { get; set; }
		/// <summary>
		/// When false, the Original tab is removed and UpdatePreview stops after loading the
		/// converted view.
		/// </summary>
		public bool IsHtmlConversion { get; set; }

		/// <summary>
		/// Maps an output file to its source file; UpdatePreview checks this map first.
		/// </summary>
		public Dictionary<Url, Url> ConvertedToOriginalMap { get; set; }
		/// <summary>
		/// Used only for stylesheet rows that the first map lacks; unlike a hit in the first map, a
		/// hit here is passed through GeneratePreviewUrl before it is loaded.
		/// </summary>
		public Dictionary<Url, Url> ConvertedResourceMap { get; set; }

		public override void InitLocalizedStrings()
		{
			base.InitLocalizedStrings();

			this.Text = S.Get(178, "Accept Imported Documents");

			mConvertedTabPage.Text = S.Get(176, "Converted");
			mOriginalTabPage.Text = S.Get(175, "Original");
			mCancel.Text = TELTATRO.AppKit.SharedStrings.DialogCancel;
			mOK.Text = S.Get(173, "Accept");
			label1.Text = S.Get(172, "The import is complete. Please review the generated documents and accept/cancel the import.");
			mShowSource.Text = S.Get(205, "Show Source Code");
			Text = S.Get(220, "Accept Imported Documents");

		}

		public ResultDialog() : base()
		{
			HelpSystemCSHID = "Accept_Imported_Documents_Dialog";

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The table and tabs are wrapped in a splitter only when a shared application exists;
			// otherwise they keep the panel's fixed layout.
			if (TELTATRO.AppKit.Application.Shared != null)
			{
				WrapInVerticalSplitter(mTable, tabControl1);
			}
		}

		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);
			if (IsHtmlConversion)
			{
				mOriginalBrowser.WebBrowser.ScriptErrorsSuppressed = true;
				// With the designer's 253x340 tab page, the browser becomes 238x325.
				mOriginalBrowser.Size = mOriginalTabPage.Size - new System.Drawing.Size(15, 15); // To get rid of the scrollbars
			}
			else
			{
				tabControl1.Controls.Remove(mOriginalTabPage);
			}
			mConvertedBrowser.WebBrowser.ScriptErrorsSuppressed = true;

			// In the non-HTML case the original browser keeps its designer size of 240x334, and
			// the converted browser copies that size.
			mConvertedBrowser.Size = mOriginalBrowser.Size;

			mTable.AllowUserToDeleteRows = false;
			mTable.AllowUserToResizeColumns = false;
			mTable.AllowUserToAddRows = false;
			mTable.AllowUserToResizeRows = false;
			mTable.MultiSelect = true;
			mTable.RowHeadersVisible = false;
			mTable.BackgroundColor = Color.White;
			mTable.GridColor = this.mTable.BackgroundColor;
			mTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// The column names File, Type and Folder must match the string keys used to fill the
			// cells below.
			mTable.Columns.Clear();
			var	col = DataGridViewHelper.CreateStandardTextBoxColumn("File", S.Get(8, "File"), true);
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			mTable.Columns.Add(col);
			col = DataGridViewHelper.CreateStandardTextBoxColumn("Type", S.Get(10, "Type"), true);
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			mTable.Columns.Add(col);
			col = DataGridViewHelper.CreateStandardTextBoxColumn("Folder", S.Get(11, "Folder"), true);
			mTable.Columns.Add(col);
			mTable.Columns.Add(DataGridViewHelper.CreateFillerColumn());

			// In preview mode no rows are added, so UpdatePreview finds no selection and shows
			// empty previews.
			if (!PreviewMode)
			{
				foreach (UrlTimeStamp urlTs in OutUrls)
				{
					var url = urlTs.Url;
					var row = AddRow(mTable, url.Name);
					row.Tag = url;
					row.Cells["Folder"].Value = url.ToFolder().ToRelative(ProjectRoot);
					row.Cells["Type"].Value = url.Extension;
				}
			}
		}

		protected override void OnDialogVisible(EventArgs e)
		{
			if (!IsHtmlConversion)
				mConvertedTabPage.Text = S.Get(215, "Imported");
			mOriginalBrowser.Header.Visible = false;
			mConvertedBrowser.Header.Visible = false;

			base.OnDialogVisible(e);

			// Find topic and select it so it's displayed/
			for (int i = 0; i < mTable.Rows.Count; i++)
			{
				var row = mTable.Rows[i];
				var url = row.Tag as Url;
				// Only the first topic row is selected. Row 0 is deselected when the match lies
				// elsewhere, so the preview does not pick up the first row. If there is no topic,
				// the selection is left as it is.
				if (url.HasExtensionIn(FileExtensions.Topic))
				{
					row.Selected = true;
					if (i != 0)
						mTable.Rows[0].Selected = false;
					break;
				}
			}
			// This runs even when no topic was found, so the browsers never stay blank from the
			// designer.
			UpdatePreview();
		}

		protected override void OnSelectedIndexChanged(Control c)
		{
			base.OnSelectedIndexChanged(c);
			// Only selection changes in the table refresh the preview.
			if (c == mTable)
				UpdatePreview();
		}

		protected override bool OnControlClicked(Control c)
		{
			// The click is handled here only outside preview mode: both browsers show source while
			// the box is checked. Returning true stops the base handling.
			if (c == mShowSource && !PreviewMode)
			{
				mOriginalBrowser.DisplayBrowser = !mShowSource.Checked;
				mConvertedBrowser.DisplayBrowser = !mShowSource.Checked;
				return true;
			}
			return base.OnControlClicked(c);
		}


		protected void UpdatePreview()
		{
			if (mTable.SelectedRows.Count == 0)
			{
				mOriginalBrowser.WebBrowser.DocumentStream = GetEmptyPreviewStream();
				mConvertedBrowser.WebBrowser.DocumentStream = GetEmptyPreviewStream();
			}
			else
			{
				// MultiSelect is on, but only the first entry in SelectedRows is previewed.
				var url = mTable.SelectedRows[0].Tag as Url;
				mConvertedBrowser.WebBrowser.UseSystemThemeColors = mOriginalBrowser.WebBrowser.UseSystemThemeColors = url.HasExtensionIn(CatapultCssFile.ExtensionList);
				// Source view is offered for topics, stylesheets, xhtml and xaml files.
				mShowSource.Enabled = url.HasExtensionIn(FileExtensions.Union(FileExtensions.Topic, FileExtensions.StyleSheet, "xhtml", "xaml"));
				// When a file cannot show source but the box is still checked, the box is cleared
				// and the click is replayed, so both browsers return to rendered view.
				if (!mShowSource.Enabled && mShowSource.Checked)
				{
					mShowSource.Checked = false;
					OnControlClicked(mShowSource);
				}

				var convertedUrl = ImporterController.GeneratePreviewUrl(url);
			
				// If the controller gives no URL, or a URL whose file is missing, both tabs get a
				// placeholder and source view is disabled.
				if (convertedUrl == null || !convertedUrl.DoesFileExist())
				{
					mConvertedBrowser.LoadDocumentText(S.Get(203, "(no preview available)"));
					mOriginalBrowser.LoadDocumentText(S.Get(204, "(no preview available)"));
					mShowSource.Enabled = false;
				}
				else
				{
					mConvertedBrowser.LoadSource(convertedUrl);

					if (!IsHtmlConversion)
						return;

					// Get source URL
					Url sourceUrl = null;
					// For example, a .css row missing from the first map is looked up in
					// ConvertedResourceMap, and that hit is then turned into a preview URL.
					if (ConvertedToOriginalMap != null)
						ConvertedToOriginalMap.TryGetValue(url, out sourceUrl);
					if (sourceUrl == null && url.HasExtensionIn(CatapultCssFile.ExtensionList))
					{
						if (ConvertedResourceMap != null)
							ConvertedResourceMap.TryGetValue(url, out sourceUrl);
						if (sourceUrl != null)
							sourceUrl = ImporterController.GeneratePreviewUrl(sourceUrl);
					}

					if (sourceUrl != null && !sourceUrl.IsEmpty)
						mOriginalBrowser.LoadSource(sourceUrl);
					else
					{
						mOriginalBrowser.LoadDocumentText(S.Get(171, "Unable to load source file..."));
						// For xaml files without a source, the checkbox is cleared and disabled,
						// and both browsers are forced back to rendered view.
						if (url.HasExtensionIn("xaml"))
						{
							mShowSource.Enabled = false;
							mShowSource.Checked = false;
							mOriginalBrowser.DisplayBrowser = !mShowSource.Checked;
							mConvertedBrowser.DisplayBrowser = !mShowSource.Checked;
						}
					}
				}
			}
		}

		/// <summary>
		/// Cleans up any resources being used
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable
		/// </summary>
		private System.ComponentModel.Container components = null;

		// Designer Variables
		private Label label1;
		private Button mOK;
		private Button mCancel;
		private CustomDataGridView mTable;
		private BrowserAndSourceComboControl mOriginalBrowser;
		private BrowserAndSourceComboControl mConvertedBrowser;
		private TabControl tabControl1;
		private TabPage mOriginalTabPage;
		private TabPage mConvertedTabPage;
		private CheckBox mShowSource;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel panel1;
		private TableLayoutPanel tableLayoutPanel2;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
            var sf = new StringFormat();
            this.label1 = new System.Windows.Forms.Label();
            this.mOK = new System.Windows.Forms.Button();
            this.mCancel = new System.Windows.Forms.Button();
            this.mTable = new TELTATRO.AppKit.CustomDataGridView();
            this.mOriginalBrowser = new TELTATRO.HtmlConversionKit.BrowserAndSourceComboControl();
            this.mConvertedBrowser = new TELTATRO.HtmlConversionKit.BrowserAndSourceComboControl();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.mConvertedTabPage = new System.Windows.Forms.TabPage();
            this.mOriginalTabPage = new System.Windows.Forms.TabPage();
            this.mShowSource = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();

            ((System.ComponentModel.ISupportInitialize)(this.mTable)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.mConvertedTabPage.SuspendLayout();
            this.mOriginalTabPage.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(6, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(637, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "The import is complete. Please review the generated documents and accept/cancel t" +
                "he import.";
            // 
            // mOK
            // 
            this.mOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOK.Location = new System.Drawing.Point(464, 9);
            this.mOK.Margin = new System.Windows.Forms.Padding(3,3,3,1);
            this.mOK.Name = "mOK";
            this.mOK.Size = new System.Drawing.Size(79, 23);
            this.mOK.TabIndex = 4;
            this.mOK.Text = "Accept";
            // 
            // mCancel
            // 
            this.mCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancel.Location = new System.Drawing.Point(549, 9);
            this.mCancel.Margin = new System.Windows.Forms.Padding(3,3,3,1);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(79, 23);
            this.mCancel.TabIndex = 4;
            this.mCancel.Text = "Cancel";
            // 
            // mTable
            // 
            this.mTable.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTable.AutoCommitCheckBoxes = false;
            this.mTable.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mTable.AutoSaveSettings = true;
            this.mTable.AutoSelectOnRightClick = true;
            this.mTable.BackgroundColor = System.Drawing.Color.White;
            this.mTable.BorderColor = System.Drawing.Color.DarkGray;
            this.mTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mTable.DisplayRowIndeces = false;
            this.mTable.HandleClipboardCommands = true;
            this.mTable.InLoadValue = 0;
            this.mTable.KeySearchColumnIndex = 0;
            this.mTable.Language = null;
            this.mTable.ListValueColumn = null;
            this.mTable.Location = new System.Drawing.Point(3, 3);
            this.mTable.Name = "mTable";
            this.mTable.RemoveRowsOnDelete = false;
            this.mTable.RemoveSelectedRowsOnDelete = false;
            sf.Alignment = System.Drawing.StringAlignment.Far;
            sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            sf.LineAlignment = System.Drawing.StringAlignment.Center;
            sf.Trimming = System.Drawing.StringTrimming.Character;
            this.mTable.RowIndexFormat = sf;
            this.mTable.RowIndexFormatRightMargin = 5;
            this.mTable.SaveColumnOrder = true;
            this.mTable.SaveUniqueColumnOrder = true;
            this.mTable.ShowColumnHeaderContextMenu = false;
            this.mTable.Size = new System.Drawing.Size(355, 366);
            this.mTable.SupportsFind = false;
            this.mTable.SupportsReplace = false;
            this.mTable.SyncXml = false;
            this.mTable.SyncXmlChild = "Node";
            this.mTable.SyncXmlFromChildValues = false;
            this.mTable.SyncXmlRoot = "Root";
            this.mTable.TabIndex = 1;
            this.mTable.UpdateSelectedCheckBoxesInBulk = false;
            this.mTable.WithinInit = false;
            // 
            // mOriginalBrowser
            // 
            this.mOriginalBrowser.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mOriginalBrowser.DisplayBrowser = true;
            this.mOriginalBrowser.Location = new System.Drawing.Point(7, 7);
            this.mOriginalBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.mOriginalBrowser.Name = "mOriginalBrowser";
            this.mOriginalBrowser.Padding = new System.Windows.Forms.Padding(1);
            this.mOriginalBrowser.Size = new System.Drawing.Size(240, 334);
            this.mOriginalBrowser.TabIndex = 2;
            // 
            // mConvertedBrowser
            // 
            this.mConvertedBrowser.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mConvertedBrowser.DisplayBrowser = true;
            this.mConvertedBrowser.Location = new System.Drawing.Point(7, 7);
            this.mConvertedBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.mConvertedBrowser.Name = "mConvertedBrowser";
            this.mConvertedBrowser.Padding = new System.Windows.Forms.Padding(1);
            this.mConvertedBrowser.Size = new System.Drawing.Size(197, 384);
            this.mConvertedBrowser.TabIndex = 3;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.mConvertedTabPage);
            this.tabControl1.Controls.Add(this.mOriginalTabPage);
            this.tabControl1.Location = new System.Drawing.Point(364, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(261, 366);
            this.tabControl1.TabIndex = 7;
            // 
            // mConvertedTabPage
            // 
            this.mConvertedTabPage.Controls.Add(this.mConvertedBrowser);
            this.mConvertedTabPage.Location = new System.Drawing.Point(4, 22);
            this.mConvertedTabPage.Name = "mConvertedTabPage";
            this.mConvertedTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mConvertedTabPage.Size = new System.Drawing.Size(253, 340);
            this.mConvertedTabPage.TabIndex = 0;
            this.mConvertedTabPage.Text = "Converted";
            this.mConvertedTabPage.UseVisualStyleBackColor = true;
            // 
            // mOriginalTabPage
            // 
            this.mOriginalTabPage.Controls.Add(this.mOriginalBrowser);
            this.mOriginalTabPage.Location = new System.Drawing.Point(4, 22);
            this.mOriginalTabPage.Name = "mOriginalTabPage";
            this.mOriginalTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mOriginalTabPage.Size = new System.Drawing.Size(253, 340);
            this.mOriginalTabPage.TabIndex = 1;
            this.mOriginalTabPage.Text = "Original";
            this.mOriginalTabPage.UseVisualStyleBackColor = true;
            // 
            // mShowSource
            // 
            this.mShowSource.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.mShowSource.AutoSize = true;
            this.mShowSource.Location = new System.Drawing.Point(9, 11);
            this.mShowSource.Name = "mShowSource";
            this.mShowSource.Size = new System.Drawing.Size(118, 17);
            this.mShowSource.TabIndex = 8;
            this.mShowSource.Text = "Show Source Code";
            this.mShowSource.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.mCancel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.mOK, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.mShowSource, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 403);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(6);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(637, 39);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mTable);
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(6, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(637, 372);
            this.panel1.TabIndex = 10;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.Padding = new System.Windows.Forms.Padding(3);
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(649, 448);
            this.tableLayoutPanel2.TabIndex = 11;
            // 
            // ResultDialog
            //
            this.AcceptButton = this.mOK;
            this.ClientSize = new System.Drawing.Size(649, 448);
            this.Controls.Add(this.tableLayoutPanel2);
            this.MinimumSize = new System.Drawing.Size(496, 410);
            this.Name = "ResultDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Accept Imported Documents";
            ((System.ComponentModel.ISupportInitialize)(this.mTable)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.mConvertedTabPage.ResumeLayout(false);
            this.mOriginalTabPage.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
