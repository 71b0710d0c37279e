// Stand-in for the host application's TELTATRO.CoreKit (paths, files, strings, logging), which
// cannot be had. It works on the real disk of this machine; only what the kit calls is here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace TELTATRO.CoreKit
{
    public enum UrlParseOptions { NotRooted, KeepRelativeInOut }
    public enum FileCopy { Files, NotReadOnly }
    public enum FileTreeOperation { File, NonRecursive, Recurse, FileAndFolder }
    public enum FolderCopy { Recurse, OverwriteAll }
    public enum ReadOnlyAction { Fail, MakeWriteable }
    public enum PostCopyAction { None }
    public enum HiddenAttributeOperation { ShowHidden, NoHidden, Exclude }

    public interface ILocation { }

    public interface IUrl : ILocation
    {
        string Name { get; }
        string NameWithoutExtension { get; }
        string Extension { get; }
        bool IsFolderPath { get; }
        bool IsEmpty { get; }
        object Tag { get; set; }
        IUrl AddFolder(string name);
        IUrl AddFile(string name);
        void AppendFolder(string name);
        void AppendFile(string name);
        IUrl ToFolder();
        Url ToUrl();
        UrlList ToUrlList();
        IUrl ToRootFrom(IUrl root);
        string ToRelative(IUrl root);
        bool IsPrefixOf(IUrl url);
        bool EqualsPlainNoCase(IUrl url);
        bool HasExtensionIn(string extensions);
        bool DoesFileExist();
        bool DoesDirectoryExist();
        string ToFileSystemPath();
        string ToFolderPath();
        string ToUIString();
        string GetFileName();
        string GetFileNameAndExtension();
    }

    public interface IUrlList : IEnumerable<Url> { int Count { get; } }

    /// <summary>A path on the local disk; a folder path ends with a separator.</summary>
    public class Url : IUrl
    {
        static readonly char Sep = Path.DirectorySeparatorChar;
        string mPath;

        public object Tag { get; set; }

        public Url(string path) { mPath = Normalize(path); }
        public Url(string path, UrlParseOptions options, UriKind kind) : this(path) { }
        public Url(IUrl url) : this(url.ToString()) { }
        public Url(string folder, string relative)
        {
            string f = Normalize(folder);
            mPath = f.Length == 0 ? Normalize(relative) : Normalize(f.TrimEnd(Sep) + Sep + Normalize(relative).TrimStart(Sep));
        }

        /// <summary>The host's install folder, where "applanguage:" and "resources:" resolve.</summary>
        public static IUrl CodeBaseFolder
        {
            get { return new Url(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Sep) + Sep); }
        }

        static string Normalize(string path)
        {
            if (string.IsNullOrEmpty(path)) return string.Empty;
            string p = path.Replace('\\', Sep).Replace('/', Sep);
            foreach (string scheme in new[] { "applanguage:", "resources:" })
                if (p.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
                    p = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Sep) + Sep + p.Substring(scheme.Length).TrimStart(Sep);
            bool folder = p.EndsWith(Sep.ToString());
            if (Path.IsPathRooted(p))
                p = Path.GetFullPath(p);
            if (folder && !p.EndsWith(Sep.ToString())) p += Sep;
            return p;
        }

        public static Url GenerateTemporary(string extension)
        {
            return new Url(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + extension));
        }

        public static IUrl GenerateTemporaryDirectory(IUrl parent, string prefix)
        {
            string folder = parent == null ? Path.GetTempPath() : parent.ToFileSystemPath();
            string path = Path.Combine(folder, prefix + Guid.NewGuid().ToString("N").Substring(0, 8)) + Sep;
            Directory.CreateDirectory(path);
            return new Url(path);
        }

        /// <summary>"htm;html" becomes "*.htm;*.html".</summary>
        public static string ExtensionListToPatternList(string extensions)
        {
            return string.Join(";", SplitList(extensions).Select(e => "*." + e));
        }

        internal static string[] SplitList(string list)
        {
            return (list ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string Name { get { return Path.GetFileName(mPath.TrimEnd(Sep)); } }
        public string NameWithoutExtension { get { return Path.GetFileNameWithoutExtension(mPath.TrimEnd(Sep)); } }
        public string Extension { get { return IsFolderPath ? string.Empty : Path.GetExtension(mPath).TrimStart('.'); } }
        public bool IsFolderPath { get { return mPath.EndsWith(Sep.ToString()); } }
        public bool IsEmpty { get { return mPath.Length == 0; } }

        public IUrl AddFolder(string name) { Url u = new Url(this); u.AppendFolder(name); return u; }
        public IUrl AddFile(string name) { Url u = new Url(this); u.AppendFile(name); return u; }
        /// <summary>This url is taken as a folder, whether or not it ends with a separator.</summary>
        public void AppendFolder(string name) { AppendFile(name); mPath += Sep; }
        public void AppendFile(string name)
        {
            mPath = (mPath.Length == 0 ? string.Empty : mPath.TrimEnd(Sep) + Sep) + Normalize(name).Trim(Sep);
        }
        public IUrl ToFolder() { return new Url(ToFolderPath()); }
        public Url ToUrl() { return this; }
        public UrlList ToUrlList() { return new UrlList(this); }

        public IUrl ToRootFrom(IUrl root) { return new Url(ToRelative(root)); }
        public string ToRelative(IUrl root)
        {
            string r = root.ToFolderPath();
            return mPath.StartsWith(r) ? mPath.Substring(r.Length) : mPath;
        }
        public bool IsPrefixOf(IUrl url)
        {
            return url.ToString().StartsWith(ToFolderPath(), StringComparison.OrdinalIgnoreCase) && Path.IsPathRooted(mPath);
        }
        public bool EqualsPlainNoCase(IUrl url)
        {
            return url != null && string.Equals(mPath, url.ToString(), StringComparison.OrdinalIgnoreCase);
        }
        public bool HasExtensionIn(string extensions)
        {
            return SplitList(extensions).Any(e => string.Equals(e, Extension, StringComparison.OrdinalIgnoreCase));
        }
        public bool DoesFileExist() { return !IsFolderPath && File.Exists(mPath); }
        public bool DoesDirectoryExist() { return Directory.Exists(mPath); }
        public DateTime TryGetLastWriteTime(bool utc)
        {
            return utc ? File.GetLastWriteTimeUtc(mPath) : File.GetLastWriteTime(mPath);
        }
        public string ToFileSystemPath() { return mPath; }
        public string ToFolderPath()
        {
            if (IsFolderPath || mPath.Length == 0) return mPath;
            string dir = Path.GetDirectoryName(mPath);
            return string.IsNullOrEmpty(dir) ? string.Empty : dir.TrimEnd(Sep) + Sep;
        }
        public string ToUIString() { return mPath; }
        public string GetFileName() { return NameWithoutExtension; }
        public string GetFileNameAndExtension() { return Name; }

        public override string ToString() { return mPath; }
        public override bool Equals(object obj) { return obj is IUrl && obj.ToString() == mPath; }
        public override int GetHashCode() { return mPath.GetHashCode(); }
    }

    public class StringList : List<string>
    {
        public StringList() { }
        public StringList(IEnumerable<string> items) : base(items) { }
        public override string ToString() { return string.Join("|", this); }
    }

    public class UrlList : List<Url>, IUrlList
    {
        public UrlList() { }
        public UrlList(IUrl url) { Add(url.ToUrl()); }
        public UrlList(IEnumerable<string> paths) : base(paths.Select(p => new Url(p))) { }
        public UrlList(string list, char separator)
            : this((list ?? string.Empty).Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries)) { }

        public void AddUnique(Url url) { if (!Contains(url)) Add(url); }
        public StringList ToStringList() { return new StringList(this.Select(u => u.ToString())); }
        public StringList ToFileSystemPathStringList() { return new StringList(this.Select(u => u.ToFileSystemPath())); }
        public StringList ToFileNameAndExtensionStringList() { return new StringList(this.Select(u => u.GetFileNameAndExtension())); }
        public Url FindFileName(string name) { return this.FirstOrDefault(u => u.GetFileNameAndExtension() == name); }
        /// <summary>Makes every url relative to root.</summary>
        public void MakeRootFrom(IUrl root)
        {
            for (int i = 0; i < Count; i++) this[i] = (Url)this[i].ToRootFrom(root);
        }
    }

    public class UrlTimeStamp
    {
        public UrlTimeStamp(IUrl url) { Url = url.ToUrl(); }
        public Url Url { get; private set; }
    }

    public class UrlTimeStampList : List<UrlTimeStamp> { }

    public class FileExtensions
    {
        public const string HtmlFile = "htm;html";
        public const string Topic = "htm;html";
        public const string StyleSheet = "css";
        public static string Union(params string[] lists) { return string.Join(";", lists); }
    }

    /// <summary>File operations on the local disk.</summary>
    public class FileSystem
    {
        public static readonly FileSystem Shared = new FileSystem();

        static string P(IUrl u) { return u.ToFileSystemPath(); }

        public void Copy(IUrl src, IUrl dst) { CopyFile(src, dst); }
        public void CopyFile(IUrl src, IUrl dst)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(P(dst)));
            File.Copy(P(src), P(dst), true);
        }
        public bool TryCopyFile(IUrl src, IUrl dst) { return Try(() => CopyFile(src, dst)); }
        public void DeleteFile(IUrl url) { File.Delete(P(url)); }
        public bool TryDeleteFile(IUrl url) { return Try(() => DeleteFile(url)); }
        public void DeleteFolder(IUrl url) { if (Directory.Exists(P(url))) Directory.Delete(P(url), true); }
        public void CreateDirectory(IUrl url) { Directory.CreateDirectory(P(url)); }
        public void WriteToDisk(string text, IUrl url) { File.WriteAllText(P(url), text); }
        public bool DoesDirectoryExist(IUrl url) { return Directory.Exists(P(url)); }
        public bool IsReadOnly(IUrl url)
        {
            return (File.GetAttributes(P(url)) & FileAttributes.ReadOnly) != 0;
        }
        public void SetReadOnly(IUrl url, bool readOnly)
        {
            FileAttributes a = File.GetAttributes(P(url));
            File.SetAttributes(P(url), readOnly ? a | FileAttributes.ReadOnly : a & ~FileAttributes.ReadOnly);
        }
        public bool TrySetReadOnly(IUrl url, bool readOnly) { return Try(() => SetReadOnly(url, readOnly)); }

        static bool Try(Action a)
        {
            try { a(); return true; }
            catch (Exception) { return false; }
        }

        /// <summary>A name beside url, "name (2).ext" and up, that no file has yet.</summary>
        public Url GenerateUniqueUrl(Url url)
        {
            Url u = url;
            for (int i = 2; File.Exists(P(u)) || Directory.Exists(P(u)); i++)
                u = (Url)url.ToFolder().AddFile(string.Format("{0} ({1}).{2}", url.NameWithoutExtension, i, url.Extension));
            return u;
        }

        public UrlList CollectFiles(IUrl folder, FileTreeOperation op)
        {
            return CollectFiles(folder, "*", op, HiddenAttributeOperation.ShowHidden);
        }

        /// <summary>Files of folder matching "*.a;*.b"; FileAndFolder lists the folders too.</summary>
        public UrlList CollectFiles(IUrl folder, string patterns, FileTreeOperation op, HiddenAttributeOperation hidden)
        {
            UrlList list = new UrlList();
            if (!DoesDirectoryExist(folder)) return list;
            SearchOption depth = op == FileTreeOperation.Recurse || op == FileTreeOperation.FileAndFolder
                ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            if (op == FileTreeOperation.FileAndFolder)
                foreach (string d in Directory.GetDirectories(P(folder), "*", depth))
                    list.Add(new Url(d + Path.DirectorySeparatorChar));
            foreach (string f in Directory.GetFiles(P(folder), "*", depth))
                if (Matches(Path.GetFileName(f), patterns) && (hidden == HiddenAttributeOperation.ShowHidden || !IsHidden(f)))
                    list.Add(new Url(f));
            return list;
        }

        static bool IsHidden(string path)
        {
            return Path.GetFileName(path).StartsWith(".") || (File.GetAttributes(path) & FileAttributes.Hidden) != 0;
        }

        static bool Matches(string name, string patterns)
        {
            return Url.SplitList(patterns).Any(p =>
                Regex.IsMatch(name, "^" + Regex.Escape(p.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase));
        }

        /// <summary>Copies the files of src that match include and not exclude into dst.</summary>
        public void CopyContents(FileCopy copy, IUrl src, IUrl dst, string include, string exclude, FileTreeOperation op,
            FolderCopy folders, ReadOnlyAction readOnly, PostCopyAction post, ExecContext ec)
        {
            foreach (Url file in CollectFiles(src, include, op, HiddenAttributeOperation.ShowHidden))
            {
                if (file.IsFolderPath || Matches(file.Name, exclude)) continue;
                Url target = new Url(P(dst), file.ToRelative(src));
                if (File.Exists(P(target)) && IsReadOnly(target))
                {
                    if (readOnly == ReadOnlyAction.Fail)
                        throw new IOException(string.Format("{0} is read-only.", P(target)));
                    SetReadOnly(target, false);
                }
                CopyFile(file, target);
                if (readOnly == ReadOnlyAction.MakeWriteable) SetReadOnly(target, false);
            }
        }

        /// <summary>Opens a file with the system's handler; says so on the console where there is none.</summary>
        public void SendFile(string verb, IUrl url)
        {
            try { Process.Start(new ProcessStartInfo(P(url)) { UseShellExecute = true, Verb = verb == "default" ? null : verb }); }
            catch (System.ComponentModel.Win32Exception e) { Console.Error.WriteLine("{0}: {1}", P(url), e.Message); }
        }
    }

    public class StringManager
    {
        public static string Get(Type type, int id, string s) { return s; }
        public static string Get(StringList langs, Type type, int id, string s) { return s; }
        public static string GetSL(Type type, int id, string s) { return s; }
    }

    public class LogEntry
    {
        public string Message { get; set; }
        public string Subsystem { get; set; }
        public override string ToString() { return string.IsNullOrEmpty(Subsystem) ? Message : Subsystem + ": " + Message; }
    }

    public class LogEntryException : Exception
    {
        public LogEntryException(LogEntry entry) : base(entry.Message) { LogEntry = entry; }
        public LogEntry LogEntry { get; private set; }
    }

    /// <summary>What the dialog framework gives a running job to report through.</summary>
    public interface IExecTarget
    {
        void Write(string text, LogEntry exception);
        void Progress(int bar, int value, int max, bool add);
    }

    /// <summary>
    /// Progress and log of a job. A dialog's context writes into that dialog's output control and
    /// progress bars, from any thread.
    /// </summary>
    public class ExecContext
    {
        readonly Control mControl;
        int mExceptionCount;

        public ExecContext(Control c) { mControl = c; }

        public object Win32RefWindow { get { return mControl; } }
        public Exception LastException { get; set; }
        public int ExceptionCount { get { return mExceptionCount; } }
        public bool IsAborted { get; set; }

        void Post(Action<IExecTarget> a)
        {
            IExecTarget t = mControl as IExecTarget;
            if (t == null) return;
            if (mControl.InvokeRequired) mControl.BeginInvoke(a, t);
            else a(t);
        }

        public void SetProgress(int value, int max) { Post(t => t.Progress(1, value, max, false)); }
        public void IncProgress(int n) { Post(t => t.Progress(1, n, 0, true)); }
        public void LogStandard(string text) { Post(t => t.Write(text, null)); }
        public void LogOutput(string text) { Post(t => t.Write(text, null)); }
        public void LogException(string text) { LogException(new LogEntry { Message = text }); }
        public void LogException(LogEntry entry)
        {
            Interlocked.Increment(ref mExceptionCount);
            Post(t => t.Write(entry.ToString(), entry));
        }
        public void ThrowOnAborted()
        {
            if (IsAborted) throw new OperationCanceledException();
        }
    }

    public class OpenWithCommandList : List<string> { }

    /// <summary>The host's settings store, kept for this run of the program.</summary>
    public class Registry
    {
        static readonly Dictionary<string, string> sValues = new Dictionary<string, string>();

        public static string GetString(string name, string defaultValue)
        {
            lock (sValues) return sValues.TryGetValue(name, out string v) ? v : defaultValue;
        }
        public static void Set(string name, string value) { lock (sValues) sValues[name] = value; }

        /// <summary>The programs that open url: the system's opener where there is one.</summary>
        public static OpenWithCommandList GetOpenWithList(IUrl url, bool all)
        {
            OpenWithCommandList list = new OpenWithCommandList();
            if ((Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator)
                .Any(d => File.Exists(Path.Combine(d, "xdg-open"))))
                list.Add("xdg-open");
            return list;
        }
    }

    public class Value
    {
        public static bool GetBooleanValue(object value, bool defaultValue)
        {
            if (value is bool) return (bool)value;
            return bool.TryParse(value == null ? null : value.ToString(), out bool b) ? b : defaultValue;
        }
    }

    public class BidirectionalDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public void RemoveByValue(TValue value)
        {
            foreach (TKey k in Keys.Where(k => Equals(this[k], value)).ToList()) Remove(k);
        }
    }

    public class DpiScaleHelper
    {
        public static int GetScaledIntX(int x) { return x; }
    }
}
