/*
 * Backs a dialog page where the user builds an ordered list of source files and folders for one
 * import type, given as a string and compared against ImportTypes. Each grid row keeps its Url as
 * a string in row.Tag, and the rows reach the property bag as a "|"-delimited list through the
 * base class's GetList, AddList and SaveToPropertyBag. The add, remove and move actions all change
 * the grid, then call RunOperation when the root dialog has an AcceptPropertyBag and OnUpdateUI to
 * refresh the buttons. OnDialogInit must build the icon, SourceFile and Status columns before
 * InitDataGridViewRow fills any row. OnValidateInput checks the list, saves it, and hands off to
 * the scan method of the matching import interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
    public partial class ImportSelectSourceFilesDialogPage : Dialog
    {
        /// <summary>
        /// Index of the icon column, which holds each row's image and its extension Tag.
        /// OnDialogInit sets it from the column count right after Columns.Clear(), so it ends up as
        /// 0.
        /// </summary>
        private int mIconIndex = 0;
        /// <summary>
        /// Compared against ImportTypes constants to choose file filters, the wizard subtitle,
        /// which buttons are visible, the validation rules and which import interface gets the scan
        /// call.
        /// </summary>
        private string ImportType { get; set; }
        /// <summary>
        /// When true, OnDialogVisible hides the add and reorder buttons, OnUpdateUI skips button
        /// enabling, Remove takes the Down button's position, and the wizard's next page key starts
        /// with "Convert" instead of "SourceFiles".
        /// </summary>
        public bool ConvertingProjectFiles { get; set; }
        /// <summary>
        /// Set by OnDialogActivated when the required program check fails. OnValidateInput then
        /// skips every check on this page so the wizard can leave it.
        /// </summary>
        bool mGoBackToSelectImport = false;

        #region ****** Construction ***********************************************************
        public ImportSelectSourceFilesDialogPage(string importType)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Must be set before OnDialogInit, because the SourceFile column header is built from
            // ImportType.
            ImportType = importType;
        }

        public override void InitLocalizedStrings()
        {
            base.InitLocalizedStrings();
            // Runs after the base strings, so these localized texts replace any title or checkbox
            // text the base sets.
            Text = S.Get( 119, "Source Files" );
            sync_attribute_CreateBackups.Text = S.Get(169, "Create Backups of Original Files");
        }

        /// <summary>
        /// New files go right after the row at the end of the SelectedRows collection, or at the
        /// end of the grid when nothing is selected. For example, with 4 rows and no selection, ix
        /// starts at 4 and the files land at 4, 5 and so on, in input order.
        /// </summary>
        protected void AddFiles( IEnumerable<string> files )
        {
            int ix = sync_attribute_SourceFiles.Rows.Count;
            if( sync_attribute_SourceFiles.SelectedRows.Count > 0 )
            {
                ix = sync_attribute_SourceFiles.SelectedRows[sync_attribute_SourceFiles.SelectedRows.Count - 1].Index;
                ix++;
            }
            // Duplicates are checked against a snapshot of the rows taken once, before any file
            // from this call is inserted.
            UrlList list = new UrlList( GetList( sync_attribute_SourceFiles ) );
            UrlList duplicatePathNames = new UrlList();
            foreach( string file in files )
            {
                Url fileName = new Url( file );
                if( list.IndexOf( fileName ) == -1 )
                {
                    // ix moves forward after each insert, so later files follow earlier ones and
                    // the input order is kept.
                    InsertFile( ix, fileName );
                    ix++;
                }
                else
                {
                    // Every rejected file gets its own OK prompt, and the loop then goes on with
                    // the next file.
                    UA.Format(S.Get(104, "{0}:\n\nThis file is already in the list."), fileName.ToUIString());
                    UA.ConfirmOK();
                }
            }
            if(ImportType == ImportTypes.Html && duplicatePathNames.Count > 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(S.Get(209, "The following files already exist in the project and cannot be imported.\n\n"));
                sb.Append(S.Get(210, "If you wish to convert them to XML, select them in either the Content Explorer or the File List and right click and select 'Convert to XML...'\n\n"));
                foreach(Url u in duplicatePathNames)
                    sb.AppendLine(u.ToFileSystemPath());
                UA.Format(sb.ToString());
                UA.ReportWarning();
            }
            // This will loosen up the required finish fields since there is at least a source value.
            if( RootDialog.AcceptPropertyBag != null )
            {
                RunOperation( sync_attribute_SourceFiles );
            }
        }

        /// <summary>
        /// Keeps only the unselected rows and reloads the grid from them. Selected folder rows are
        /// also removed from the "attribute_SourceFolders" entry. SelectedRows[0] is read first, so
        /// at least one row must be selected; the Remove button and Delete command are enabled only
        /// when that is true.
        /// </summary>
        protected void DeleteFiles()
        {
            //
            // Find first selected item and delete all
            //
            int ix = sync_attribute_SourceFiles.SelectedRows[0].Index;
            ix--;
            UrlList list = new UrlList();
            // The property bag stores the folders as one '|'-separated string, which is parsed
            // here and written back in list form.
            UrlList sourceFolders = new UrlList(RootDialog.PropertyBag.GetString("attribute_SourceFolders"), '|');
            bool changed = false;
            foreach( DataGridViewRow row in sync_attribute_SourceFiles.Rows )
            {
                // row.Tag holds the Url string that InitDataGridViewRow stored, and it is the
                // row's only identity here.
                Url url = new Url( row.Tag.ToString() );
                if( !row.Selected )
                    list.Add( url );
                else
                {
                    // When selected, also remove from sourceFolders
                    if( url.IsFolderPath && sourceFolders != null && sourceFolders.Count > 0 && sourceFolders.Contains(url) )
                    {
                        sourceFolders.Remove(url);
                        changed = true;
                    }
                }
            }
            // The property bag is written only when a selected folder was actually found in the
            // list, so plain file removals leave it untouched.
            if(changed)
                RootDialog.PropertyBag["attribute_SourceFolders"] = sourceFolders.ToStringList();
            ix = Math.Max( ix, 0 );
            // The grid is rebuilt from the surviving rows in their original order, passing true as
            // AddList's last argument.
            AddList( sync_attribute_SourceFiles, list.ToStringList(), true );
            // This will loosen up the required finish fields since there is at least a source value.
            if( RootDialog.AcceptPropertyBag != null )
            {
                RunOperation( sync_attribute_SourceFiles );
            }
            // Refreshes the button states, since the removal may leave no rows or no selection.
            OnUpdateUI( null );
        }

        /// <summary>
        /// Places one new row at the given index and fills it through InitDataGridViewRow.
        /// InSetControl stays raised for the whole change and is lowered after.
        /// </summary>
        protected void InsertFile( int index, Url url )
        {
            InSetControl++;
            DataGridViewRow row;
            // An index equal to the row count means append, which uses Rows.Add. Every other index
            // uses Rows.Insert.
            if( index == sync_attribute_SourceFiles.Rows.Count )
            {
                int ix = sync_attribute_SourceFiles.Rows.Add();
                row = sync_attribute_SourceFiles.Rows[ix];
            }
            else
            {
                sync_attribute_SourceFiles.Rows.Insert( index, 1 );
                row = sync_attribute_SourceFiles.Rows[index];
            }
            InitDataGridViewRow( row, url );
            InSetControl--;
         }

        /// <summary>
        /// Pulls the selected Urls out, keeps the unselected ones in their order, and reinserts the
        /// selections one slot past the last selected row. For rows A,B,C,D with B selected: ix=2,
        /// unselected is [A,C,D], and inserting B at 2 gives A,C,B,D.
        /// </summary>
        protected void MoveDown()
        {
            int ix = sync_attribute_SourceFiles.SelectedRows[sync_attribute_SourceFiles.SelectedRows.Count - 1].Index;
            ix++;
            //
            // Pull selections into a list.
            //
            UrlList selections = new UrlList();
            // Selections are collected in the order the SelectedRows collection returns them, and
            // they are reinserted in that same order.
            foreach( DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows )
            {
                selections.Add( new Url( row.Tag.ToString() ) );
            }
            //
            // Pull unselected into a list.
            //
            UrlList l = new UrlList();
            foreach( DataGridViewRow row in sync_attribute_SourceFiles.Rows )
            {
                if( !row.Selected )
                {
                    l.Add( new Url( row.Tag.ToString() ) );
                }
            }
            // Clamps ix to the end of the shortened list. With A,B,C and C selected, ix=3 but only
            // [A,B] remains, so ix becomes 2 and C stays last.
            ix = Math.Min( ix, l.Count );
            //
            // Insert selections.
            //
            foreach( Url url in selections )
            {
                l.Insert( ix, url );
                ix++;
            }
            // After the reload, SelectList reselects the moved rows by matching Urls, so another
            // move can follow at once.
            AddList( sync_attribute_SourceFiles, l.ToStringList(), true );
            SelectList( selections );
            // This will loosten up the 'finish' fields since there is at least a source value.
            if( RootDialog.AcceptPropertyBag != null )
            {
                RunOperation( sync_attribute_SourceFiles );
            }
            OnUpdateUI( null );
        }

        /// <summary>
        /// Mirror of MoveDown, but the selections go back in one slot before the first selected
        /// row. For A,B,C,D with C selected: ix=1, unselected is [A,B,D], and inserting C at 1
        /// gives A,C,B,D.
        /// </summary>
        protected void MoveUp()
        {
            int ix = GetFirstSelectedRowIndex(sync_attribute_SourceFiles);    // Index of first aka "highest"
            ix--;
            //
            // Pull selections into a list.
            //
            UrlList selections = new UrlList();
            foreach( DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows )
            {
                selections.Add( new Url( row.Tag.ToString() ) );
            }
            //
            // Pull unselected into a list.
            //
            UrlList l = new UrlList();
            foreach( DataGridViewRow row in sync_attribute_SourceFiles.Rows )
            {
                if( !row.Selected )
                {
                    l.Add( new Url( row.Tag.ToString() ) );
                }
            }
            // When the first row is already selected, ix would be -1, so it is clamped to 0 and
            // the block stays at the top.
            ix = Math.Max( ix, 0 );
            //
            // Insert selections.
            //
            foreach( Url url in selections )
            {
                l.Insert( ix, url );
                ix++;
            }
            AddList( sync_attribute_SourceFiles, l.ToStringList(), true );
            SelectList( selections );
            // This will loosten up the 'finish' fields since there is at least a source value.
            if( RootDialog.AcceptPropertyBag != null )
            {
                RunOperation( sync_attribute_SourceFiles );
            }
            OnUpdateUI( null );
        }

        /// <summary>
        /// Sends each selected, existing file or folder to FileSystem.Shared.SendFile with the
        /// "default" verb. Rows whose path is missing are skipped without a message.
        /// </summary>
        protected void OpenFiles()
        {
            foreach( DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows )
            {
                Url url = new Url( row.Tag.ToString() );
                if( url != null )
                {
                    bool folder = url.IsFolderPath;
                    if( ( folder && !url.DoesDirectoryExist() ) || ( !folder && !url.DoesFileExist() ) )
                    {
                        continue;
                    }
                    // DITA files open only if the registry reports at least one open-with command
                    // for them. Folders and other import types skip this check.
                    if(!folder && ImportType == ImportTypes.Dita)
                    {
                        OpenWithCommandList openWithList = TELTATRO.CoreKit.Registry.GetOpenWithList(url, false);
                        if(openWithList.Count == 0)
                        {
                            UserAssistent ua = new UserAssistent(ExecContext.Win32RefWindow as Control);
                            ua.Format(S.Get(161, "Failed to open {0}"), url.ToUIString());
                            ua.ConfirmOK();
                            // break ends the whole loop, so rows after the first unopenable DITA
                            // file are not processed.
                            break;
                        }
                    }
                    FileSystem.Shared.SendFile( "default", url );
                }
            }
        }

        /// <summary>
        /// Sets the selection of every row from whether its Url is in sel. Rows not in sel are
        /// explicitly deselected, so any earlier selection is replaced.
        /// </summary>
        protected void SelectList( UrlList sel )
        {
            foreach( DataGridViewRow row in sync_attribute_SourceFiles.Rows )
            {
                Url url = new Url( row.Tag.ToString() );
                if( sel.IndexOf( url ) < 0 )
                    row.Selected = false;
                else
                    row.Selected = true;
            }
        }

        /// <summary>
        /// Word, HTML and Excel replace the dialog's Filter. Frame appends three pieces with +=,
        /// the second and third starting with "|" so they form extra filter pairs. DITA uses
        /// AddFilterExtensionList. Any other type leaves the filter as it was.
        /// </summary>
        private void SetFileSelectTypes(IFileDialog dlg)
        {
            switch (ImportType)
            {
                case ImportTypes.Word:
                    dlg.Filter = S.Get(140, "Microsoft Word Documents (*.doc;*.docx;*.rtf)|*.doc;*.docx;*.rtf");
                    break;
                case ImportTypes.Frame:
                    dlg.Filter += S.Get(158, "FrameMaker Documents (*.book;*.fm;*.mif)|*.book;*.fm;*.mif");
                    dlg.Filter += S.Get(159, "|FrameMaker Books (*.book)|*.book");
                    dlg.Filter += S.Get(160, "|FrameMaker Chapters (*.fm)|*.fm");
                    break;
                case ImportTypes.Dita:
                    dlg.AddFilterExtensionList(S.Get(153, "DITA Files"), "ditamap;dita;xml");
                    dlg.AddFilterExtensionList(S.Get(154, "DITA Map Files"), "ditamap");
                    dlg.AddFilterExtensionList(S.Get(155, "DITA Topic Files"), "dita");
                    break;
                case ImportTypes.Html:
                    dlg.Filter = S.Get(166, "HTML Files (*.htm;*.html;*.xhtml)|*.htm;*.html;*.xhtml");
                    break;
                case ImportTypes.Excel:
                    dlg.Filter = S.Get(213, "Microsoft Excel Workbooks (*.xls;*.xlsx;*.csv)|*.xls;*.xlsx;*.csv");
                    break;
            }
        }

        /// <summary>
        /// Opens at most one non-modal preview per Url. Each dialog is recorded in previewMap,
        /// ChildForms and AutoDisposable, and a second request for the same Url only focuses the
        /// open window. Folders and missing files are ignored.
        /// </summary>
        protected void PreviewConversion()
        {
            foreach(DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows)
            {
                Url url = new Url(row.Tag.ToString());
                if(url != null && url.DoesFileExist())
                {
                    if(!previewMap.ContainsKey(url))
                    {
                        TELTATRO.HtmlConversionKit.HtmlConverter converter = new TELTATRO.HtmlConversionKit.HtmlConverter();
                        // The converter needs the root editor of the editor that called this
                        // dialog.
                        converter.RootEditor = FindCallerEditor().RootEditor;
                        converter.PreviewMode = true;   // Don't install content in project.
                        // Always convert html files 
                        converter.Convert(new UrlList(url));
                        // Uses the first original and first converted file, so the single-Url
                        // conversion must have produced at least one of each.
                        TELTATRO.HtmlConversionKit.ConversionPreviewDialog dlg = new TELTATRO.HtmlConversionKit.ConversionPreviewDialog(converter.OriginalPreviewFiles[0],converter.ConvertedFiles[0]);
                        dlg.PreviewOnly = true;
                        dlg.IsModal = false;
                        // ChildFormClosed undoes the three registrations below when this window
                        // closes.
                        dlg.FormClosed += new FormClosedEventHandler(ChildFormClosed);
                        dlg.Run(this);
                        previewMap.Add(url, dlg);
                        ChildForms.Add(dlg);
                        AutoDisposable.Add(dlg);
                    }
                    else
                    {
                        Form f = null;
                        previewMap.TryGetValue(url, out f);
                        if(f != null)
                            f.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Reverses what PreviewConversion registered: it unsubscribes, removes the form from
        /// previewMap by value, and drops it from ChildForms and AutoDisposable. After this,
        /// previewing the same Url builds a new dialog.
        /// </summary>
        private void ChildFormClosed(object sender, FormClosedEventArgs e)
        {
            Form f = sender as Form;
            if(f != null)
            {
                f.FormClosed -= new FormClosedEventHandler(ChildFormClosed);
                previewMap.RemoveByValue(f);
                ChildForms.Remove(f);
                AutoDisposable.Remove(f);
            }
        }
        #endregion *** protected *************************************************************

        #region ****** overrides **************************************************************

        // Private //

        Image GetUrlImage( Url url )
        {
            // Because && binds tighter than ||, this returns null exactly when the path is a
            // missing folder or a missing file.
            if( url.IsFolderPath && !url.DoesDirectoryExist() || !url.IsFolderPath && !url.DoesFileExist() )
                return null;
            // Folders get an image for their Url, and files get a small image chosen by extension.
            return url.IsFolderPath ?
                ExternalImageManager.Shared.GetImageForUrl( url ) :
                ExternalImageManager.Shared.GetSmallImageForExtension( url, true );
        }

        /// <summary>
        /// Two-way map between a previewed Url and its open preview form. Lookup by Url stops
        /// duplicate windows, and lookup by form lets the close handler remove the entry.
        /// </summary>
        private BidirectionalDictionary<TELTATRO.CoreKit.Url, Form> previewMap = new BidirectionalDictionary<TELTATRO.CoreKit.Url, Form>();
        /// <summary>
        /// Fills one row from a Url. It sets the display path, sets Status only when there is a
        /// problem, stores the icon and extension in the icon cell, and stores the Url string in
        /// row.Tag, which the rest of the page reads back.
        /// </summary>
        void InitDataGridViewRow(DataGridViewRow row, Url url )
        {
            row.Cells["SourceFile"].Value = url.ToUIString();
            DataGridViewCell cell = row.Cells["Status"];
            // A path with no extension is treated like a folder, even if IsFolderPath is false.
            if(url.IsFolderPath || string.IsNullOrEmpty(url.Extension))
            {
                if(!url.DoesDirectoryExist())
                    cell.Value = S.Get( 179, "Missing folder" );
                else
                {
                    // Empty folder check for HTML... 
                    // files with html or xhtml extensions DON'T necessarily mean valid html conversion files so we'll test for empty folder here.
                    if(ImportType == ImportTypes.Html)
                    {
                        // Collects non-hidden files with HTML extensions plus "xhtml". Only a
                        // result count of zero marks the folder as "Empty folder", and otherwise
                        // Status is left unset.
                        UrlList theList = FileSystem.Shared.CollectFiles(url, Url.ExtensionListToPatternList(FileExtensions.Union(FileExtensions.HtmlFile, "xhtml")), 
                            FileTreeOperation.File, HiddenAttributeOperation.Exclude);
                        if(theList.Count == 0)
                        {
                            cell.Value = S.Get(192, "Empty folder");
                        }
                    }
                }
            }
            else 
            {
                if(!url.DoesFileExist())
                    cell.Value = S.Get( 105, "Missing file" );
            }
            row.Cells[mIconIndex].Value = GetUrlImage( url );
            // The extension string in the Tag is what SortCompareIcons compares, because the image
            // value itself cannot be sorted.
            row.Cells[mIconIndex].Tag = url.Extension;
            row.Tag = url.ToString();
        }



        /// <summary>
        /// Returns true as soon as any selected row is a folder. Rows with a null Tag are skipped,
        /// and an empty selection gives false. OnUpdateUI uses it to disable Preview Conversion for
        /// folders.
        /// </summary>
        bool IsFolderSelected()
        {
            if( sync_attribute_SourceFiles.SelectedRows.Count == 0 )
                return false;
            foreach( DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows )
            {
                if( row.Tag == null )
                    continue;
                Url url = new Url( row.Tag.ToString() );
                if( url.IsFolderPath )
                    return true;
            }
            return false;
        }

        // Dialog //

        public override bool OnCommand(CommandContext cc)
        {
            // Takes the Delete command only while the grid has focus. The update pass enables it
            // when rows are selected, and the execute pass deletes them. All other cases go to the
            // base class.
            if(cc.Command is EditDeleteCommand)
            {
                if(cc.InUpdate)
                {
                    if( sync_attribute_SourceFiles.Focused )
                    {
                        cc.Enabled = sync_attribute_SourceFiles.SelectedRows.Count > 0;
                        return true;
                    }
                }
                if( !cc.InUpdate )
                {
                    if( sync_attribute_SourceFiles.Focused )
                    {
                        DeleteFiles();
                        return true;
                    }
                }
            }
            return base.OnCommand( cc );
        }

         /// <summary>
        /// This is a virtual since some dialogs will want to handle the difference between an
        /// internal value and a UI value.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="value"></param>
        /// <param name="ui"></param>
        public override void OnAddDataGridRow(DataGridView view, object value, string ui)
        {
            // Each value passed in becomes a new row at the end of the view, built from its string
            // form by the same InitDataGridViewRow that InsertFile uses.
            Url url = new Url( value.ToString() );
            int ix = view.Rows.Add();
            DataGridViewRow row = view.Rows[ix];
            InitDataGridViewRow( row, url );
        }

        // Control Clicks //

        protected override bool OnControlClicked( Control c )
        {
            // Opens a multi-select file dialog that starts in the folder stored under
            // "SaveFileLastFolder", if that folder still exists. It saves the chosen folder back
            // to that key, resolves .lnk shortcuts to their targets, and adds the results through
            // AddFiles.
            if( c == mPickSource )
            {
                // Determine initial directory
                using(IFileDialog fileDialog = AppComponentLoader.TryLoadFileDialog())
                {
                    fileDialog.MultiSelect = true;
                    fileDialog.CanSelectFolder = false;
                    fileDialog.CheckFileExists = true;
                    string lastFolder = Registry.GetString( "SaveFileLastFolder", null );
                    if( lastFolder != null && FileSystem.Shared.DoesDirectoryExist( new Url( lastFolder )) )
                        fileDialog.InitialDirectory = lastFolder;
                    SetFileSelectTypes(fileDialog);
                    DialogResult result = fileDialog.Run( this );
                    if( result == DialogResult.OK )
                    {
                        UrlList selected = new UrlList();
                        // A folder result from SelectedUrl goes in first, followed by every entry
                        // in SelectedUrls.
                        if( fileDialog.SelectedUrl != null && fileDialog.SelectedUrl.IsFolderPath )
                            selected.Add( (Url)fileDialog.SelectedUrl );
                        if( fileDialog.SelectedUrls != null )
                            selected.AddRange( fileDialog.SelectedUrls );
                        // Update last directory str
                        string lastFolderStr;
                        // The saved folder is the selected folder itself, or else the folder that
                        // contains FileName.
                        if( fileDialog.SelectedUrl.IsFolderPath )
                            lastFolderStr = fileDialog.SelectedUrl.ToFolderPath();
                        else
                            lastFolderStr = new Url( fileDialog.FileName ).ToFolderPath();
                        Registry.Set( "SaveFileLastFolder", lastFolderStr );
                        // Resolve shortcuts into links
                        List<string> files = new List<string>();
                        foreach (string fsFile in selected.ToFileSystemPathStringList())
                        {
                            Url url = new Url(fsFile);
                            // Shortcut files are replaced by the path TryGetLinkPath returns, and
                            // all other paths pass through unchanged.
                            if (url.Extension == "lnk")
                            {
                                files.Add(TELTATRO.WindowsApiCodePackKit.WindowsApiCodePackHelper.TryGetLinkPath(fsFile));
                            }
                            else
                            {
                                files.Add(fsFile);
                            }
                        }
                        AddFiles( files );
                        OnUpdateUI( null );
                    }
                }
                return true;
            }
            else if( c == mPickFolder )
            {
                // Asks for a single folder, expands it through ToUrlList, and resolves any .lnk
                // entries the same way the file picker does before calling AddFiles.
                IUrl folder = SelectFolder( this, S.Get(193, "Add Folder") );
                if(folder != null)
                {
                    // Resolve shortcuts into links
                    List<string> files = new List<string>();
                    foreach (string fsFile in folder.ToUrlList().ToFileSystemPathStringList())
                    {
                        Url url = new Url(fsFile);
                        if (url.Extension == "lnk")
                        {
                            files.Add(TELTATRO.WindowsApiCodePackKit.WindowsApiCodePackHelper.TryGetLinkPath(fsFile));
                        }
                        else
                        {
                            files.Add(fsFile);
                        }
                    }
                    AddFiles(files);
                }
                return true;
            }
            else if( c == mOpenFile )
            {
                OpenFiles();
                return true;
            }
            else if( c == mRemove )
            {
                DeleteFiles();
                return true;
            }
            else if( c == mUp )
            {
                MoveUp();
                return true;
            }
            else if( c == mDown )
            {
                MoveDown();
                return true;
            }
            else if( c == mPreviewConversion )
            {
                PreviewConversion();
                return true;
            }
            return base.OnControlClicked( c );
        }

        // Override from Dialog Base //
        protected override void OnDialogVisible(EventArgs e)
        {
            base.OnDialogVisible(e);
            // Preview Conversion and Add Folder are shown only for HTML. Create Backups needs both
            // HTML and project conversion, and Keep Source Links is shown only when not
            // converting.
            bool showPreview = ImportType == ImportTypes.Html;
            mPreviewConversion.Visible = showPreview;
            mPickFolder.Visible = showPreview;
            sync_attribute_CreateBackups.Visible = showPreview && ConvertingProjectFiles;
            sync_attribute_KeepSourceLinks.Visible = !ConvertingProjectFiles;
            // In conversion mode the add and reorder buttons are hidden, so tooltips are set only
            // for the buttons that stay visible.
            if(ConvertingProjectFiles)
            {
                mUp.Visible = false;
                mDown.Visible = false;
                mPickFolder.Visible = false;
                mPickSource.Visible = false;
            }
            else
            {
                SetToolTip( mUp, S.Get(114, "Move Up") );
                SetToolTip( mDown, S.Get(115, "Move Down") );
                SetToolTip( mPickSource, S.Get(194, "Add Files") );
                SetToolTip( mPickFolder, S.Get(195, "Add Folder") );
            }
            SetToolTip( mOpenFile, S.Get(196, "Open Selected") );
            SetToolTip( mPreviewConversion, S.Get(197, "Preview Conversion"));
            SetToolTip( mRemove, S.Get(118, "Remove") );
        }

        protected override void OnDialogActivated( EventArgs e )
        {
            base.OnDialogActivated( e );
            // If the required program is missing, the page sets the skip flag and then either
            // returns to the "SelectImport" page, when the parent wizard's type name is
            // "NewProjectWizardDialog", or cancels the dialog. Otherwise it sets the subtitle and
            // a next page key such as "SourceFiles" or "Convert" followed by ImportType.
            if(WizardDialog != null)
            {
                if(!((ImportWizardDialogBase)WizardDialog).CheckRequiredProgramInstalled())
                {
                    mGoBackToSelectImport = true;
                    if(WizardDialog.ParentWizard.GetType().Name == "NewProjectWizardDialog")
                        WizardDialog.ParentWizard.SelectPage("SelectImport");
                    else
                        WizardDialog.CloseDialog(DialogResult.Cancel);
                }
                else
                {
                    WizardDialog.ParentWizard.WizardSubheading = GetWizardSubTitle(ImportType);
                    if( ConvertingProjectFiles )
                        WizardDialog.ParentWizard.SetNextPage(((ImportWizardDialogBase)WizardDialog).GetNextPage(String.Format("Convert{0}", ImportType)));
                    else 
                        WizardDialog.ParentWizard.SetNextPage(((ImportWizardDialogBase)WizardDialog).GetNextPage(String.Format("SourceFiles{0}", ImportType)));            
                }
            }
        }

        protected override void OnDialogInit( EventArgs e )
        {
            // Existing columns mean setup already ran, and the method then returns without calling
            // base.OnDialogInit again.
            if( sync_attribute_SourceFiles.Columns.Count > 0 ) return;

            // Set property bag list type and delimiter.
            SetControlProperty( sync_attribute_SourceFiles, "valueList", true );
            // The "|" delimiter here matches the separator the property bag list uses when the
            // grid is saved and loaded.
            SetControlProperty( sync_attribute_SourceFiles, "delimiter", "|" );
            SetControlProperty( sync_attribute_SourceFiles, "valueColumn", "rowTag" );  // not "Tag" but a user assigned var named rowTag
            sync_attribute_SourceFiles.AllowUserToDeleteRows = true;
            sync_attribute_SourceFiles.AllowUserToResizeColumns = false;
            sync_attribute_SourceFiles.AllowUserToAddRows = false;
            sync_attribute_SourceFiles.AllowUserToResizeRows = false;
            sync_attribute_SourceFiles.RowHeadersVisible = false;
            sync_attribute_SourceFiles.BackgroundColor = Color.White;
            sync_attribute_SourceFiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            sync_attribute_SourceFiles.CellContentDoubleClick += delegate( object sender, DataGridViewCellEventArgs e2 ) { OpenFiles(); };
            // Clearing the columns first means the icon column gets index 0 and the named columns
            // line up with InitDataGridViewRow.
            sync_attribute_SourceFiles.Columns.Clear();

            // The icon column is sorted through SortCompareIcons, and every other column keeps the
            // grid's default comparison.
            sync_attribute_SourceFiles.SortCompare += SortCompareIcons;
            //
            // Icons
            //
            DataGridViewImageColumn imageCol = DataGridViewHelper.CreateStandardImageColumn( "AssignedIcon", string.Empty, true, 40 );
            imageCol.ValueType = typeof( int );
            imageCol.HeaderCell.Style.WrapMode = DataGridViewTriState.False;
            imageCol.SortMode = DataGridViewColumnSortMode.Automatic;

            // Read before Add, so the count is the index the new column will take.
            mIconIndex = sync_attribute_SourceFiles.Columns.Count;
            sync_attribute_SourceFiles.Columns.Add( imageCol );

            DataGridViewTextBoxColumn sourceFileCol = DataGridViewHelper.CreateStandardTextBoxColumn( "SourceFile"
                ,string.Format( S.Get(68, "{0} Files"), ImportType)                                    
                ,true
                ,150 );
            // The source file column cannot be narrowed below the width it was created with.
            sourceFileCol.MinimumWidth = sourceFileCol.Width;
            sync_attribute_SourceFiles.Columns.Add( sourceFileCol );
            DataGridViewTextBoxColumn statusCol = DataGridViewHelper.CreateStandardTextBoxColumn( "Status"
                ,S.Get(109, "Status")
                ,true
                );
            // The Status column's minimum is 80 units scaled for the current DPI.
            statusCol.MinimumWidth = DpiScaleHelper.GetScaledIntX( 80 );
            sync_attribute_SourceFiles.Columns.Add( statusCol );
            // A filler column is added after Status as the last column.
            sync_attribute_SourceFiles.Columns.Add( DataGridViewHelper.CreateFillerColumn() );

            string imageBaseName;

            imageBaseName = "EditNewFolderCommand.Image";
            // Each button takes image 0 from a single-image list loaded from the application's
            // resources.
            mPickFolder.ImageList = ExternalImageManager.Shared.GetImageList( new Url("resources:Images/Commands/" + imageBaseName + ".bmp") );
            mPickFolder.ImageIndex = 0;

            imageBaseName = "Add";
            mPickSource.ImageList = ExternalImageManager.Shared.GetImageList( new Url( "resources:Images/" + imageBaseName + ".bmp" ) );
            mPickSource.ImageIndex = 0;

            imageBaseName = "Remove";
            mRemove.ImageList = ExternalImageManager.Shared.GetImageList( new Url( "resources:Images/" + imageBaseName + ".bmp" ) );
            mRemove.ImageIndex = 0;

            imageBaseName = "MoveUp";
            mUp.ImageList = ExternalImageManager.Shared.GetImageList( new Url( "resources:Images/" + imageBaseName + ".bmp" ) );
            mUp.ImageIndex = 0;

            imageBaseName = "MoveDown";
            mDown.ImageList = ExternalImageManager.Shared.GetImageList( new Url( "resources:Images/" + imageBaseName + ".bmp" ) );
            mDown.ImageIndex = 0;

            imageBaseName = "FilePreviewCommand.Image";
            mPreviewConversion.ImageList = ExternalImageManager.Shared.GetImageList(new Url("resources:Images/Commands/" + imageBaseName + ".bmp"));
            mPreviewConversion.ImageIndex = 0;

            imageBaseName = "FileOpenCommand.Image";
            mOpenFile.ImageList = ExternalImageManager.Shared.GetImageList(new Url("resources:Images/Commands/" + imageBaseName + ".bmp"));
            mOpenFile.ImageIndex = 0;

            if (ConvertingProjectFiles)
            {
                // In conversion mode Up and Down are hidden, so Remove moves into the Down
                // button's place at the right end of the row.
                mRemove.Location = mDown.Location;
            }
            base.OnDialogInit( e );
        }

        /// <summary>
        /// Sets button states from the selection, but only outside conversion mode. Up needs
        /// SelectedRows[0] above the top row, and Down needs the last SelectedRows entry above the
        /// bottom row. With 3 rows and row 2 selected, Up is enabled (2 &gt; 0) and Down is
        /// disabled (2 &lt; 2 is false).
        /// </summary>
        protected override void OnUpdateUI( Control c )
        {
            base.OnUpdateUI( c );
            if (!ConvertingProjectFiles)
            {
                bool en = sync_attribute_SourceFiles.SelectedRows.Count > 0;
                mOpenFile.Enabled = en;
                mPreviewConversion.Enabled = en && !IsFolderSelected();
                mRemove.Enabled = sync_attribute_SourceFiles.SelectedRows.Count > 0;
                mUp.Enabled = sync_attribute_SourceFiles.SelectedRows.Count > 0 && sync_attribute_SourceFiles.SelectedRows[0].Index > 0;
                mDown.Enabled = sync_attribute_SourceFiles.SelectedRows.Count > 0 && sync_attribute_SourceFiles.SelectedRows[sync_attribute_SourceFiles.SelectedRows.Count - 1].Index < sync_attribute_SourceFiles.Rows.Count - 1;
            }
        }

        // Validate Input //
        protected override void OnValidateInput(CancelEventArgs e)
        {
            // Preview files are deleted on every validation, before any of the early returns
            // below.
            HtmlConversionKit.HtmlConverter.DeletePreviewFiles();
            // Shortcut : If we are Validating and then back up the wizard, let everything validate.
            if(WizardDialog != null)
            {
                // Going back, or leaving because the required program is missing, skips this
                // page's checks and only runs the base validation.
                if(WizardDialog.ParentWizard.IsGoingBack || mGoBackToSelectImport)
                {
                    base.OnValidateInput( e );
                    return;
                }
                // While the wizard is closing, the method returns without cancelling and without
                // calling base.
                if(WizardDialog.ParentWizard.InClosing)
                {
                    return;
                }
            }

            // Collect current source files list
            StringList theList = GetList( sync_attribute_SourceFiles );
            // Only DITA refuses an empty list. The other import types can continue with no files.
            if(ImportType == ImportTypes.Dita)
            {
                if(theList.Count == 0)
                {
                    UA.ReportException(S.Get(198, "DITA documents have not been selected for import."));
                    ShowValidationError( mPickSource );
                    e.Cancel = true;
                    return;
                }
            }
            int cnt = 0;
            IUrl ditamapOrigin = null;
            foreach( string file in theList )
            {
                // handle ? *
                const string illegalCharString = "?*\"<>|%#";
                // The check runs on the full stored path string. The first entry that fails stops
                // validation with an error and e.Cancel set.
                if(file.IndexOfAny( illegalCharString.ToCharArray() ) >= 0 )
                {
                    UA.Format(S.Get(111, "Illegal filename: {0}\n\nFilenames cannot contain any of these characters: {1}"), file, illegalCharString);
                    UA.ReportException();
                    e.Cancel = true;
                    return;
                }

                // HTML entries skip the existence checks and the DITA map folder check.
                if(ImportType == ImportTypes.Html) // If we are an HTML project, ignore the Url.Extension because we can have .xhtml files
                {
                }
                else 
                {
                    // Make sure this path hasn't changed - we really shouldn't have to do this but sometimes something we aren't aware of...
                    Url url = new Url(file);
                    if( url.IsFolderPath && !url.DoesDirectoryExist() )
                    {
                        UA.Format( string.Format( S.Get(168, "Missing source folder: {0}"), file ) );
                        UA.ReportException();
                        e.Cancel = true;
                        return;
                    }
                    if( !url.IsFolderPath && !url.DoesFileExist() )
                    {
                        UA.Format(S.Get(112, "Missing source file: {0}"), file);
                        UA.ReportException();
                        e.Cancel = true;
                        return;
                    }
                    // For DITA, if a multi-select of DITAMAP files occur, they must be in the same folder
                    if(url.Extension.ToLower() == "ditamap")
                    {
                        // Collect ditamap
                        cnt++;
                        if(ditamapOrigin == null)
                            ditamapOrigin = url.ToFolder();
                        if(cnt > 1 && !ditamapOrigin.EqualsPlainNoCase(url.ToFolder()))
                        {
                            UA.Format(S.Get(157, "You cannot select multiple DITAMAP files from different folders during the same import process. You must first import the DITAMAP file(s) from one folder; then create another import file (Project>Import File>Add DITA Import File) and import the DITAMAP file(s) from a second folder."));
                            UA.ReportException();
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
            // The list is saved only after every entry has passed, so a failed validation leaves
            // the property bag as it was.
            SaveToPropertyBag( RootDialog.PropertyBag );

            // call scan source files here for LI messages.
            bool scanOK = false;
            // The scan goes to the wizard dialog when there is one, otherwise to the root dialog.
            // It must implement the interface for the current type, or the cast throws
            // InvalidCastException.
            Dialog whichDlg = WizardDialog == null ? this.RootDialog : WizardDialog;
            switch(ImportType)
            {
                case ImportTypes.Word:
                    scanOK = ((IWordImportDialog)whichDlg).ScanSourceFiles();
                    break;
                case ImportTypes.Frame:
                    scanOK = ((IFrameImportDialog)whichDlg).ScanSourceFiles();
                    break;
                case ImportTypes.Dita:
                    scanOK = ((IDitaImportDialog)whichDlg).ScanSourceFiles();
                    break;
                case ImportTypes.Html:
                    scanOK = ((IHtmlImportDialog)whichDlg).ScanSourceFiles();
                    break;
                case ImportTypes.Excel:
                    scanOK = ((IExcelImportDialog)whichDlg).ScanSourceFiles();
                    break;
            }
            // An import type with no case above leaves scanOK false, so validation is cancelled.
            if(!scanOK)
                e.Cancel = true;
            else
                base.OnValidateInput( e );
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        /// <summary>
        /// Maps the import type to a localized wizard subtitle. Types not listed get an empty
        /// string.
        /// </summary>
        private string GetWizardSubTitle(string importType)
        {
            string title = string.Empty;
            if(importType == ImportTypes.Html)
                title = S.Get(199, "Select HTML Files to import...");
            else if(importType == ImportTypes.Word)
                title = S.Get(200, "Select MS Word Documents to import...");
            else if(importType == ImportTypes.Dita)
                title = S.Get(201, "Select DITA Documents to import...");
            else if(importType == ImportTypes.Frame)
                title = S.Get(202, "Select FrameMaker Documents to import...");
            else if (importType == ImportTypes.Excel)
                title = S.Get(214, "Select MS Excel Workbooks to import...");
            return title;
        }

        #endregion *** overrides *************************************************************
        // Special stuff for the icons column here because it is - since the data is a hidden 'ext' string, it can't directly sort, we need this code..
        private void SortCompareIcons( object sender, DataGridViewSortCompareEventArgs e )
        {
            // Handles only the icon column. It orders rows by the extension stored in the icon
            // cell's Tag, then by SourceFile text. string.Compare places null before any string,
            // and other columns fall back to default sorting because Handled stays false.
            if( e.Column.Name == "AssignedIcon" )
            {
                string val1 = ( sync_attribute_SourceFiles.Rows[e.RowIndex1].Cells["AssignedIcon"].Tag as string );
                string val2 = ( sync_attribute_SourceFiles.Rows[e.RowIndex2].Cells["AssignedIcon"].Tag as string );
                e.SortResult = string.Compare( val1, val2 );
                if( e.SortResult == 0 )
                {
                    // next sort 'source file'
                    val1 = ( sync_attribute_SourceFiles.Rows[e.RowIndex1].Cells["SourceFile"].Value as string );
                    val2 = ( sync_attribute_SourceFiles.Rows[e.RowIndex2].Cells["SourceFile"].Value as string );
                    e.SortResult = string.Compare( val1, val2 );
                }
                e.Handled = true;
            }
        }
    }
}
