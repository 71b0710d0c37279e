/*
 * Runs an import of one type in stages. A CopyImporter copies the source files into the temporary
 * project's topic type folder while a progress dialog holds it. A result dialog then shows the
 * copies. Finally the temporary target folder is copied over the real one. A cancelled dialog or a
 * failed step returns false through Cancel, which deletes the temporary folders. Success records
 * the new project file and cleans up too. When mDeleteOld is set, project files the import would
 * overwrite are first offered for keeping.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;

namespace ImportExample
{
    /// <summary>
    /// Imports by copying the source files into the project's topic folder: progress, review,
    /// then the copy into the real project.
    /// </summary>
    public class ExampleImportController : BaseImportController
    {
        readonly string mImportType;

        public ExampleImportController(string importType, Control refc)
        {
            mImportType = importType;
            RefControl = refc;
        }

        public override async Task<bool> ImportAsync()
        {
            // The importer is handed the project only when mDeleteOld is set; otherwise its
            // Project stays null.
            CopyImporter importer = new CopyImporter
            {
                SourceUrls = (UrlList)SourceFiles,
                Project = mDeleteOld ? CatapultProject : null,
                TargetFolder = TempTargetFolder.AddFolder(CatapultTopicFile.TypeFolder)
            };
            // Any result other than OK from the progress dialog ends the import through Cancel, so
            // the temporary folders are removed.
            using (ImportProgressDialog progress = new ImportProgressDialog(mImportType) { Importer = importer })
            {
                if (progress.Run(RefControl) != DialogResult.OK)
                    return Cancel();
            }
            // Read from the importer after its dialog has closed, so the list holds one entry per
            // source file copied.
            OutputFiles = importer.OutputFiles;
            using (ResultDialog result = new ResultDialog())
            {
                result.ImporterController = this;
                result.OutUrls = OutputFiles;
                result.ProjectRoot = TempTargetFolder;
                result.IsHtmlConversion = mImportType == ImportTypes.Html;
                // Maps each copied file back to the source it came from, as filled in by
                // CopyImporter.ImportAsync.
                result.ConvertedToOriginalMap = importer.Originals;
                if (result.Run(RefControl) != DialogResult.OK)
                    return Cancel();
            }
            // This must come before CopyFolder. Imported copies of files the user keeps are
            // deleted from the temporary folder here, so the copy leaves the project's versions of
            // them alone.
            if (mDeleteOld && !KeepChangedFiles())
                return Cancel();
            if (!CopyFolder(TempTargetFolder, RealTargetFolder))
                return Cancel();
            // The new project file lies in the real folder and has the current project's file
            // name.
            NewProjectFileUrl = RealTargetFolder.AddFile(CatapultProject.SourceUrl.Name);
            CleanUp();
            return true;
        }

        /// <summary>
        /// Offers the project's files that the import would overwrite; those left unchecked are
        /// kept by leaving their imported copies out.
        /// </summary>
        bool KeepChangedFiles()
        {
            UrlTimeStampList existing = new UrlTimeStampList();
            foreach (UrlTimeStamp output in OutputFiles)
            {
                // Each output keeps its relative path, so Temp/Content/a.htm is checked as
                // Real/Content/a.htm.
                IUrl target = RealTargetFolder.AddFile(output.Url.ToRelative(TempTargetFolder));
                if (target.DoesFileExist())
                    existing.Add(new UrlTimeStamp(target));
            }
            // Nothing would be overwritten, so no dialog is shown and the import goes on.
            if (existing.Count == 0)
                return true;
            using (ConfirmDeleteDialog confirm = new ConfirmDeleteDialog(mImportType) { OutUrls = existing, ProjectRoot = RealTargetFolder })
            {
                if (confirm.Run(RefControl) != DialogResult.OK)
                    return false;
                UrlList keep = new UrlList();
                // The kept files come back as paths under the real folder. They are mapped back
                // into the temporary folder, where their imported copies are deleted.
                foreach (Url url in confirm.FilesToKeep)
                    keep.Add(TempTargetFolder.AddFile(url.ToRelative(RealTargetFolder)).ToUrl());
                // A failed delete cancels the import, as a cancelled dialog does.
                return DeleteFiles(keep);
            }
        }

        /// <summary>
        /// Every failing path in ImportAsync ends here, so cleanup happens before false is
        /// returned.
        /// </summary>
        bool Cancel()
        {
            CleanUp();
            return false;
        }

        public override void CleanUp()
        {
            // TempFolder is always deleted; TempTargetFolder is deleted only when mDeleteOld is
            // set.
            DeleteFolder(TempFolder);
            if (mDeleteOld)
                DeleteFolder(TempTargetFolder);
        }
    }

    /// <summary>Copies each source file into TargetFolder, logging each one.</summary>
    public class CopyImporter : ImporterBase
    {
        public IUrl TargetFolder { get; set; }
        public UrlTimeStampList OutputFiles { get; } = new UrlTimeStampList();
        public Dictionary<Url, Url> Originals { get; } = new Dictionary<Url, Url>();

        /// <summary>
        /// Copies on a worker thread. Progress runs from 0 to the number of sources, one step per
        /// file. The abort check before each file stops the loop between copies.
        /// </summary>
        public override async Task ImportAsync()
        {
            await Task.Run(() =>
            {
                ExecContext.SetProgress(0, SourceUrls.Count);
                foreach (Url source in SourceUrls)
                {
                    ExecContext.ThrowOnAborted();
                    // Targets are named by the source file name alone. Two sources named alike
                    // therefore map to one target, and the later one replaces the earlier one's
                    // Originals entry.
                    IUrl target = TargetFolder.AddFile(source.Name);
                    FileSystem.Shared.CopyFile(source, target);
                    ExecContext.LogStandard(source.ToUIString());
                    OutputFiles.Add(new UrlTimeStamp(target));
                    Originals[target.ToUrl()] = source;
                    ExecContext.IncProgress(1);
                }
            });
        }
    }
}
