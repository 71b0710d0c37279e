using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.FileBrowserKit;
using TELTATRO.ReplicatedFileSystemKit;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
    /// <summary>
    /// A class with default implementations of many of the methods
    /// needed by import controllers.
    /// </summary>
    public abstract class BaseImportController : Controller, IImporterController
    {
        /// <summary>
        /// Project we are importing to.
        /// </summary>
        protected CatapultProject mProject;
        /// <summary>
        /// Document we are importing
        /// </summary> 
        protected IImportFile mImportDocument;
        /// <summary>
        /// Path to primary CSS file
        /// </summary>
        protected IUrl mPrimaryCss;
        /// <summary>
        /// Path to associated CSS file (if one is given)
        /// </summary>
        protected IUrl mAssociatedCss;
        /// <summary>
        /// Path to folder where import process places temporary output files.
        /// </summary>
        protected IUrl mTempFolder;
        /// <summary>
        /// Path to folder where import is done before moving over the real target folder.
        /// If this is C:\Outputs\abc\ch1.frm then this is C:\Outputs\
        /// </summary>
        protected IUrl mTempTargetFolder;
        /// <summary>
        /// Path to folder where the source files travels to its destination. So if "Flatten image folder"
        /// is not set then files in <see cref="mTempFolder"/>\images are moved to
        /// mRealTargetFolder\images.
        /// </summary>
        protected IUrl mRealTargetFolder;
        /// <summary>
        /// A list of the files that are output by the import process.
        /// </summary>
        protected UrlTimeStampList mOutputFiles; // url + timestamp after the import process has run
        /// <summary>
        /// File to source files.
        /// </summary>
        protected IUrlList mSourceFiles;
        /// <summary>
        /// Should old files be removed during upload?
        /// </summary>
        protected bool mDeleteOld;
        /// <summary>
        /// Should user interface be disabled?
        /// </summary>
        protected bool mRunWithoutUI;
        /// Whether actions performed by the importer that are under source control files need to show any
        /// action confirm dialogs.
        protected bool mShowSourceControlDialogs;
        /// <summary>
        /// In cases when we want to add files to an existing project we might
        /// want to specify that the project file is actually a new file. It is
        /// not checked out then.
        /// </summary>
        protected IUrl mNewProjectFileUrl;
        /// <summary>
        /// Cleans up after the import.
        /// </summary>
        public abstract void CleanUp();
        /// <summary>
        /// Do the importing.
        /// </summary>
        public abstract Task<bool> ImportAsync();
        /// <summary>
        /// The project we are importing to.
        /// </summary>
        public IProject Project
        {
            get { return mProject; }
            // The "as" cast stores null when the value is not a CatapultProject, so the getter
            // then returns null even though a non-null project was assigned.
            set { mProject = value as CatapultProject; }
        }
        /// <summary>
        /// The document we are importing.
        /// </summary>
        public IImportFile ImportDocument 
        {
            get { return mImportDocument; }
            set { mImportDocument = value; }
        }
        /// <summary>
        /// Path to primary CSS file.
        /// </summary>
        public IUrl PrimaryCss
        {
            get { return mPrimaryCss; }
            set { mPrimaryCss = value; }
        }
        /// <summary>
        /// Path to folder where import process places temporary output files.
        /// </summary>
        public IUrl TempFolder
        {
            get { return mTempFolder; }
            set { mTempFolder = value; }
        }
        /// <summary>
        /// Path to folder where import is done before moving over the real target folder.
        /// If this is C:\Outputs\abc\ch1.frm then this is C:\Outputs\
        /// </summary>
        public IUrl TempTargetFolder
        {
            get { return mTempTargetFolder; }
            set { mTempTargetFolder = value; }
        }
        /// <summary>
        /// Path to folder where the source files travels to its destination. So if "Flatten image
        /// folder" is not set then files in <see cref="TempFolder"/>\images are moved to
        /// RealTargetFolder\images.
        /// </summary>
        public IUrl RealTargetFolder
        {
            get { return mRealTargetFolder; }
            set { mRealTargetFolder = value; }
        }
        /// <summary>
        /// A list of the files that are output by the import process.
        /// </summary>
        public UrlTimeStampList OutputFiles // url + timestamp after the import process has run
        {
            get { return mOutputFiles; }
            set { mOutputFiles = value; }
        }
        /// <summary>
        /// File to source file.
        /// </summary>
        public IUrlList SourceFiles
        {
            get { return mSourceFiles; }
            set { mSourceFiles = value; }
        }
        /// <summary>
        /// Should old files be removed during upload?
        /// </summary>
        public bool DeleteOld
        {
            get { return mDeleteOld; }
            set { mDeleteOld = value; }
        }
        /// <summary>
        /// Should user interface be disabled?
        /// </summary>
        public bool RunWithoutUI
        {
            get { return mRunWithoutUI; }
            set { mRunWithoutUI = value; }
        }

        /// Whether actions performed by the importer that are under source control files need to show any
        /// action confirm dialogs.
        public bool ShowSourceControlDialogs
        {
            get { return mShowSourceControlDialogs; }
            set { mShowSourceControlDialogs = value; }
        }

        /// <summary>
        /// In cases when we want to add files to an existing project we might
        /// want to specify that the project file is actually a new file. It is
        /// not checked out then.
        /// </summary>
        public IUrl NewProjectFileUrl
        {
            get { return mNewProjectFileUrl; }
            set { mNewProjectFileUrl = value; }
        }
        /// <summary>
        /// Control to reference the import process to
        /// </summary>
        protected Control RefControl { get; set; }
        /// <summary>
        /// The list of files to delete after the import has finished
        /// </summary>
        protected UrlList FilesToDelete { get; set; }
        /// <summary>
        /// Document we are importing cast as a Catapult document.
        /// </summary>
        public CatapultImportFile CatapultImportFile
        {
            get
            {
                return ImportDocument as CatapultImportFile;
            }
        }
        /// <summary>
        /// Project we are importing into cast as a Catapult project
        /// </summary>
        public CatapultProject CatapultProject
        {
            get
            {
                return Project as CatapultProject;
            }
        }
        /// <summary>
        /// Generates a preview url for the given url. This url points to an html file that can be
        /// displayed in the browser preview window.
        /// </summary>
        /// <param name="url">Url to generate preview url of.</param>
        /// <returns></returns>
        public Url GeneratePreviewUrl(IUrl url)
        {
            // Builds the extension list treated as directly previewable topics. When the topic
            // list lacks "xhtml" it is appended; otherwise only the single topic extension is
            // used.
            var previewExt = CatapultTopicFile.ExtensionList;
            if (!CatapultTopicFile.ExtensionList.Contains("xhtml"))
                previewExt += ";xhtml";
            else
                previewExt = CatapultTopicFile.Extension;

            // Each branch checks url for null, so a null url falls through to the final return and
            // yields null.
            if (url != null && url.HasExtensionIn(previewExt))
            {
                // topic document - use as is
                return (Url)url;
            }
            else if (url != null && url.HasExtensionIn(CatapultSnippetFile.ExtensionList))
            {
                // A snippet whose Tag is set is previewed through the url held in Tag. If Tag is
                // not a Url, the "as" cast returns null.
                if (url.Tag != null)
                    return url.Tag as Url;
                else
                {
                    // no source, copy the snippet to a temporary html file
                    var tempUrl = Url.GenerateTemporary("htm");
                    // Copying to a temporary "htm" name lets the browser render the snippet as
                    // HTML.
                    FileSystem.Shared.Copy(url, tempUrl);
                    return tempUrl;
                }
            }
            else if (url != null && url.HasExtensionIn(CatapultCssFile.ExtensionList))
            {
                // create txt file with same url
                var tempUrl = Url.GenerateTemporary("txt");
                // Any stale file at the temporary path is removed first, so the copy does not
                // collide with an existing file.
                FileSystem.Shared.TryDeleteFile(tempUrl);
                // The style sheet is copied under a "txt" extension so the preview shows its text
                // instead of applying it.
                FileSystem.Shared.CopyFile(url, tempUrl);
                return tempUrl;
            }
            else if (url != null && url.HasExtensionIn(CatapultProject.ImageFileExtensionList))
            {
                // create html file that embeds image
                var tempUrl = Url.GenerateTemporary("htm");
                FileSystem.Shared.TryDeleteFile(tempUrl);
                // Images are wrapped in a small HTML page that references the original url, so no
                // copy of the image is made.
                FileSystem.Shared.WriteToDisk(string.Format("<html><body><image src=\"{0}\"/></body></html>", url), tempUrl);
                return tempUrl;
            }
            else if (url != null && url.HasExtensionIn(CatapultProject.MediaFileExtensionList) && !url.HasExtensionIn("ps;exps;eps"))
            {
                // media files other than ps & eps are previewed as they are
                return url.ToUrl();
            }
            // A null return means the file has no preview.
            return null;
        }
        /// <summary>
        /// Deletes the folder, or simulates deletion. Simulation takes place if this is moving/copying
        /// old style changesets to a new one.
        /// </summary>
        /// <param name="folder"></param>
        /// <returns>true if successful</returns>
        protected bool DeleteFolder(IUrl folder)
        {
            // A missing folder counts as successfully deleted.
            if (!folder.DoesDirectoryExist())
                return true;

            // Read-only entries are cleared first so the deletion is not blocked by file
            // attributes.
            MakeFilesWriteable(folder);

            // Without a UI the folder is deleted directly and true is always returned; any failure
            // surfaces as an exception.
            if (mRunWithoutUI)
            {
                FileSystem.Shared.DeleteFolder(folder);
                return true;
            }

            // Prepare for an UI call
            using (var delDialog = new DeleteProgressDialog())
            {
                delDialog.SourceUrls = new UrlList(folder);
                delDialog.Rfs = new RfsNativeFileSystem(folder);
                delDialog.Recycle = false;

                // Only an OK result counts as success; cancelling or failing in the dialog returns
                // false.
                var result = delDialog.Run(RefControl);

                return (result == System.Windows.Forms.DialogResult.OK);
            }
        }

        /// <summary>
        /// Visits the directory tree depth-first, making all nodes writeable.
        /// </summary>
        /// <param name="folder"></param>
        private void MakeFilesWriteable(IUrl folder)
        {
            // This runs the same work as the background job, but without a dialog when the UI is
            // disabled.
            if(mRunWithoutUI)            
            {
                MakeFilesWriteableWithoutUI(folder);
            }
            else
            {
                //Prepare delete with progress
                using (ThreadProgressDialog dlg = new ThreadProgressDialog())
                {
                    dlg.InitLocalizedStrings();
                    dlg.Text = S.Get(218, "Preparing files for deletion");
                    dlg.BackgroundJob += (object sender, EventArgs e) =>
                    {
                        MakeFilesWriteableWithoutUI(folder); // this is a long process and will necesitate a background thread
                    };
                    // The dialog result is ignored, so a cancelled preparation still lets the
                    // caller go on to delete.
                    dlg.Run(RefControl);
                }
            }   
        }

        private void MakeFilesWriteableWithoutUI(IUrl folder)
        {
            // Both files and folders are collected, so folder attributes are reset as well.
            var folderItems = FileSystem.Shared.CollectFiles(folder, FileTreeOperation.FileAndFolder);
            foreach (var item in folderItems)
            {
                if (FileSystem.Shared.IsReadOnly(item))
                    FileSystem.Shared.TrySetReadOnly(item, false);
            }
        }

        /// <summary>
        /// Copies the folder, or simulates copying. Simulation takes place if this is moving/copying
        /// old style changesets to a new one.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="target"></param>
        /// <returns>true if successful</returns>
        protected bool CopyFolder(IUrl src, IUrl target)
        {
            // The status stays false unless the copy job runs to completion.
            var status = false;
            if (mRunWithoutUI) 
            {
                // If in a non UI run we just copy the folder
                status = CopyFolderWithoutUI(src, target);
            }
            else
            {
                // With progress
                using (var progDlg = new ThreadProgressDialog())
                {
                    progDlg.InitLocalizedStrings();
                    progDlg.Text = S.Get(219, "Copying files...");
                    // The job assigns the captured status variable, which is read after the dialog
                    // closes.
                    progDlg.BackgroundJob += (object sender, EventArgs args) =>
                    {
                        status = CopyFolderWithoutUI(src, target);
                    };
                    // A dialog result other than OK is treated as failure even if the job already
                    // set status to true.
                    if (progDlg.Run(RefControl) != DialogResult.OK)
                        return false;
                }   
            }

            return status;
        }

        protected bool CopyFolderWithoutUI(IUrl src, IUrl target)
        {
            try
            {
                // Existing target files are overwritten. A read-only target makes the copy fail
                // and throw.
                FileSystem.Shared.CopyContents(FileCopy.Files, 
                    src, target, "*", null, FileTreeOperation.FileAndFolder, FolderCopy.OverwriteAll, 
                    ReadOnlyAction.Fail, PostCopyAction.None, null);
                return true;
            }
            catch(Exception e)
            {
                // The exception is kept in ExecContext for callers to inspect, because this method
                // only reports false.
                ExecContext.LastException = e;
                return false;
            }
        }
        
        /// <summary>
        /// Deletes the given files, or simulates deletion. Simulation takes place if this is moving/copying
        /// old style changesets to a new one.
        /// </summary>
        /// <param name="files">Files to delete</param>
        /// <returns></returns>
        protected bool DeleteFiles(UrlList files)
        {
            // A null list means there is nothing to delete, which counts as success.
            if (files == null)
                return true;

            if (mRunWithoutUI)
            {
                foreach (var file in files)
                {
                    // Entries that are folder paths are removed as whole folders, not as single
                    // files.
                    if (file.IsFolderPath)
                        FileSystem.Shared.DeleteFolder(file);
                    else
                        FileSystem.Shared.DeleteFile(file);
                    // Checked after each item, so an abort stops the loop part way, leaving the
                    // earlier deletions in place.
                    ExecContext.ThrowOnAborted();
                }
                return true;
            }

            // Prepare for an UI call with delete progress window and cancel possability
            using (var delDialog = new DeleteProgressDialog())
            {
                delDialog.SourceUrls = files;
                // Unlike DeleteFolder, this resolves the files through the project's root file
                // system.
                delDialog.Rfs = CatapultProject.RootRfs;
                delDialog.Recycle = false;

                var result = delDialog.Run(RefControl);

                return (result == System.Windows.Forms.DialogResult.OK);
            }
        }

    }
} 
