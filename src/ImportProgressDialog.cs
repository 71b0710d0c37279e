/*
 * Progress dialog that runs an ImporterBase as a background task, reports through two progress
 * bars and an output tab control, and then either closes itself with OK or stays open so the log
 * can be saved. The caller must set Importer before the task runs, because ImportAsync, the finish
 * handler and the Save Log handler all dereference it. ImportAsync hands the importer this
 * dialog's ExecContext, turns any thrown exception into a logged entry and the importer's Failed
 * flag, and copies the importer's abort state back. OnBackgroundTaskFinishedAsync then reads those
 * flags, and Save Log writes the output either to a folder the user picks or to the project's
 * Reports folder.
 */
using System;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.XmlKit;

namespace TELTATRO.CatapultImportUserInterfaceKit {
    //------------------------------------------------------------------------------
    public partial class ImportProgressDialog : Dialog {
        /// <summary>
        /// Type label such as "Word", used in the log description, the log file name and the
        /// internal-error subsystem name.
        /// </summary>
        private string _importType;

        //------------------------------------------------------------------------------
        public ImporterBase Importer { get; set; }

        //------------------------------------------------------------------------------
        public override IOutputControl OutputControl { get { return mOutputBox; } }

        //------------------------------------------------------------------------------
        public override ProgressBar ProgressBar { get { return mProgress; } }

        //------------------------------------------------------------------------------
        public override ProgressBar ProgressBar2 { get { return mProgress2; } }

        //------------------------------------------------------------------------------
        public ImportProgressDialog(string importType) {
            InitializeComponent();
            _importType = importType;
            // Turns on the base Dialog's background-task handling, which the OnBackgroundTaskAsync
            // and OnBackgroundTaskFinishedAsync overrides hook into.
            this.EnableBackgroundTask = true;

            // Double-clicking an error row is allowed only when ErrorClickCheck returns true, that
            // is, when the importer has a project.
            mOutputBox.ErrorPage.AllowRowDoubleClick = new AllowDoubleClick(ErrorClickCheck);
            mOutputBox.SetOutputMode(OutputControlMode.Generic);
        }

        //------------------------------------------------------------------------------
        public override void InitLocalizedStrings() {
            base.InitLocalizedStrings();
            mCancel.Text = SharedStrings.DialogCancel;
            mSaveLog.Text = S.Get(206, "Save Log");
            this.Text = S.Get(207, "Import Progress");
        }

        //------------------------------------------------------------------------------
        protected override async System.Threading.Tasks.Task OnBackgroundTaskFinishedAsync() {
            // After the task the Cancel button becomes a close button and both progress bars are
            // reset to 0 of 0.
            this.MakeCancelButtonCloseButton();
            this.SetProgress(0, 0);
            this.SetProgress2(0, 0);

            // Order matters: a user cancel is reported before a general abort, and both before
            // failure. Each of these first three branches leaves the dialog open with Save Log
            // enabled.
            if (this.UserAborted == true) {
                mSaveLog.Enabled = true;
                this.ExecContext.LogOutput(S.Get(188, "Cancelled"));
                this.EnableCancelButton(true);

            } else if (this.Aborted == true) {
                mSaveLog.Enabled = true;
                this.ExecContext.LogOutput(S.Get(93, "Aborted"));
                this.EnableCancelButton(true);

            } else if (Importer.Failed || (mOutputBox.ErrorPage.DataGridView.Rows.Count > 0) || this.ExecContext.ExceptionCount > 0) {
                this.ExecContext.LogOutput(S.Get(189, "Failed to import files."));
                mSaveLog.Enabled = true;

            } else {
                // Only a run with no abort, failure, error row or exception closes the dialog by
                // itself.
                CloseDialog(DialogResult.OK);
            }
        }

        //------------------------------------------------------------------------------
        protected override bool OnControlClicked(Control c) {
            if (c == mSaveLog) {

                //Save log
                LogFile log = new LogFile();
                mOutputBox.WriteToFile(log);

                // The description uses the first source's file name, or stays empty when there are
                // no sources.
                string filename = string.Empty;
                if (Importer.SourceUrls.Count > 0) {
                    Url sourceUrl = Importer.SourceUrls[0];
                    filename = sourceUrl.GetFileName();
                }

                log.Date = DateTime.Now;
                log.Description = string.Format("Import {0} Documents, {1}", _importType, filename);

                // With _importType "Word" this yields "Word Import - <long date> [<short
                // time>].<LogFile.Extension>".
                string logFileName = string.Format(
                    "{0} - {1} [{2}].{3}",
                    string.Format("{0} Import", _importType),
                    DateTime.Now.ToLongDateString(),
                    DateTime.Now.ToShortTimeString(),
                    LogFile.Extension
                );
                // Short times contain colons, such as "10:30 AM", which Windows file names cannot
                // hold, so they become "10.30 AM".
                logFileName = logFileName.Replace(":", ".");

                //Save to the project repro
                bool fromImportWorkflow = Importer.Project == null;

                IUrl logFileUrl = null;
                if (fromImportWorkflow) {
                    IUrl url = Dialog.SelectFolder(null, S.Get(190, "Select folder to save to"));
                    // Cancelling the folder picker ends the click as handled without saving, and
                    // Save Log stays enabled.
                    if (url == null) return true;
                    logFileUrl = url.AddFile(logFileName);

                } else {
                    // Inside a project the log goes straight to the Reports folder, with no
                    // prompt.
                    logFileUrl = Importer.Project.ReportsFolder.AddFile(logFileName);
                }

                bool saveLog = log.TrySaveWithUI(logFileUrl, this.UA);
                if (saveLog) {
                    string msg = null;
                    if (fromImportWorkflow) {
                        msg = string.Format(S.Get(191, "The import log file \"{0}\" was saved to {1}."), logFileUrl.Name, logFileUrl.ToFolder().ToFileSystemPath());
                    } else {
                        msg = string.Format(S.Get(50, "The new import log file \"{0}\" was saved to the Reports folder in the Project Organizer"), logFileUrl.Name);
                    }
                    UA.Format(msg);
                    UA.ConfirmOK();
                    // After a successful save the button is disabled, so one finished run yields
                    // at most one saved log.
                    mSaveLog.Enabled = false;
                }
                // Returning true marks the click as handled, so the base handler does not also
                // process it.
                return true;
            }

            return base.OnControlClicked(c);
        }

        //------------------------------------------------------------------------------
        protected override void OnDialogInit(EventArgs e) {
            base.OnDialogInit(e);
            mSaveLog.Enabled = false;
        }

        //------------------------------------------------------------------------------
        protected override async System.Threading.Tasks.Task OnBackgroundTaskAsync() {
            await ImportAsync();
        }

        //------------------------------------------------------------------------------
        protected async System.Threading.Tasks.Task ImportAsync() {
            // Must be set before the import starts so the importer logs into this dialog's context
            // and output.
            this.Importer.ExecContext = this.ExecContext;

            try {
                await Importer.ImportAsync();

            } catch (Exception ex) {

                //---------------------
                // check abort
                //---------------------
                if (UserAborted == true) {
                    // On a user cancel, the exception is not logged; only Failed is set, and the
                    // finally block still runs.
                    this.Importer.Failed = true;
                    return;
                }

                //---------------------
                // log exception
                //---------------------
                if (ex is LogEntryException) {
                    // A LogEntryException carries its own entry, which is logged unchanged; Failed
                    // is still set below.
                    ExecContext.LogException((ex as LogEntryException).LogEntry);

                } else {
                    this.Importer.Failed = true;

                    LogEntry e = new LogEntry();
                    e.Message = ex.Message;
                    // For example, "Word Importer (Internal Error)".
                    e.Subsystem = string.Format("{0} Importer (Internal Error)", _importType);

                    ExecContext.LogException(e);
                }

                // Every exception that reaches this point, of either kind, marks the import as
                // failed.
                this.Importer.Failed = true;

            } finally {
                // Copies only a true importer abort, so an abort already set on the dialog is
                // never cleared.
                if (this.Importer.UserAborted) this.UserAborted = this.Importer.UserAborted;
            }
        }


        #region methods

        //------------------------------------------------------------------------------
        private bool ErrorClickCheck() {
            // True only when the importer has a project.
            return this.Importer.Project != null;
        }

        #endregion

    }

}
