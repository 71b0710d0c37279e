// Stand-in for the host application's dialog framework (TELTATRO.AppKit.Dialog), which cannot be
// had. It raises the kit's overrides from real Windows Forms events and keeps sync_ controls in a
// property bag; only what the kit and its example call is here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
    public class PropertyBag : Dictionary<string, object>
    {
        /// <summary>
        /// Declared with new, this indexer gives null for a missing key, where the Dictionary
        /// indexer throws KeyNotFoundException. Code that reaches the bag through a
        /// Dictionary&lt;string, object&gt; reference still gets the throwing indexer.
        /// </summary>
        public new object this[string key]
        {
            get { return TryGetValue(key, out object v) ? v : null; }
            set { base[key] = value; }
        }
        public string GetString(string key) { object v = this[key]; return v == null ? null : v.ToString(); }
        public bool GetBoolean(string key, bool defaultValue) { return Value.GetBooleanValue(this[key], defaultValue); }
    }

    public class Dialog : Form, IExecTarget
    {
        readonly PropertyBag mPropertyBag = new PropertyBag();
        readonly Dictionary<Control, Dictionary<string, object>> mControlProperties = new Dictionary<Control, Dictionary<string, object>>();
        readonly ToolTip mToolTip = new ToolTip();
        ExecContext mExecContext;
        UserAssistent mUA;
        bool mInitDone;
        bool mTaskRunning;

        public Dialog()
        {
            IsModal = true;
            Load += (s, e) => EnsureInit();
            Shown += async (s, e) => await OnShownAsync();
            Activated += (s, e) => OnDialogActivated(e);
            FormClosing += OnFormClosingInternal;
            FormClosed += (s, e) => { foreach (IDisposable d in AutoDisposable.ToList()) d.Dispose(); };
        }

        public static string NoSelectionText { get { return "(no selection)"; } }
        public static string NoPreviewText { get { return "(no preview available)"; } }

        public bool IsModal { get; set; }
        public bool PreviewMode { get; set; }
        public string HelpSystemCSHID { get; set; }
        public bool EnableBackgroundTask { get; set; }
        public bool UserAborted { get; set; }
        public bool Aborted { get; set; }
        public List<Form> ChildForms { get; } = new List<Form>();
        public List<IDisposable> AutoDisposable { get; } = new List<IDisposable>();
        protected int InSetControl { get; set; }

        public UserAssistent UA { get { return mUA ?? (mUA = new UserAssistent(this)); } }
        public ExecContext ExecContext { get { return mExecContext ?? (mExecContext = new ExecContext(this)); } }
        public virtual IOutputControl OutputControl { get { return null; } }
        public virtual ProgressBar ProgressBar { get { return null; } }
        public virtual ProgressBar ProgressBar2 { get { return null; } }

        #region dialog tree
        /// <summary>The wizard that hosts this dialog; a wizard's own is itself.</summary>
        public WizardDialog WizardDialog { get; internal set; }
        /// <summary>The outermost wizard.</summary>
        public WizardDialog ParentWizard { get { return WizardDialog == null || WizardDialog.mHost == null ? WizardDialog : WizardDialog.mHost.ParentWizard; } }
        public bool HasParentWizard() { return ParentWizard != WizardDialog; }
        /// <summary>The outermost dialog.</summary>
        public Dialog RootDialog { get { return ParentWizard == null || ParentWizard == this ? this : ParentWizard.RootDialog; } }
        public PropertyBag PropertyBag { get { return RootDialog == this ? mPropertyBag : RootDialog.PropertyBag; } }
        public PropertyBag AcceptPropertyBag { get { return PropertyBag; } }
        public Dialog FindPage(string name) { return ParentWizard == null ? null : ParentWizard.FindPageByName(name); }
        public Editor FindCallerEditor() { return Application.Shared == null ? null : Application.Shared.PrimaryEditor; }
        #endregion

        #region overrides for the kit
        public virtual void InitLocalizedStrings() { }
        protected virtual void OnDialogInit(EventArgs e) { }
        protected virtual void OnDialogVisible(EventArgs e) { }
        protected virtual void OnDialogActivated(EventArgs e) { }
        protected virtual void OnLoadInitialRegistryItems(Control c) { }
        protected virtual void OnSelectedIndexChanged(Control c) { }
        protected virtual void OnUpdateUI(Control c) { }
        protected virtual void OnValidateInput(CancelEventArgs e) { }
        protected virtual void OnAcceptInput(EventArgs e) { }
        protected virtual bool OnControlClicked(Control c) { return false; }
        protected virtual async Task<bool> OnControlClickedAsync(Control c) { return OnControlClicked(c); }
        protected virtual async Task OnBackgroundTaskAsync() { }
        protected virtual async Task OnBackgroundTaskFinishedAsync() { }
        public virtual bool OnCommand(CommandContext cc) { return false; }
        public virtual void OnAddDataGridRow(DataGridView view, object value, string ui) { AddRow(view, ui); }
        #endregion

        internal void EnsureInit()
        {
            if (mInitDone) return;
            mInitDone = true;
            InitLocalizedStrings();
            OnDialogInit(EventArgs.Empty);
            InSetControl++;
            foreach (Control c in SyncControls(this))
            {
                object v = PropertyBag[BagKey(c)];
                if (v != null) LoadControl(c, v.ToString());
            }
            InSetControl--;
            HookEvents(this);
            OnUpdateUI(null);
        }

        internal void Activate(EventArgs e) { OnDialogActivated(e); }
        internal void RaiseVisible() { OnDialogVisible(EventArgs.Empty); }
        internal bool IsInitialized { get { return mInitDone; } }

        async Task OnShownAsync()
        {
            OnDialogVisible(EventArgs.Empty);
            if (!EnableBackgroundTask) return;
            mTaskRunning = true;
            try { await OnBackgroundTaskAsync(); }
            finally { mTaskRunning = false; }
            await OnBackgroundTaskFinishedAsync();
        }

        void OnFormClosingInternal(object sender, FormClosingEventArgs e)
        {
            if (!mTaskRunning) return;
            // Cancel while the background task runs aborts it; the dialog closes when it ends.
            e.Cancel = true;
            DialogResult = DialogResult.None;
            UserAborted = true;
            ExecContext.IsAborted = true;
        }

        /// <summary>The sync_ controls of this dialog, not of the dialogs it hosts.</summary>
        static IEnumerable<Control> SyncControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Dialog) continue;
                if (c.Name.StartsWith("sync_")) yield return c;
                foreach (Control child in SyncControls(c)) yield return child;
            }
        }

        void HookEvents(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Dialog) continue;
                if (c is ButtonBase) c.Click += (s, e) => HandleClick(c);
                if (c is TextBox || c is ComboBox) c.TextChanged += (s, e) => HandleChange(c);
                if (c is CheckBox) ((CheckBox)c).CheckedChanged += (s, e) => HandleChange(c);
                if (c is RadioButton) ((RadioButton)c).CheckedChanged += (s, e) => HandleChange(c);
                if (c is ComboBox) ((ComboBox)c).SelectedIndexChanged += (s, e) => HandleSelection(c);
                if (c is DataGridView) ((DataGridView)c).SelectionChanged += (s, e) => HandleSelection(c);
                HookEvents(c);
            }
        }

        async void HandleClick(Control c)
        {
            WizardDialog wizard = this as WizardDialog;
            if (c != AcceptButton) await OnControlClickedAsync(c);
            else if (wizard != null) await wizard.RunFinishAsync(c);
            else await AcceptAsync(c);
        }

        /// <summary>The AcceptButton: validate, accept and close with OK, unless the kit handles the click.</summary>
        internal async Task AcceptAsync(Control c)
        {
            if (await OnControlClickedAsync(c)) return;
            if (!ValidateInput())
            {
                DialogResult = DialogResult.None;
                return;
            }
            OnAcceptInput(EventArgs.Empty);
            CloseDialog(DialogResult.OK);
        }

        void HandleChange(Control c)
        {
            if (InSetControl > 0 || Disposing) return;
            OnUpdateUI(c);
            if (WizardDialog != null && WizardDialog != this) WizardDialog.UpdateUI(c);
        }

        void HandleSelection(Control c)
        {
            if (InSetControl > 0 || Disposing) return;
            OnSelectedIndexChanged(c);
            HandleChange(c);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete && OnCommand(new CommandContext(new EditDeleteCommand(), false)))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public bool ValidateInput()
        {
            CancelEventArgs e = new CancelEventArgs();
            OnValidateInput(e);
            return !e.Cancel;
        }

        public DialogResult Run(IWin32Window owner)
        {
            if (IsModal) return ShowDialog(owner);
            Show(owner);
            return DialogResult.None;
        }

        public void CloseDialog(DialogResult result)
        {
            DialogResult = result;
            Close();
        }

        #region property bag
        /// <summary>sync_attribute_X is kept under "attribute_X", sync_X under "X".</summary>
        static string BagKey(Control c) { return c.Name.Substring("sync_".Length); }

        string Delimiter(Control grid) { return (string)GetControlProperty(grid, "delimiter") ?? "|"; }

        string ControlValue(Control c)
        {
            if (c is CheckBox) return ((CheckBox)c).Checked ? "true" : "false";
            if (c is RadioButton) return ((RadioButton)c).Checked ? "true" : "false";
            DataGridView grid = c as DataGridView;
            if (grid == null) return c.Text;
            return string.Join(Delimiter(grid), GetList(grid));
        }

        void LoadControl(Control c, string value)
        {
            if (c is CheckBox) ((CheckBox)c).Checked = Value.GetBooleanValue(value, false);
            else if (c is RadioButton) ((RadioButton)c).Checked = Value.GetBooleanValue(value, false);
            else if (c is DataGridView)
            {
                AddList((DataGridView)c, new StringList(value.Split(new[] { Delimiter(c) }, StringSplitOptions.RemoveEmptyEntries)), true);
            }
            else c.Text = value;
        }

        /// <summary>Stores the sync_ controls of this dialog and of the pages it hosts.</summary>
        public void SaveToPropertyBag(PropertyBag bag)
        {
            foreach (Control c in SyncControls(this)) bag[BagKey(c)] = ControlValue(c);
            foreach (Dialog page in Pages)
                if (page.IsInitialized) page.SaveToPropertyBag(bag);
        }

        /// <summary>The pages this dialog hosts: a wizard's.</summary>
        internal virtual IEnumerable<Dialog> Pages { get { return Enumerable.Empty<Dialog>(); } }

        public void SetControlProperty(Control c, string name, object value)
        {
            if (!mControlProperties.ContainsKey(c)) mControlProperties[c] = new Dictionary<string, object>();
            mControlProperties[c][name] = value;
        }

        object GetControlProperty(Control c, string name)
        {
            return mControlProperties.TryGetValue(c, out var p) && p.TryGetValue(name, out object v) ? v : null;
        }

        public void SetControl(Control c, string value) { LoadControl(c, value); }

        public string GetControlString(Control c) { return c.Text; }

        /// <summary>The values of a grid: its row tags when "valueColumn" is "rowTag".</summary>
        public StringList GetList(DataGridView grid)
        {
            bool rowTag = (string)GetControlProperty(grid, "valueColumn") == "rowTag";
            return new StringList(grid.Rows.Cast<DataGridViewRow>()
                .Select(r => rowTag ? r.Tag : r.Cells[0].Value).Where(v => v != null).Select(v => v.ToString()));
        }

        public void AddList(DataGridView grid, StringList list, bool replace)
        {
            InSetControl++;
            if (replace) grid.Rows.Clear();
            foreach (string value in list) OnAddDataGridRow(grid, value, value);
            grid.ClearSelection();
            InSetControl--;
        }

        public DataGridViewRow AddRow(DataGridView grid) { return grid.Rows[grid.Rows.Add()]; }
        public DataGridViewRow AddRow(DataGridView grid, string firstCell)
        {
            DataGridViewRow row = AddRow(grid);
            row.Cells[0].Value = firstCell;
            return row;
        }

        public int GetFirstSelectedRowIndex(DataGridView grid)
        {
            return grid.SelectedRows.Count == 0 ? -1 : grid.SelectedRows.Cast<DataGridViewRow>().Min(r => r.Index);
        }

        /// <summary>Stores the control's value and refreshes the UI.</summary>
        public void RunOperation(Control c)
        {
            PropertyBag[BagKey(c)] = ControlValue(c);
            OnUpdateUI(c);
        }
        #endregion

        #region progress and output
        void IExecTarget.Write(string text, LogEntry exception)
        {
            // A dialog without an output control logs to the console, in place of the host's output window.
            if (OutputControl == null) Console.Error.WriteLine(text);
            else if (exception != null) OutputControl.WriteException(exception);
            else OutputControl.WriteLine(text);
        }

        void IExecTarget.Progress(int bar, int value, int max, bool add)
        {
            ProgressBar p = bar == 1 ? ProgressBar : ProgressBar2;
            if (p == null) return;
            if (!add) p.Maximum = Math.Max(max, 0);
            p.Value = Math.Min(add ? p.Value + value : value, p.Maximum);
        }

        public void SetProgress(int value, int max) { ((IExecTarget)this).Progress(1, value, max, false); }
        public void SetProgress2(int value, int max) { ((IExecTarget)this).Progress(2, value, max, false); }

        public void MakeCancelButtonCloseButton()
        {
            Button b = CancelButton as Button;
            if (b != null) b.Text = "Close";
        }

        public void EnableCancelButton(bool enable)
        {
            Control b = CancelButton as Control;
            if (b != null) b.Enabled = enable;
        }
        #endregion

        #region helpers
        public void SetToolTip(Control c, string text) { mToolTip.SetToolTip(c, text); }

        /// <summary>Puts the two controls side by side in a splitter, in the first one's place.</summary>
        public void WrapInVerticalSplitter(Control left, Control right)
        {
            Control parent = left.Parent;
            SplitContainer split = new SplitContainer
            {
                Bounds = System.Drawing.Rectangle.Union(left.Bounds, right.Bounds),
                Anchor = left.Anchor | right.Anchor,
                Dock = left.Dock,
                SplitterDistance = Math.Max(left.Width, 1)
            };
            parent.Controls.Add(split);
            left.Parent = split.Panel1;
            right.Parent = split.Panel2;
            left.Dock = right.Dock = DockStyle.Fill;
        }

        public Stream GetEmptyPreviewStream() { return new MemoryStream(Encoding.UTF8.GetBytes("<html><body></body></html>")); }

        public static IUrl SelectFolder(Control owner, string title)
        {
            using (IFileDialog dlg = AppComponentLoader.TryLoadFileDialog())
            {
                dlg.CanSelectFolder = true;
                return dlg.Run(owner) == DialogResult.OK ? dlg.SelectedUrl : null;
            }
        }

        /// <summary>Checks that the control names an existing file, or is empty where that is allowed.</summary>
        public bool ValidateExistingFile(Control c, bool allowEmpty, string what)
        {
            string path = GetControlString(c);
            if (string.IsNullOrEmpty(path) ? allowEmpty : File.Exists(path)) return true;
            UA.Format(string.IsNullOrEmpty(path) ? "{0} is required." : "{0} does not exist: {1}", what, path);
            UA.ReportException();
            ShowValidationError(c);
            return false;
        }

        public void ShowValidationError(Control c) { c.Focus(); }

        public void RestoreFileDialog(FileDialog dlg, string name) { dlg.InitialDirectory = Registry.GetString(name, null); }

        public void StoreFileDialog(FileDialog dlg, string name)
        {
            if (!string.IsNullOrEmpty(dlg.FileName)) Registry.Set(name, Path.GetDirectoryName(dlg.FileName));
        }

        public void AddFilterExtension(FileDialog dlg, string description, string extension)
        {
            dlg.Filter = AppComponentLoader.AddFilter(dlg.Filter, description, extension);
        }
        #endregion
    }
}
