using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImportKit.Tests
{
    /// <summary>
    /// Runs Windows Forms code on a UI thread of its own, answers message boxes and file dialogs,
    /// and drives modal dialogs with a timer, as a user would click through them.
    /// </summary>
    static class Ui
    {
        public static readonly List<string> Messages = new List<string>();

        static readonly BlockingCollection<Action> sWork = new BlockingCollection<Action>();

        static Ui()
        {
            Thread t = new Thread(() =>
            {
                System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action work in sWork.GetConsumingEnumerable()) work();
            });
            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        /// <summary>
        /// Runs body on the one UI thread of the tests, with a new host application and editor.
        /// Forms are made inside body: Mono's Windows Forms posts awaits to the thread that made the first control.
        /// </summary>
        public static void Run(Action body)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                sWork.Add(() =>
                {
                    try
                    {
                        Messages.Clear();
                        FakeFileDialog.Answers.Clear();
                        UserAssistent.Answering = m => { Messages.Add(m); return DialogResult.OK; };
                        AppComponentLoader.FileDialogFactory = () => new FakeFileDialog();
                        new TELTATRO.AppKit.Application().PrimaryEditor = new Editor();
                        body();
                    }
                    catch (Exception e) { error = e; }
                    finally
                    {
                        foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                        done.Set();
                    }
                });
                if (!done.Wait(TimeSpan.FromMinutes(2))) throw new TimeoutException("The UI thread did not end.");
            }
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>
        /// Shows a modal dialog while the steps run one after another; a step is tried again every
        /// 50 ms until it returns true.
        /// </summary>
        public static DialogResult Drive(Func<DialogResult> show, params Func<bool>[] steps)
        {
            int next = 0;
            Exception error = null;
            DateTime end = DateTime.Now.AddSeconds(60);
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    if (next == steps.Length || error != null) return;
                    try
                    {
                        if (steps[next]()) next++;
                        else if (DateTime.Now > end) throw new TimeoutException("Step " + next + " never came.");
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                        foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
                    }
                };
                timer.Start();
                DialogResult result = show();
                if (error != null) throw new Exception("Step " + next + ": " + error.Message, error);
                Assert.Equal(steps.Length, next);
                return result;
            }
        }

        /// <summary>The newest visible form of type T, or null.</summary>
        public static T Top<T>() where T : Form
        {
            return System.Windows.Forms.Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks once the current timer step has returned, so a dialog it opens can be driven.</summary>
        public static void Click(Control parent, string name)
        {
            Button button = Find<Button>(parent, name);
            button.BeginInvoke((Action)button.PerformClick);
        }

        public static void Type(Control parent, string name, string text) { Find<Control>(parent, name).Text = text; }

        /// <summary>A new empty folder, with a trailing separator.</summary>
        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "kit-test-" + Guid.NewGuid().ToString("N").Substring(0, 8)) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>A project file folder\name.flprj made from the host's empty template.</summary>
        public static string ProjectFile(string folder, string name)
        {
            string path = Path.Combine(folder, name + ".flprj");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "Projects", "Empty.flprj", "Empty.flprj"), path);
            return path;
        }

        public static string Write(string folder, string relative, string text)
        {
            string path = Path.Combine(folder, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }
    }

    /// <summary>The host's file dialog as a test answers it: each Run takes the next answer.</summary>
    class FakeFileDialog : IFileDialog
    {
        public static readonly Queue<string[]> Answers = new Queue<string[]>();
        public static FakeFileDialog Last;

        public bool MultiSelect { get; set; }
        public bool CanSelectFolder { get; set; }
        public bool CheckFileExists { get; set; }
        public string InitialDirectory { get; set; }
        public string Filter { get; set; }
        public string FileName { get; private set; }
        public IUrl SelectedUrl { get; private set; }
        public UrlList SelectedUrls { get; private set; }
        public void AddFilterExtensionList(string description, string extensions) { Filter += description + "|" + extensions; }

        public DialogResult Run(Control owner)
        {
            Last = this;
            if (Answers.Count == 0) return DialogResult.Cancel;
            string[] paths = Answers.Dequeue();
            SelectedUrls = new UrlList(paths);
            SelectedUrl = SelectedUrls[0];
            FileName = paths[0];
            return DialogResult.OK;
        }

        public void Dispose() { }
    }
}
