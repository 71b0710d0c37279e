/*
 * Runs an import wizard that brings a set of source files into a new or an existing Catapult
 * project. The accept button, or RunFinishAsync, leads to DoImportAsync. DoImportAsync decides
 * from the project-info page whether the import is new, runs the document hooks and then
 * ImportAsync. ImportAsync creates the project under TempFolder or opens the target project, gets
 * the source list from ScanSourceFiles and hands everything to an importer controller through
 * SetImporterSettings. mWorkingProject, TempFolder, mSourceFiles and the root dialog's property
 * bag are the shared state. Subclasses supply the controller, the scanner and the hook bodies.
 */
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CommonInterfacesKit.SourceControl;
using TELTATRO.CoreKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
	/// <summary>
	/// Holds the working project between the create or open step and the import run, and leaves the
	/// format-specific parts to virtual members.
	/// </summary>
	public class ImportWizardDialogBase : TELTATRO.AppKit.WizardDialog
	{
		/// <summary>
		/// The project the import writes into: a new one built under TempFolder, one opened by
		/// OpenProject, or the editor's current project reused by SetImporterSettings.
		/// </summary>
		protected CatapultProject mWorkingProject;
		/// <summary>
		/// Set at the end of ImportAsync, even when the import fails. DoImportAsync reloads the
		/// working project from it and opens it in the caller editor.
		/// </summary>
		private IUrl mNewProjectFileUrl = null;
		private IUrl mPrimaryCss = null;
		private IUrl mStartupUrl = null;
		/// <summary>
		/// Must be set by a subclass before the import. OnUpdateUI keeps OK disabled while it is
		/// null, CreateProject builds under it, and GenerateUniqueSavePath returns a file inside
		/// it.
		/// </summary>
		private IUrl mTempFolder = null;
		/// <summary>
		/// Null means not scanned yet. ImportAsync calls ScanSourceFiles and gives up if this is
		/// still null afterwards.
		/// </summary>
		protected UrlList mSourceFiles = null;

		public IUrl NewProjectFileUrl
		{
			get { return mNewProjectFileUrl; }
			protected set { mNewProjectFileUrl = value; }
		}
		public IUrl StartupUrl
		{
			get { return mStartupUrl; }
			set { mStartupUrl = value; }
		}
		public IUrl TempFolder
		{
			get { return mTempFolder; }
			protected set { mTempFolder = value; }
		}
		public IUrl PrimaryCss
		{
			get { return mPrimaryCss; }
			protected set { mPrimaryCss = value; }
		}

		public UrlList DroppedUrls
		{
			get;
			set;
		}

		/// <summary>
		/// Null when the editor has no current project or it is not a CatapultProject, because of
		/// the as cast.
		/// </summary>
		protected CatapultProject CurrentProject
		{
			get { return TELTATRO.AppKit.Application.Shared.PrimaryEditor.GetCurrentProject() as CatapultProject; }
		}

        public string ImportType { get; set; } = null;
		public ImportWizardDialogBase()
		{
			ShowCheckBox.Visible = false;
			FinishAction = null;
			MakeCancelButtonCancelButton();

		}
		/// <summary>
		/// For the accept button the click is handled here and true is returned, both when
		/// validation fails and after the import. Any other control goes to the base handler.
		/// </summary>
		protected override async System.Threading.Tasks.Task<bool> OnControlClickedAsync(Control c)
		{
			if (c == AcceptButton)
			{
				if (!ValidateInput())
					return true;

				// Input is stored and the UI refreshed before the import starts. OnUpdateUI also
				// copies this page into the root bag that CreateProject and SetImporterSettings
				// read.
				SaveToPropertyBag(AcceptPropertyBag);
				OnUpdateUI(null);
				await DoImportAsync();
				return true;
			}
			return await base.OnControlClickedAsync(c);
		}

		protected override void OnUpdateUI(Control c)
		{
			base.OnUpdateUI(c);

			string folder = null;
			string name = null;
			bool okEnabled = false;

			// Copied first so the key reads below see what the user has just typed.
			this.SaveToPropertyBag(RootDialog.PropertyBag);
			// Directly under the wizard the project keys come from the root bag; otherwise this
			// page's own Name and Folder keys are used. For example, name "Help" with an empty
			// folder leaves OK disabled.
			if (ParentWizard == WizardDialog)
			{
				folder = RootDialog.PropertyBag.GetString("attribute_ProjectFolder");
				name = RootDialog.PropertyBag.GetString("attribute_ProjectName");
				okEnabled = !String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(folder)
					&& (TempFolder != null);
			}
			else
			{
				folder = PropertyBag.GetString("attribute_Folder");
				name = PropertyBag.GetString("attribute_Name");
				okEnabled = !String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(folder)
					&& (TempFolder != null);
			}
			EnableOkButton(okEnabled);
		}

		public UrlList CollectStylesheets()
		{
            return null;
		}

		/// <summary>
		/// Builds the new project inside TempFolder\Project\&lt;name&gt;, not at its final folder.
		/// The importer later moves it to RealTargetFolder. Progress is reported over 6 steps, and
		/// any failure is reported and leaves mWorkingProject null.
		/// </summary>
		protected void CreateProject()
		{
			// This key choice must match the one in SetImporterSettings, which builds
			// RealTargetFolder from the same keys.
			string name = null;
			string folder = null;

			if (HasParentWizard())
			{
				name = RootDialog.PropertyBag.GetString("attribute_Name");
				folder = RootDialog.PropertyBag.GetString("attribute_Folder");
			}
			else
			{
				name = RootDialog.PropertyBag.GetString("attribute_ProjectName");
				folder = RootDialog.PropertyBag.GetString("attribute_ProjectFolder");
			}
			string primaryTarget = RootDialog.PropertyBag.GetString("attribute_PrimaryTarget");
			string pLanguageSkin = null;
			string language = RootDialog.PropertyBag.GetString("attribute_Language");

			ExecContext ec = new ExecContext(this);
			ec.SetProgress(0, 6);
			if (pLanguageSkin == null)
			{
				// The empty project template; its folder supplies the topic and project-data
				// content copied below.
				string templatePath = String.Format("applanguage:Templates\\Projects\\Empty.{0}\\Empty.{0}", CatapultProject.Extension);
				ILocation pl = new Url(templatePath, UrlParseOptions.NotRooted, UriKind.RelativeOrAbsolute);
				pLanguageSkin = pl.ToString();
			}
			IUrl pPath = null;
			// Called before the try so a project left by an earlier click is disposed before a new
			// one is assigned.
			ReleaseWorkingProject();
			try
			{
				FileSystem fs = FileSystem.Shared;
				// With TempFolder C:\Tmp and name Help, the folder is C:\Tmp\Project\Help and the
				// file is C:\Tmp\Project\Help\Help.{Extension}.
				IUrl pProjects = TempFolder.AddFolder("Project").ToUrl();
				IUrl pTemplateProject = new Url(pLanguageSkin, UrlParseOptions.NotRooted, UriKind.RelativeOrAbsolute);
				IUrl pTemplateFolder = pTemplateProject.ToFolder();
				IUrl pProjectFolder = new Url(pProjects);
				pProjectFolder.AppendFolder(name);
				pPath = new Url(pProjectFolder);
				pPath.AppendFile(name + "." + CatapultProject.Extension);
				ec.LogStandard(S.Get(75, "Creating project folder..."));
				fs.CreateDirectory(pProjectFolder);
				ec.IncProgress(1);
				ec.LogStandard(S.Get(76, "Creating project file..."));
				// A project file left by an earlier attempt is kept, not overwritten. The
				// read-only flag is then cleared either way so Load and later saves can write it.
				if (!pPath.DoesFileExist())
				{
					fs.CopyFile(pTemplateProject, pPath);
				}
				fs.SetReadOnly(pPath, false);
				ec.IncProgress(1);
				ec.LogStandard(S.Get(147, "Copying content..."));
				IUrl pProjectTopicFolder = pTemplateFolder.AddFolder(CatapultTopicFile.TypeFolder);
				IUrl pTempProjectTopicFolder = pProjectFolder.AddFolder(CatapultTopicFile.TypeFolder);
				// Recursive copy of the template's topic folder into the new project, with the
				// copies made writeable.
				fs.CopyContents(FileCopy.NotReadOnly, pProjectTopicFolder, pTempProjectTopicFolder, "*", "*.scc;*.css;*.htm",
					FileTreeOperation.Recurse, FolderCopy.Recurse, ReadOnlyAction.MakeWriteable, PostCopyAction.None, null);
				ec.IncProgress(1);
				ec.LogStandard(S.Get(77, "Copying project info..."));
				// With no chosen target, GetDefaultTarget gives the template's first HTML5 target
				// or an empty string.
				if (primaryTarget == null)
				{
					primaryTarget = GetDefaultTarget();
				}
				Url primaryTargetUrl = new Url(primaryTarget, UrlParseOptions.NotRooted, UriKind.RelativeOrAbsolute);
				IUrl pProjectsProjectDataFolder = pTemplateFolder.AddFolder(CatapultProject.ProjectDataFolderName);
				IUrl pProjectProjectDataFolder = pProjectFolder.AddFolder(CatapultProject.ProjectDataFolderName);
				fs.CopyContents(FileCopy.NotReadOnly, pProjectsProjectDataFolder, pProjectProjectDataFolder, "*", "*.scc;*.fltoc",
					FileTreeOperation.Recurse, FolderCopy.Recurse, ReadOnlyAction.MakeWriteable, PostCopyAction.None, null);
				IUrl pProjectTargetFolder = pProjectProjectDataFolder.AddFolder(CatapultTargetFile.TypeFolder);
				// A target under the code base folder is copied into the project's target folder.
				// primaryTarget then becomes that copy's path rooted from the project folder, so
				// the user file below points inside the project.
				if (Url.CodeBaseFolder.IsPrefixOf(primaryTargetUrl))
				{
					IUrl pTargetFile = pProjectTargetFolder.AddFile(primaryTargetUrl.Name);
					fs.CopyFile(primaryTargetUrl, pTargetFile);
					primaryTarget = pTargetFile.ToRootFrom(pProjectFolder).ToString();
				}
				// For a template from the code base folder, every file in the project's target
				// folder except the primary one is deleted. Paths are compared with
				// EqualsPlainNoCase.
				if (Url.CodeBaseFolder.IsPrefixOf(pTemplateFolder))
				{
					primaryTargetUrl = new Url(pProjectFolder.ToFileSystemPath(), primaryTarget);
					UrlList pProjectTargetUrls = fs.CollectFiles(pProjectTargetFolder, "*.*", FileTreeOperation.NonRecursive, HiddenAttributeOperation.ShowHidden);
					foreach (Url pTargetUrl in pProjectTargetUrls)
					{
						if (!pTargetUrl.EqualsPlainNoCase(primaryTargetUrl))
							fs.DeleteFile(pTargetUrl);
					}
				}
				ec.IncProgress(1);
				ec.LogStandard(S.Get(78, "Configuring project..."));
				// Loaded only after all files are in place, so the load sees the copied content.
				mWorkingProject = new CatapultProject();
				mWorkingProject.Load(pPath);
				mWorkingProject.SetProjectProperty("xml:lang", language);

				CatapultUserFile pUser = mWorkingProject.LoadCurrentUser();
				pUser.PrimaryTarget = primaryTarget;
				pUser.Save();
				// Mobile skins are deleted when the primary target loads and is not WebHelp
				// Mobile. If the target fails to load, all skins are kept.
				if (Url.CodeBaseFolder.IsPrefixOf(pTemplateFolder))
				{
					CatapultTargetFile pTarget = mWorkingProject.TryLoadTarget(primaryTargetUrl);
					if (pTarget != null && !pTarget.IsWebHelpMobile)
					{
						UrlList pSkins = mWorkingProject.CollectSkins();
						foreach (Url pSkinUrl in pSkins)
						{
							CatapultSkinFile pSkin = mWorkingProject.TryLoadSkin(pSkinUrl);
							if (pSkin != null)
								if (pSkin.SkinType == SkinType.Mobile)
									fs.DeleteFile(pSkinUrl);
						}
					}
					// Only the template's top-level stylesheet folder under Resources is scanned,
					// without recursion. TryCopyFile writes to the same relative place in the new
					// project.
					IUrl pProjectsStyles = pTemplateFolder.AddFolder(CatapultTopicFile.TypeFolder).AddFolder("Resources").AddFolder(CatapultCssFile.TypeFolder);
					UrlList pProjectsStylesUrls = fs.CollectFiles(pProjectsStyles, "*.*", FileTreeOperation.NonRecursive, HiddenAttributeOperation.ShowHidden);
					foreach (Url pProjectsStylesUrl in pProjectsStylesUrls)
					{
						string s = pProjectsStylesUrl.GetFileName();
						// The "Modern" stylesheet is copied only for WebHelp2 targets, while
						// "Styles" is always copied.
						if (s == "Modern")
						{
							if (pTarget != null && pTarget.IsWebHelp2)
								fs.TryCopyFile(pProjectsStylesUrl, pProjectFolder.AddFolder(CatapultTopicFile.TypeFolder).AddFolder("Resources").AddFolder(CatapultCssFile.TypeFolder).AddFile(pProjectsStylesUrl.GetFileNameAndExtension()));
						}
						else if (s == "Styles")
							fs.TryCopyFile(pProjectsStylesUrl, pProjectFolder.AddFolder(CatapultTopicFile.TypeFolder).AddFolder("Resources").AddFolder(CatapultCssFile.TypeFolder).AddFile(pProjectsStylesUrl.GetFileNameAndExtension()));
					}
				}
				// The subclass hook runs after the project is configured and before the last
				// progress step.
				CheckStylesheets();
				ec.IncProgress(1);
				ec.LogStandard(S.Get(79, "Done..."));
			}
			catch (Exception ex)
			{
				ReleaseWorkingProject();
				UA.Format(S.Get(80, "Failed to create new project: {0}"), ex.Message);
				UA.ReportException();
			}
		}
		/// <summary>
		/// Disposes the working project, left from an earlier try or half made, unless it is the
		/// editor's own, and sets it to null.
		/// </summary>
		private void ReleaseWorkingProject()
		{
			// SetImporterSettings can assign CurrentProject here, and that project belongs to the
			// editor, so only the reference is cleared in that case.
			if (mWorkingProject != null && mWorkingProject != CurrentProject)
				mWorkingProject.Dispose();
			mWorkingProject = null;
		}
		/// <summary>
		/// Opens an existing project file at folder\name. If the file is missing, it is first
		/// created from the empty template. Errors are reported, not thrown, and leave mWorkingProject
		/// null.
		/// </summary>
		protected void OpenProject(string name, string folder)
		{
			string pProject = String.Format("applanguage:Templates\\Projects\\Empty.{0}\\Empty.{0}", CatapultProject.Extension);
			string language = null;
			ILocation pPLocation = new Url(pProject, UrlParseOptions.NotRooted, UriKind.RelativeOrAbsolute);
			string pPUrlName = pPLocation.ToString();
			IUrl pPath = null;
			ReleaseWorkingProject();
			try
			{
				FileSystem fs = FileSystem.Shared;
				IUrl pPUrl = new Url(pPUrlName, UrlParseOptions.NotRooted, UriKind.RelativeOrAbsolute);
				IUrl pFolder = new Url(folder, UrlParseOptions.NotRooted, UriKind.RelativeOrAbsolute);
				// With folder D:\Docs\Help and name Help, this gives
				// D:\Docs\Help\Help.{Extension}. pPath refers to the same object.
				pFolder.AppendFile(name + "." + CatapultProject.Extension);
				pPath = pFolder;

				if (!pFolder.DoesFileExist())
					fs.CopyFile(pPUrl, pFolder);
				fs.SetReadOnly(pPath, false);

				mWorkingProject = new CatapultProject();
				mWorkingProject.Load(pPath);
				mWorkingProject.SetProjectProperty("xml:lang", language);
			}
			catch (Exception ex)
			{
				ReleaseWorkingProject();
				UA.Format(S.Get(80, "Failed to create new project: {0}"), ex.Message);
				UA.ReportException();
			}
		}

		public async System.Threading.Tasks.Task DoImportAsync()
		{
			string bind = RootDialog.PropertyBag.GetString("BindToSourceControl");
			ImportEnterProjectInfoDialogPage infoPage = (ImportEnterProjectInfoDialogPage)FindPage(String.Format("ProjectInfo{0}", ImportType));

			// With no info page the target name and folder stay null, and ImportAsync makes a new
			// project.
			bool newProject = true;
			if (infoPage != null)
				newProject = infoPage.ForNewProject || HasParentWizard();

			string targetName = null;
			string targetFolder = null;
			if (!newProject && infoPage != null)
			{
				targetName = infoPage.PropertyBag.GetString("ExistingProjectName");
				targetFolder = infoPage.PropertyBag.GetString("ExistingProjectFolder");
			}

			// The hooks run in this order before ImportAsync; targetFolder is null for a new
			// project.
			PreWriteDocument();
			WriteImportDocument(targetFolder);

			// On failure the method returns before the dialog result is set or any project is
			// opened.
			if (!await ImportAsync(targetName, targetFolder))
				return;


			if (newProject)
			{
				// Reloaded from the importer's final file so that binding below works on that
				// project's BaseUrl.
				mWorkingProject.Load(NewProjectFileUrl);
				// Case-insensitive, so "True" and "TRUE" also enable binding.
				bool binding = string.Compare(bind, "true", true) == 0;
				if (binding)
					BindToSourceControl();
				ParentWizard.FindCallerEditor().Open(NewProjectFileUrl);
			}

			// Set for both new and existing imports. DoEvents then lets queued window messages
			// run.
			ParentWizard.DialogResult = System.Windows.Forms.DialogResult.OK;

			Application.DoEvents();
		}
		protected UrlList GetSourceFiles()
		{
			// Two '|'-separated lists, files first and then folders. For example, "a.htm|b.htm"
			// plus "C:\Src" gives three entries.
			UrlList pSourceUrls = new UrlList(PropertyBag.GetString("attribute_SourceFiles"), '|');
			pSourceUrls.AddRange(new UrlList(PropertyBag.GetString("attribute_SourceFolders"), '|'));
			return pSourceUrls;
		}

		/// <summary>
		/// Folders expand to every HTML or xhtml file below them, hidden files excluded. Single
		/// files are added through AddUnique. A shared sourceFolders set lets several calls skip a
		/// folder that is already expanded.
		/// </summary>
		protected UrlList GetFiles(UrlList sourceUrls, HashSet<Url> sourceFolders = null)
		{
			UrlList pSourceFiles = new UrlList();
			foreach (Url pSourceUrl in sourceUrls)
			{
				if (pSourceUrl.IsFolderPath)
				{
					if (sourceFolders != null)
					{
						if (sourceFolders.Contains(pSourceUrl))
						{
							continue;
						}
						else
							sourceFolders.Add(pSourceUrl);
					}

					pSourceFiles.AddRange(FileSystem.Shared.CollectFiles(pSourceUrl, Url.ExtensionListToPatternList(FileExtensions.Union(FileExtensions.HtmlFile, "xhtml")), FileTreeOperation.Recurse, HiddenAttributeOperation.NoHidden));
				}
				else
				{
					pSourceFiles.AddUnique(pSourceUrl);
				}
			}
			return pSourceFiles;
		}
		/// <summary>
		/// The provider type, database and root are read from the root wizard's property bag. A
		/// provider that can't be loaded, or a failed login, leaves the project unbound. Progress
		/// is set to 7 steps, but only one step is ever added.
		/// </summary>
		public void BindToSourceControl()
		{
			string pSourceControlDatabase = RootDialog.PropertyBag.GetString("attribute_SourceControlDatabase");
			string pSourceControlDatabaseRoot = RootDialog.PropertyBag.GetString("attribute_SourceControlDatabaseRoot");
			string pSourceControlProviderType = RootDialog.PropertyBag.GetString("attribute_SourceControlProviderType");
			bool checkOutNow = RootDialog.PropertyBag.GetBoolean("attribute_CheckOutNow", false);
			ExecContext ec = new ExecContext(this);
			ec.SetProgress(0, 7);
			ec.LogStandard(S.Get(162, "Binding project to Source Control..."));
			Url pPath = new Url(pSourceControlDatabaseRoot, UrlParseOptions.NotRooted, UriKind.RelativeOrAbsolute);
			// A new id for each call, passed to the provider loader.
			string id = Guid.NewGuid().ToString();
			ISourceControlProvider pSourceControlProvider = TELTATRO.AppKit.Application.Shared.TryLoadSourceControlProvider(id, new Url(pSourceControlDatabase, UrlParseOptions.NotRooted, UriKind.RelativeOrAbsolute), pPath, mWorkingProject.BaseUrl, pSourceControlProviderType, this);

			if (pSourceControlProvider == null || !pSourceControlProvider.LoginWithUI())
			{
				ec.LogException(S.Get(163, "Failed to connect to source control."));
				pSourceControlProvider?.Dispose();
			}
			else
			{
				// Git providers keep no database or database root in the project; every provider
				// gets the project's local cache folder.
				pSourceControlProvider.LocalCacheFolder = mWorkingProject.SourceControlLocalCacheFolder;
				if (!pSourceControlProvider.IsGit)
				{
					mWorkingProject.SourceControlDatabaseRoot = pSourceControlDatabaseRoot;
				}
				if (!pSourceControlProvider.IsGit)
					mWorkingProject.SourceControlDatabase = pSourceControlDatabase;
				mWorkingProject.SourceControlBound = true;
				mWorkingProject.SourceControlProviders.Add(pSourceControlProvider);
				mWorkingProject.SourceControlProviderType = pSourceControlProviderType;
				mWorkingProject.Save();

				// The output, users, local cache and file-sync cache folders are passed to
				// AddFolderWithUI as the URLs it must not add.
				UrlList pDontAddUrls = new UrlList();
				pDontAddUrls.Add(mWorkingProject.OutputFolder.ToFolder().ToUrl());
				pDontAddUrls.Add(mWorkingProject.UsersFolder.ToUrl());
				pDontAddUrls.Add(mWorkingProject.SourceControlLocalCacheFolder.ToUrl());
				pDontAddUrls.Add(mWorkingProject.FileSyncCacheFolder.ToUrl());
				// attribute_CheckOutNow defaults to false, so files are not kept checked out
				// unless asked for.
				pSourceControlProvider.KeepCheckedOutAction = (checkOutNow) ?
					KeepCheckedOutActionType.Yes : KeepCheckedOutActionType.No;
				pSourceControlProvider.AddFolderWithUI(mWorkingProject.BaseUrl, pDontAddUrls);

				pSourceControlProvider.LocalCacheScanCompleted();
			}
			ec.IncProgress(1);
		}
		/// <summary>
		/// When the target project's import folder already has a file with the same name and
		/// extension, GenerateUniqueUrl makes a new name from that match. The result is always a
		/// file in TempFolder; with a null targetFolder the name stays as given.
		/// </summary>
		protected IUrl GenerateUniqueSavePath(Url first, string targetFolder)
		{
			if (targetFolder != null)
			{
				FileSystem pFs = FileSystem.Shared;
				Url pTargetDataFolder = new Url(targetFolder, CatapultProject.ProjectDataFolderName + "\\" + CatapultImportFile.TypeFolder);
				UrlList pImportFileUrls = pFs.CollectFiles(pTargetDataFolder, CatapultImportFile.FilePatterns, FileTreeOperation.NonRecursive, HiddenAttributeOperation.NoHidden);
				if (pImportFileUrls.ToFileNameAndExtensionStringList().Contains(first.GetFileNameAndExtension()))
				{
					first = pFs.GenerateUniqueUrl(pImportFileUrls.FindFileName(first.GetFileNameAndExtension()));
				}
			}
			return TempFolder.AddFile(first.Name);
		}
		protected string GetDefaultTarget()
		{
			Url pTemplate = new Url(String.Format(
				"applanguage:Templates\\Projects\\Empty.{0}\\Empty.{0}",
				CatapultProject.Extension),
				UrlParseOptions.NotRooted, UriKind.RelativeOrAbsolute);

			// The using block disposes the template project on every return, including the error
			// path.
			using (CatapultProject pProject = new CatapultProject())
			{
				try
				{
					pProject.LoadTemplate(pTemplate);
				}
				catch (Exception e)
				{
					UA.Format(S.Get(35, "Failed to load template project [{0}]"), e.Message);
					UA.ReportException();
					return String.Empty;
				}

				UrlList pTargets = pProject.CollectTargets();
				pTargets.MakeRootFrom(pProject.BaseUrl);
				foreach (Url pTargetUrl in pTargets)
				{
					CatapultTargetFile pTarget = pProject.TryLoadTarget(pTargetUrl);
					if (pTarget != null)
					{
						// Returns the first HTML5 target in CollectTargets order, as a path rooted
						// from the template's BaseUrl. An empty string means none loaded or
						// matched.
						if (CatapultTargetFile.GetOutputTypeName(pTarget.Type) == "HTML5")
						{
							return pTargetUrl.ToString();
						}
					}
				}
				return String.Empty;
			}
		}

		#region WIZARD INTERFACE
		/// <summary>
		/// With ImportType X the first page is ProjectInfoX directly under the wizard, otherwise
		/// SourceFilesX.
		/// </summary>
		public override string GetFirstPage()
		{
			if (ParentWizard == WizardDialog)
				return String.Format("ProjectInfo{0}", ImportType);
			else
				return String.Format("SourceFiles{0}", ImportType);
		}

		/// <summary>
		/// Only starts the import if c is the accept button; other controls go to the base handler.
		/// </summary>
		public async override System.Threading.Tasks.Task RunFinishAsync(Control c)
		{
			await this.OnControlClickedAsync(c);
		}

		public override void UpdateUI(Control c)
		{
			OnUpdateUI(c);
		}

		protected virtual void CheckStylesheets()
		{
		}
		protected virtual void PreWriteDocument()
		{

		}
		protected virtual void WriteImportDocument(string targetFolder)
		{
		}
		protected virtual async System.Threading.Tasks.Task<bool> ImportAsync(string targetName, string targetFolder)
		{
			// Matches DoImportAsync, which leaves both values null exactly when a new project is
			// wanted.
			bool newProject = (targetName == null && targetFolder == null);

			if (newProject)
			{
				CreateProject();
				if (mWorkingProject == null)
					return false;
			}

			if (mSourceFiles == null)
			{
				ScanSourceFiles();
				if (mSourceFiles == null)
					return false;
			}

			// SetImporterSettings may open or reuse the target project, so mWorkingProject is set
			// only after this step for existing projects.
			IImporterController importerController = CreateImporterController(ParentWizard);
			if (!SetImporterSettings(importerController, targetName, targetFolder, newProject))
				return false;

			TELTATRO.AppKit.Editor caller = FindCallerEditor();
			// DisableFileSystemEvents is a counter, so the caller editor ignores file churn made
			// by the importer, and counts down again even if ImportAsync throws.
			if (caller != null) caller.DisableFileSystemEvents++;
			bool success;
			try
			{
				success = await importerController.ImportAsync();
			}
			finally
			{
				if (caller != null) caller.DisableFileSystemEvents--;
			}

			// Taken from the controller for a new project, because the project ends up outside its
			// temp build folder.
			NewProjectFileUrl = ((newProject) ? importerController.NewProjectFileUrl : mWorkingProject.SourceUrl);
			return success;
		}
		public virtual string GetNextPage(string currentPage)
		{
			return null;
		}
		public virtual bool CheckRequiredProgramInstalled()
		{
			return true;
		}
		protected virtual bool SetImporterSettings(IImporterController importerController, string targetName, string targetFolder, bool isNewProject)
		{
			if (isNewProject)
			{
				// Same key choice as CreateProject. RealTargetFolder becomes folder\name while the
				// importer works on the temp copy.
				string name = RootDialog.PropertyBag.GetString("attribute_ProjectName");
				string folder = RootDialog.PropertyBag.GetString("attribute_ProjectFolder");
				if (HasParentWizard())
				{
					name = RootDialog.PropertyBag.GetString("attribute_Name");
					folder = RootDialog.PropertyBag.GetString("attribute_Folder");
				}
				Url pFolderLoc = new Url(folder, UrlParseOptions.NotRooted, UriKind.RelativeOrAbsolute);
				pFolderLoc.AppendFolder(name);
				importerController.TempFolder = TempFolder;
				importerController.TempTargetFolder = mWorkingProject.BaseUrl;
				importerController.RealTargetFolder = pFolderLoc;
			}
			else
			{
				if (CurrentProject != null)
				{
					string currentProjName = CurrentProject.SourceUrl.NameWithoutExtension;
					string currentProjFolder = CurrentProject.BaseUrl.ToFileSystemPath();
					// An exact string match on the file name without extension and on the
					// file-system path. A different case or a trailing separator opens a second
					// instance through OpenProject.
					if (targetName == currentProjName && targetFolder == currentProjFolder)
						mWorkingProject = CurrentProject;
					else
						OpenProject(targetName, targetFolder);
				}
				else
					OpenProject(targetName, targetFolder);
				if (mWorkingProject == null)
					return false;
				// For an existing project the importer works in a fresh temp folder named from
				// "Project" under the project's TempFolder and writes into its BaseUrl.
				importerController.DeleteOld = true;
				importerController.TempTargetFolder = Url.GenerateTemporaryDirectory(mWorkingProject.TempFolder, "Project");
				importerController.RealTargetFolder = mWorkingProject.BaseUrl;
			}

			importerController.SourceFiles = mSourceFiles;
			importerController.Project = mWorkingProject;
			return true;
		}

		/// <summary>
		/// Returns null unless overridden; ImportAsync passes the result straight to
		/// SetImporterSettings.
		/// </summary>
		public virtual IImporterController CreateImporterController(Control refc)
		{
			return null;
		}
		/// <summary>
		/// ImportAsync ignores this return value and checks mSourceFiles instead, so an override
		/// must fill that field.
		/// </summary>
		public virtual bool ScanSourceFiles()
		{
			return false;
		}
		#endregion
	}
}
