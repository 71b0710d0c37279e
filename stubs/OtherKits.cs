// Stand-in for the host application's smaller kits (interfaces, source control, file browser,
// replicated file system, HTML conversion and preview, XML log files, Windows shell links), which
// cannot be had. No web engine runs here: previews show a page's text. Only what is called is here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CommonInterfacesKit
{
    public interface IProject { }
    public interface IImportFile { }
    public interface IImporter { }

    public interface IImporterController
    {
        IProject Project { get; set; }
        IUrl TempFolder { get; set; }
        IUrl TempTargetFolder { get; set; }
        IUrl RealTargetFolder { get; set; }
        IUrlList SourceFiles { get; set; }
        bool DeleteOld { get; set; }
        IUrl NewProjectFileUrl { get; set; }
        Task<bool> ImportAsync();
        Url GeneratePreviewUrl(IUrl url);
    }
}

namespace TELTATRO.CommonInterfacesKit.SourceControl
{
    public enum KeepCheckedOutActionType { Yes, No }

    public interface ISourceControlProvider : IDisposable
    {
        bool IsGit { get; }
        IUrl LocalCacheFolder { get; set; }
        KeepCheckedOutActionType KeepCheckedOutAction { get; set; }
        bool LoginWithUI();
        void AddFolderWithUI(IUrl folder, UrlList leaveOut);
        void LocalCacheScanCompleted();
    }

    /// <summary>A provider whose database is a folder: adding copies files into database\root.</summary>
    public class FolderSourceControlProvider : ISourceControlProvider
    {
        readonly Url mDatabase;
        readonly Url mRoot;
        readonly string mType;

        public FolderSourceControlProvider(Url database, Url root, string type)
        {
            mDatabase = database;
            mRoot = root;
            mType = type;
        }

        public bool IsGit { get { return mType == "Git"; } }
        public IUrl LocalCacheFolder { get; set; }
        public KeepCheckedOutActionType KeepCheckedOutAction { get; set; }
        public bool LoginWithUI() { return !mDatabase.IsEmpty && mDatabase.DoesDirectoryExist(); }

        public void AddFolderWithUI(IUrl folder, UrlList leaveOut)
        {
            Url target = new Url(mDatabase.ToFileSystemPath(), mRoot.ToString() + Path.DirectorySeparatorChar);
            foreach (Url file in FileSystem.Shared.CollectFiles(folder, "*", FileTreeOperation.Recurse, HiddenAttributeOperation.ShowHidden))
                if (!leaveOut.Any(u => u.IsPrefixOf(file)))
                    FileSystem.Shared.CopyFile(file, new Url(target.ToFileSystemPath(), file.ToRelative(folder)));
        }

        public void LocalCacheScanCompleted() { }
        public void Dispose() { }
    }
}

namespace TELTATRO.ReplicatedFileSystemKit
{
    /// <summary>The local disk under a root folder.</summary>
    public class RfsNativeFileSystem
    {
        public RfsNativeFileSystem(IUrl root) { }

        public void Delete(IUrl url)
        {
            if (url.IsFolderPath) FileSystem.Shared.DeleteFolder(url);
            else FileSystem.Shared.DeleteFile(url);
        }
    }
}

namespace TELTATRO.FileBrowserKit
{
    /// <summary>Deletes SourceUrls through Rfs with progress, and closes with OK.</summary>
    public class DeleteProgressDialog : ThreadProgressDialog
    {
        public DeleteProgressDialog()
        {
            Text = "Deleting...";
            BackgroundJob += (s, e) => { foreach (Url url in SourceUrls) Rfs.Delete(url); };
        }

        public UrlList SourceUrls { get; set; }
        public ReplicatedFileSystemKit.RfsNativeFileSystem Rfs { get; set; }
        public bool Recycle { get; set; }
    }
}

namespace TELTATRO.HtmlConversionKit
{
    /// <summary>A plain HTML to XHTML conversion: the body of the input in a new document.</summary>
    public class HtmlConverter
    {
        static readonly UrlList sPreviewFiles = new UrlList();

        public Editor RootEditor { get; set; }
        public bool PreviewMode { get; set; }
        public UrlList OriginalPreviewFiles { get; } = new UrlList();
        public UrlList ConvertedFiles { get; } = new UrlList();

        public static void DeletePreviewFiles()
        {
            lock (sPreviewFiles)
            {
                foreach (Url u in sPreviewFiles) FileSystem.Shared.TryDeleteFile(u);
                sPreviewFiles.Clear();
            }
        }

        public void Convert(UrlList files)
        {
            foreach (Url file in files)
            {
                string html = File.ReadAllText(file.ToFileSystemPath());
                Match title = Regex.Match(html, "<title>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Match body = Regex.Match(html, "<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Url original = Url.GenerateTemporary("htm");
                Url converted = Url.GenerateTemporary("htm");
                FileSystem.Shared.CopyFile(file, original);
                FileSystem.Shared.WriteToDisk(string.Format(
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<html>\n<head><title>{0}</title></head>\n<body>{1}</body>\n</html>\n",
                    title.Success ? title.Groups[1].Value : file.NameWithoutExtension, body.Success ? body.Groups[1].Value : html), converted);
                OriginalPreviewFiles.Add(original);
                ConvertedFiles.Add(converted);
                lock (sPreviewFiles) sPreviewFiles.AddRange(new[] { original, converted });
            }
        }
    }

    /// <summary>A page's text, as the browser shows it or as source.</summary>
    public class BrowserAndSourceComboControl : UserControl
    {
        string mSource = string.Empty;
        bool mDisplayBrowser = true;

        public BrowserAndSourceComboControl()
        {
            WebBrowser = new CustomWebBrowser { Dock = DockStyle.Fill };
            Header = new Label { Dock = DockStyle.Top, Height = 20 };
            Controls.Add(WebBrowser);
            Controls.Add(Header);
        }

        public Label Header { get; private set; }
        public CustomWebBrowser WebBrowser { get; private set; }
        public bool DisplayBrowser { get { return mDisplayBrowser; } set { mDisplayBrowser = value; Show(); } }

        public void LoadDocumentText(string text) { mSource = text; Show(); }
        public void LoadSource(Url url) { mSource = File.ReadAllText(url.ToFileSystemPath()); Show(); }

        /// <summary>
        /// This hides Control.Show. Inside this class, Show() only resets the browser's text and
        /// does not make the control visible. A caller holding it as a Control or UserControl still
        /// gets Control.Show.
        /// </summary>
        new void Show()
        {
            WebBrowser.DocumentText = mDisplayBrowser ? Regex.Replace(Regex.Replace(mSource, "<[^>]*>", " "), @"\s+", " ").Trim() : mSource;
        }
    }

    /// <summary>The original and the converted page side by side.</summary>
    public class ConversionPreviewDialog : Dialog
    {
        public ConversionPreviewDialog(Url original, Url converted)
        {
            Text = original.Name;
            ClientSize = new Size(720, 420);
            BrowserAndSourceComboControl right = new BrowserAndSourceComboControl { Name = "mConverted", Dock = DockStyle.Fill, DisplayBrowser = false };
            BrowserAndSourceComboControl left = new BrowserAndSourceComboControl { Name = "mOriginal", Dock = DockStyle.Left, Width = 360, DisplayBrowser = false };
            right.LoadSource(converted);
            left.LoadSource(original);
            Controls.Add(right);
            Controls.Add(left);
        }

        public bool PreviewOnly { get; set; }
    }
}

namespace TELTATRO.XmlKit
{
    /// <summary>A log saved as XML.</summary>
    public class LogFile
    {
        public const string Extension = "fllog";

        public DateTime Date { get; set; }
        public string Description { get; set; }
        internal List<string> Lines { get; } = new List<string>();

        public bool TrySaveWithUI(IUrl url, UserAssistent ua)
        {
            try
            {
                Directory.CreateDirectory(url.ToFolderPath());
                new XDocument(new XElement("Log", new XAttribute("Date", Date), new XAttribute("Description", Description ?? string.Empty),
                    Lines.Select(l => new XElement("Line", l)))).Save(url.ToFileSystemPath());
                return true;
            }
            catch (Exception e)
            {
                ua.Format("Failed to save {0}: {1}", url.Name, e.Message);
                ua.ReportException();
                return false;
            }
        }
    }
}

namespace TELTATRO.WindowsApiCodePackKit
{
    public class WindowsApiCodePackHelper
    {
        /// <summary>Windows shell links don't exist here: the path is its own target.</summary>
        public static string TryGetLinkPath(string path) { return path; }
    }
}
