// Stand-in for the host application's wizard, application and editor (TELTATRO.AppKit), which
// cannot be had. Only what the kit and its example call is here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CommonInterfacesKit.SourceControl;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
    /// <summary>Named pages shown one at a time with Back, Next, Finish and Cancel.</summary>
    public class WizardDialog : Dialog
    {
        readonly Dictionary<string, Dialog> mPages = new Dictionary<string, Dialog>();
        readonly Stack<string> mHistory = new Stack<string>();
        readonly Label mSubheading = new Label { Dock = DockStyle.Top, Height = 30, Padding = new Padding(8, 8, 8, 0) };
        readonly Panel mPagePanel = new Panel { Dock = DockStyle.Fill };
        readonly Button mBack = new Button { Name = "mBack", Text = "< Back" };
        readonly Button mNext = new Button { Name = "mNext", Text = "Next >" };
        readonly Button mFinish = new Button { Name = "mFinish", Text = "Finish" };
        readonly Button mCancel = new Button { Name = "mCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
        string mCurrent;
        string mNextPage;
        string mFinishAction;
        bool mGoingBack;
        bool mInClosing;
        /// <summary>The wizard that shows this wizard's pages; null when it shows them itself.</summary>
        internal WizardDialog mHost;

        public WizardDialog()
        {
            WizardDialog = this;
            ClientSize = new Size(660, 470);
            ShowCheckBox = new CheckBox { Name = "mShowCheckBox", AutoSize = true };
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            bar.Controls.AddRange(new Control[] { mCancel, mFinish, mNext, mBack, ShowCheckBox });
            Controls.Add(mPagePanel);
            Controls.Add(mSubheading);
            Controls.Add(bar);
            AcceptButton = mFinish;
            Load += (s, e) => SelectPage(GetFirstPage());
            FormClosing += (s, e) => mInClosing = true;
        }

        public CheckBox ShowCheckBox { get; private set; }
        public bool IsGoingBack { get { return ParentWizard.mGoingBack; } }
        public bool InClosing { get { return ParentWizard.mInClosing; } }
        public string WizardSubheading { get { return mSubheading.Text; } set { mSubheading.Text = value; } }
        /// <summary>The label of the Finish button; null for "Finish".</summary>
        public string FinishAction
        {
            get { return mFinishAction; }
            set { mFinishAction = value; mFinish.Text = value ?? "Finish"; }
        }
        public Dialog CurrentPage { get { WizardDialog w = ParentWizard; return w.mCurrent == null ? null : w.mPages[w.mCurrent]; } }

        public void AddPage(string name, Dialog page)
        {
            page.WizardDialog = this;
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            page.Dock = DockStyle.Fill;
            page.Visible = false;
            mPagePanel.Controls.Add(page);
            mPages.Add(name, page);
        }

        /// <summary>
        /// Hosts another wizard: its pages are shown here by name and driven by this wizard's
        /// buttons, and its ParentWizard and RootDialog are this wizard.
        /// </summary>
        public void AddWizard(WizardDialog wizard)
        {
            wizard.mHost = this;
            foreach (KeyValuePair<string, Dialog> page in wizard.mPages)
            {
                mPagePanel.Controls.Add(page.Value);
                mPages.Add(page.Key, page.Value);
            }
        }

        internal override IEnumerable<Dialog> Pages { get { return mPages.Values; } }

        internal Dialog FindPageByName(string name)
        {
            return name != null && mPages.TryGetValue(name, out Dialog page) ? page : null;
        }

        public virtual string GetFirstPage() { return mPages.Keys.FirstOrDefault(); }
        public virtual void UpdateUI(Control c) { OnUpdateUI(c); }

        /// <summary>Finish on a hosted wizard's page runs that wizard's Finish, with its own AcceptButton.</summary>
        public virtual async Task RunFinishAsync(Control c)
        {
            WizardDialog wizard = CurrentPage == null ? this : CurrentPage.WizardDialog;
            if (wizard != this) await wizard.RunFinishAsync((Control)wizard.AcceptButton);
            else await AcceptAsync(c);
        }

        public void SetNextPage(string name)
        {
            mNextPage = name;
            mNext.Enabled = name != null;
        }

        public void SelectPage(string name)
        {
            Dialog page = FindPageByName(name);
            if (page == null) return;
            // A page that sends the user to the page before it (as on a missing program) is a step back.
            if (mHistory.Count > 0 && mHistory.Peek() == name) mHistory.Pop();
            if (CurrentPage != null) CurrentPage.Visible = false;
            mCurrent = name;
            SetNextPage(null);
            page.Visible = true;
            bool first = !page.IsInitialized;
            page.EnsureInit();
            page.Activate(EventArgs.Empty);
            if (first) page.RaiseVisible();
            mBack.Enabled = mHistory.Count > 0;
            CurrentPage.WizardDialog.UpdateUI(null);
        }

        public void EnableOkButton(bool enable) { ParentWizard.mFinish.Enabled = enable; }
        public void MakeCancelButtonCancelButton() { CancelButton = mCancel; }

        protected override void OnValidateInput(CancelEventArgs e)
        {
            if (CurrentPage != null && !CurrentPage.ValidateInput()) e.Cancel = true;
        }

        protected override bool OnControlClicked(Control c)
        {
            if (c == mNext)
            {
                string next = mNextPage;
                if (next != null && CurrentPage.ValidateInput())
                {
                    mHistory.Push(mCurrent);
                    SelectPage(next);
                }
                return true;
            }
            if (c == mBack && mHistory.Count > 0)
            {
                mGoingBack = true;
                CurrentPage.ValidateInput();
                mGoingBack = false;
                SelectPage(mHistory.Pop());
                return true;
            }
            return base.OnControlClicked(c);
        }
    }

    public class Application
    {
        public Application() { Shared = this; }
        public static Application Shared { get; private set; }
        public Editor PrimaryEditor { get; set; }

        /// <summary>The host's source-control provider: here always the folder provider.</summary>
        public ISourceControlProvider TryLoadSourceControlProvider(string id, Url database, Url databaseRoot, IUrl projectFolder, string providerType, Control owner)
        {
            return new FolderSourceControlProvider(database, databaseRoot, providerType);
        }
    }

    /// <summary>The host's editor: it holds the project that is open.</summary>
    public class Editor
    {
        CatapultProject mProject;

        public Editor RootEditor { get { return this; } }
        public int DisableFileSystemEvents { get; set; }
        public IProject GetCurrentProject() { return mProject; }

        public void Open(IUrl projectFile)
        {
            CatapultProject project = new CatapultProject();
            project.Load(projectFile);
            mProject = project;
        }
    }

    /// <summary>Formats a message and shows it in a message box.</summary>
    public class UserAssistent
    {
        /// <summary>Set by a test to answer in place of the message box.</summary>
        public static Func<string, DialogResult> Answering { get; set; }

        readonly Control mOwner;
        string mMessage;

        public UserAssistent(Control owner) { mOwner = owner; }

        public void Format(string format, params object[] args)
        {
            mMessage = args.Length == 0 ? format : string.Format(format, args);
        }

        public DialogResult ConfirmOK() { return Show(MessageBoxIcon.Information); }
        public DialogResult ReportWarning() { return Show(MessageBoxIcon.Warning); }
        public DialogResult ReportException() { return Show(MessageBoxIcon.Error); }
        public DialogResult ReportException(string message) { mMessage = message; return Show(MessageBoxIcon.Error); }

        DialogResult Show(MessageBoxIcon icon)
        {
            if (Answering != null) return Answering(mMessage);
            return MessageBox.Show(mOwner, mMessage, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, icon);
        }
    }

    public class SharedStrings
    {
        public static string DialogOK { get { return StringManager.Get(typeof(SharedStrings), 1, "OK"); } }
        public static string DialogCancel { get { return StringManager.Get(typeof(SharedStrings), 2, "Cancel"); } }
    }

    public class Branding
    {
        public static string GetBrandedString(string s) { return s; }
    }

    public class Controller
    {
        public ExecContext ExecContext { get; set; } = new ExecContext(null);
    }

    public class EditDeleteCommand { }

    public class CommandContext
    {
        public CommandContext(object command, bool inUpdate) { Command = command; InUpdate = inUpdate; }
        public object Command { get; private set; }
        public bool InUpdate { get; private set; }
        public bool Enabled { get; set; }
    }
}
