// Stand-in for the host application's project files (TELTATRO.CatapultProjectKit), which cannot be
// had: plain XML files on the disk. Only what the kit and its example call is here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CommonInterfacesKit.SourceControl;
using TELTATRO.CoreKit;
using TELTATRO.ReplicatedFileSystemKit;

namespace TELTATRO.CatapultProjectKit
{
    public enum SkinType { Standard, Mobile }

    /// <summary>An XML file whose settings are attributes of its root element.</summary>
    public class XmlSettingsFile
    {
        protected XDocument mDoc;

        public IUrl SourceUrl { get; protected set; }

        protected void LoadFile(IUrl url, string rootName)
        {
            SourceUrl = new Url(url);
            mDoc = File.Exists(url.ToFileSystemPath()) ? XDocument.Load(url.ToFileSystemPath()) : new XDocument(new XElement(rootName));
        }

        protected string Get(string name)
        {
            XAttribute a = mDoc.Root.Attribute(Name(name));
            return a == null ? null : a.Value;
        }

        protected void Set(string name, object value) { mDoc.Root.SetAttributeValue(Name(name), value); }

        static XName Name(string name)
        {
            return name.StartsWith("xml:") ? XNamespace.Xml + name.Substring(4) : XName.Get(name);
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SourceUrl.ToFileSystemPath()));
            mDoc.Save(SourceUrl.ToFileSystemPath());
        }
    }

    public class CatapultProject : XmlSettingsFile, IProject, IDisposable
    {
        public const string Extension = "flprj";
        public const string ProjectDataFolderName = "Project";
        public const string ImageFileExtensionList = "png;jpg;jpeg;gif;bmp;svg";
        public const string MediaFileExtensionList = "mp3;mp4;wav;avi;swf;ps;eps";

        public List<ISourceControlProvider> SourceControlProviders { get; } = new List<ISourceControlProvider>();

        public void Load(IUrl url)
        {
            if (!url.DoesFileExist()) throw new FileNotFoundException("Project file not found.", url.ToFileSystemPath());
            LoadFile(url, "CatapultProject");
        }

        public void LoadTemplate(IUrl url) { Load(url); }
        public void SetProjectProperty(string name, string value) { Set(name, value); }

        public IUrl BaseUrl { get { return SourceUrl.ToFolder(); } }
        IUrl DataFolder(string name) { return BaseUrl.AddFolder(ProjectDataFolderName).AddFolder(name); }
        public IUrl OutputFolder { get { return BaseUrl.AddFolder("Output"); } }
        public IUrl UsersFolder { get { return DataFolder("Users"); } }
        public IUrl ReportsFolder { get { return DataFolder("Reports"); } }
        public IUrl SourceControlLocalCacheFolder { get { return DataFolder("SourceControlCache"); } }
        public IUrl FileSyncCacheFolder { get { return DataFolder("FileSyncCache"); } }
        public IUrl TempFolder
        {
            get { return new Url(Path.GetTempPath()).AddFolder("CatapultProjects").AddFolder(SourceUrl.NameWithoutExtension); }
        }
        public RfsNativeFileSystem RootRfs { get { return new RfsNativeFileSystem(BaseUrl); } }

        public bool SourceControlBound
        {
            get { return Value.GetBooleanValue(Get("SourceControlBound"), false); }
            set { Set("SourceControlBound", value ? "true" : "false"); }
        }
        public string SourceControlDatabase { get { return Get("SourceControlDatabase"); } set { Set("SourceControlDatabase", value); } }
        public string SourceControlDatabaseRoot { get { return Get("SourceControlDatabaseRoot"); } set { Set("SourceControlDatabaseRoot", value); } }
        public string SourceControlProviderType { get { return Get("SourceControlProviderType"); } set { Set("SourceControlProviderType", value); } }

        public CatapultUserFile LoadCurrentUser()
        {
            return new CatapultUserFile(UsersFolder.AddFile(Environment.UserName + ".fluser"));
        }

        public UrlList CollectTargets() { return Collect(CatapultTargetFile.TypeFolder, "*.fltar"); }
        public UrlList CollectSkins() { return Collect(CatapultSkinFile.TypeFolder, "*.flskn"); }

        UrlList Collect(string folder, string pattern)
        {
            return FileSystem.Shared.CollectFiles(DataFolder(folder), pattern, FileTreeOperation.NonRecursive, HiddenAttributeOperation.NoHidden);
        }

        /// <summary>url may be relative to the project folder; null when it can't be read.</summary>
        public CatapultTargetFile TryLoadTarget(IUrl url)
        {
            try { return new CatapultTargetFile(Path.IsPathRooted(url.ToString()) ? url : new Url(BaseUrl.ToFileSystemPath(), url.ToString())); }
            catch (Exception) { return null; }
        }

        public CatapultSkinFile TryLoadSkin(IUrl url)
        {
            try { return new CatapultSkinFile(url); }
            catch (Exception) { return null; }
        }

        public void Dispose() { }
    }

    public class CatapultUserFile : XmlSettingsFile
    {
        public CatapultUserFile(IUrl url) { LoadFile(url, "CatapultUser"); }
        public string PrimaryTarget { get { return Get("PrimaryTarget"); } set { Set("PrimaryTarget", value); } }
    }

    public class CatapultTargetFile : XmlSettingsFile
    {
        public const string TypeFolder = "Targets";

        public CatapultTargetFile(IUrl url) { mDoc = XDocument.Load(url.ToFileSystemPath()); SourceUrl = url; }

        public string Type { get { return Get("Type"); } }
        public bool IsWebHelp2 { get { return Type == "WebHelp2"; } }
        public bool IsWebHelpMobile { get { return Type == "WebHelpMobile"; } }
        public static string GetOutputTypeName(string type) { return type == "WebHelp2" ? "HTML5" : type; }
    }

    public class CatapultSkinFile : XmlSettingsFile
    {
        public const string TypeFolder = "Skins";

        public CatapultSkinFile(IUrl url) { mDoc = XDocument.Load(url.ToFileSystemPath()); SourceUrl = url; }

        public SkinType SkinType { get { return Get("SkinType") == "Mobile" ? SkinType.Mobile : SkinType.Standard; } }
    }

    public class CatapultTopicFile
    {
        public const string Extension = "htm";
        public const string ExtensionList = "htm;html";
        public const string TypeFolder = "Content";
    }

    public class CatapultSnippetFile
    {
        public const string ExtensionList = "flsnp";
    }

    public class CatapultCssFile
    {
        public const string ExtensionList = "css";
        public const string TypeFolder = "Stylesheets";
    }

    /// <summary>Saved import data: an XML file whose root element is CatapultImport.</summary>
    public class CatapultImportFile : IImportFile
    {
        public const string TypeFolder = "Imports";
        public const string FilePatterns = "*.flimp;*.flimpfm;*.flimpdita;*.flimphtml;*.flimpxls";

        public CatapultImportFile(IProject project) { }

        public string LastExceptionString { get; private set; }

        public bool TryLoad(IUrl url, bool readOnly)
        {
            try
            {
                if (XDocument.Load(url.ToFileSystemPath()).Root.Name.LocalName != "CatapultImport")
                    throw new InvalidDataException(string.Format("{0} is not an import file.", url.Name));
                return true;
            }
            catch (Exception e)
            {
                LastExceptionString = e.Message;
                return false;
            }
        }
    }

    public class CatapultImportWordFile : CatapultImportFile { public CatapultImportWordFile(IProject p) : base(p) { } }
    public class CatapultImportFrameFile : CatapultImportFile { public CatapultImportFrameFile(IProject p) : base(p) { } }
    public class CatapultImportDitaFile : CatapultImportFile { public CatapultImportDitaFile(IProject p) : base(p) { } }
    public class CatapultImportHtmlFile : CatapultImportFile { public CatapultImportHtmlFile(IProject p) : base(p) { } }
    public class CatapultImportExcelFile : CatapultImportFile { public CatapultImportExcelFile(IProject p) : base(p) { } }

    /// <summary>The host's importers derive from this; they log through ExecContext.</summary>
    public abstract class ImporterBase : IImporter
    {
        public ExecContext ExecContext { get; set; }
        public bool Failed { get; set; }
        public bool UserAborted { get { return ExecContext != null && ExecContext.IsAborted; } }
        public UrlList SourceUrls { get; set; } = new UrlList();
        public CatapultProject Project { get; set; }
        public abstract Task ImportAsync();
    }
}
