// Stand-in for the host application's controls (TELTATRO.AppKit), which cannot be had. No web
// engine runs here, so the browser control shows a page's text. Only what the kit calls is here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.AppKit
{
    public class DataGridViewEx : DataGridView
    {
        /// <summary>
        /// Any DataError handler stops the default Windows Forms error dialog, and with
        /// ThrowException false a bad cell value is neither shown nor thrown.
        /// </summary>
        public DataGridViewEx() { DataError += (s, e) => e.ThrowException = false; }

        /// <summary>Sorts through SortCompare, which a column sort of Mono's Windows Forms leaves out.</summary>
        public override void Sort(DataGridViewColumn column, ListSortDirection direction)
        {
            int sign = direction == ListSortDirection.Ascending ? 1 : -1;
            List<DataGridViewRow> sorted = Rows.Cast<DataGridViewRow>().OrderBy(r => r, Comparer<DataGridViewRow>.Create((x, y) =>
            {
                DataGridViewSortCompareEventArgs e = new DataGridViewSortCompareEventArgs(column, x.Cells[column.Index].Value, y.Cells[column.Index].Value, x.Index, y.Index);
                OnSortCompare(e);
                return sign * (e.Handled ? e.SortResult : string.Compare(Convert.ToString(e.CellValue1), Convert.ToString(e.CellValue2)));
            })).ToList();
            // Unlike the Windows Forms sort, this one leaves SortedColumn and SortOrder as they
            // were. It only removes the rows and adds them back in the new order.
            Rows.Clear();
            Rows.AddRange(sorted.ToArray());
        }
    }

    /// <summary>A grid with check-box helpers; the designer's settings are plain properties.</summary>
    public class CustomDataGridView : DataGridViewEx
    {
        public bool AutoCommitCheckBoxes { get; set; }
        public bool AutoPatchHeaderCellsWithNonBreakingSpaces { get; set; }
        public bool AutoSaveSettings { get; set; }
        public bool AutoSelectOnRightClick { get; set; }
        public Color BorderColor { get; set; }
        public bool DisplayRowIndeces { get; set; }
        public bool HandleClipboardCommands { get; set; }
        public int InLoadValue { get; set; }
        public int KeySearchColumnIndex { get; set; }
        public string Language { get; set; }
        public string ListValueColumn { get; set; }
        public bool RemoveRowsOnDelete { get; set; }
        public bool RemoveSelectedRowsOnDelete { get; set; }
        public StringFormat RowIndexFormat { get; set; }
        public int RowIndexFormatRightMargin { get; set; }
        public bool SaveColumnOrder { get; set; }
        public bool SaveUniqueColumnOrder { get; set; }
        public bool ShowColumnHeaderContextMenu { get; set; }
        public bool SupportsFind { get; set; }
        public bool SupportsReplace { get; set; }
        public bool SyncXml { get; set; }
        public string SyncXmlChild { get; set; }
        public bool SyncXmlFromChildValues { get; set; }
        public string SyncXmlRoot { get; set; }
        public bool UpdateSelectedCheckBoxesInBulk { get; set; }
        public bool WithinInit { get; set; }

        public void CheckAllRows(string column, bool check)
        {
            foreach (DataGridViewRow row in Rows) row.Cells[column].Value = check;
        }

        public void CheckSelectedRows(string column, bool check)
        {
            foreach (DataGridViewRow row in SelectedRows) row.Cells[column].Value = check;
        }

        public DataGridViewCheckBoxColumn AddStandardCheckboxColumn(string name, string header)
        {
            DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn { Name = name, HeaderText = header };
            Columns.Add(col);
            return col;
        }

        public DataGridViewTextBoxColumn AddStandardTextColumn(string name, string header)
        {
            DataGridViewTextBoxColumn col = DataGridViewHelper.CreateStandardTextBoxColumn(name, header, true);
            Columns.Add(col);
            return col;
        }

        public void AddFillerColumn() { Columns.Add(DataGridViewHelper.CreateFillerColumn()); }
    }

    public static class DataGridViewHelper
    {
        public static DataGridViewImageColumn CreateStandardImageColumn(string name, string header, bool readOnly, int width)
        {
            return new DataGridViewImageColumn { Name = name, HeaderText = header, ReadOnly = readOnly, Width = width };
        }

        public static DataGridViewTextBoxColumn CreateStandardTextBoxColumn(string name, string header, bool readOnly, int width = 100)
        {
            return new DataGridViewTextBoxColumn { Name = name, HeaderText = header, ReadOnly = readOnly, Width = width };
        }

        public static DataGridViewColumn CreateFillerColumn()
        {
            return new DataGridViewTextBoxColumn { Name = "Filler", HeaderText = string.Empty, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill };
        }
    }

    /// <summary>Shows the text of a page, since no web engine runs here.</summary>
    public class CustomWebBrowser : UserControl
    {
        readonly TextBox mText = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

        public CustomWebBrowser() { Controls.Add(mText); }

        public Color BorderColor { get; set; }
        public string Url { get; set; }
        public bool ScriptErrorsSuppressed { get; set; }
        public bool UseSystemThemeColors { get; set; }
        public string DocumentText { get { return mText.Text; } set { mText.Text = value; } }
        public Stream DocumentStream { set { using (StreamReader r = new StreamReader(value)) DocumentText = r.ReadToEnd(); } }

        public void Navigate(string path)
        {
            Url = path;
            DocumentText = File.ReadAllText(path);
        }
    }

    public delegate bool AllowDoubleClick();
    public enum OutputControlMode { Generic }

    public interface IOutputControl
    {
        void WriteLine(string text);
        void WriteException(LogEntry entry);
    }

    public class OutputErrorPage : TabPage
    {
        public OutputErrorPage() : base("Errors")
        {
            DataGridView = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
            DataGridView.Columns.Add("Message", "Message");
            DataGridView.Columns.Add("Subsystem", "Subsystem");
            DataGridView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Controls.Add(DataGridView);
        }
        public DataGridView DataGridView { get; private set; }
        public AllowDoubleClick AllowRowDoubleClick { get; set; }
    }

    /// <summary>The output log and an error page with a row per logged exception.</summary>
    public class OutputTabControl : TabControl, IOutputControl
    {
        readonly TextBox mOutput = new TextBox { Name = "mOutput", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

        public OutputTabControl()
        {
            TabPage output = new TabPage("Output");
            output.Controls.Add(mOutput);
            ErrorPage = new OutputErrorPage();
            TabPages.Add(output);
            TabPages.Add(ErrorPage);
        }

        public OutputErrorPage ErrorPage { get; private set; }
        /// <summary>Generic is the only mode: plain lines and error rows.</summary>
        public void SetOutputMode(OutputControlMode mode) { }

        public void WriteLine(string text) { mOutput.AppendText(text + Environment.NewLine); }

        public void WriteException(LogEntry entry)
        {
            WriteLine(entry.ToString());
            ErrorPage.DataGridView.Rows.Add(entry.Message, entry.Subsystem);
        }

        public void WriteToFile(LogFile log)
        {
            log.Lines.AddRange(mOutput.Lines.Where(l => l.Length > 0));
        }
    }

    /// <summary>Blank placeholder images: no art ships with the stand-in.</summary>
    public class ExternalImageManager
    {
        public static readonly ExternalImageManager Shared = new ExternalImageManager();

        public ImageList GetImageList(Url url)
        {
            ImageList list = new ImageList();
            list.Images.Add(new Bitmap(16, 16));
            return list;
        }

        public Image GetImageForUrl(Url url) { return new Bitmap(16, 16); }
        public Image GetSmallImageForExtension(Url url, bool small) { return new Bitmap(16, 16); }
    }

    /// <summary>Runs BackgroundJob off the UI thread, then closes with OK (Abort when it threw).</summary>
    public class ThreadProgressDialog : Dialog
    {
        public ThreadProgressDialog()
        {
            ClientSize = new Size(340, 40);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Fill });
            EnableBackgroundTask = true;
        }

        public event EventHandler BackgroundJob;

        protected override async Task OnBackgroundTaskAsync()
        {
            try { await Task.Run(() => BackgroundJob?.Invoke(this, EventArgs.Empty)); }
            catch (Exception e)
            {
                ExecContext.LastException = e;
                Aborted = true;
            }
        }

        protected override async Task OnBackgroundTaskFinishedAsync()
        {
            CloseDialog(Aborted ? DialogResult.Abort : DialogResult.OK);
        }
    }

    public interface IFileDialog : IDisposable
    {
        bool MultiSelect { get; set; }
        bool CanSelectFolder { get; set; }
        bool CheckFileExists { get; set; }
        string InitialDirectory { get; set; }
        string Filter { get; set; }
        string FileName { get; }
        IUrl SelectedUrl { get; }
        UrlList SelectedUrls { get; }
        void AddFilterExtensionList(string description, string extensions);
        DialogResult Run(Control owner);
    }

    public class AppComponentLoader
    {
        /// <summary>Set by a test to give its own file dialog.</summary>
        public static Func<IFileDialog> FileDialogFactory { get; set; }

        /// <summary>The filter with "description (*.a;*.b)|*.a;*.b" added for the extensions "a;b".</summary>
        internal static string AddFilter(string filter, string description, string extensions)
        {
            string patterns = Url.ExtensionListToPatternList(extensions);
            string entry = string.Format("{0} ({1})|{1}", description, patterns);
            return string.IsNullOrEmpty(filter) ? entry : filter + "|" + entry;
        }

        public static IFileDialog TryLoadFileDialog()
        {
            return FileDialogFactory != null ? FileDialogFactory() : new StandardFileDialog();
        }

        class StandardFileDialog : IFileDialog
        {
            readonly OpenFileDialog mDialog = new OpenFileDialog();
            string mFolder;

            public bool MultiSelect { get { return mDialog.Multiselect; } set { mDialog.Multiselect = value; } }
            public bool CanSelectFolder { get; set; }
            public bool CheckFileExists { get { return mDialog.CheckFileExists; } set { mDialog.CheckFileExists = value; } }
            public string InitialDirectory { get { return mDialog.InitialDirectory; } set { mDialog.InitialDirectory = value; } }
            public string Filter { get { return mDialog.Filter; } set { mDialog.Filter = value; } }
            public string FileName { get { return mDialog.FileName; } }
            public IUrl SelectedUrl
            {
                get { return new Url(mFolder == null ? mDialog.FileName : mFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar); }
            }
            public UrlList SelectedUrls { get { return new UrlList(mDialog.FileNames); } }

            public void AddFilterExtensionList(string description, string extensions)
            {
                Filter = AddFilter(Filter, description, extensions);
            }

            /// <summary>A folder dialog when CanSelectFolder is set, else a file dialog.</summary>
            public DialogResult Run(Control owner)
            {
                if (!CanSelectFolder) return mDialog.ShowDialog(owner);
                using (FolderBrowserDialog folders = new FolderBrowserDialog())
                {
                    DialogResult result = folders.ShowDialog(owner);
                    mFolder = folders.SelectedPath;
                    return result;
                }
            }
            public void Dispose() { mDialog.Dispose(); }
        }
    }
}
