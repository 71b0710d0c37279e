/*
 * Tests the shared part of an import controller: which preview GeneratePreviewUrl picks for each
 * kind of file, and how the folder and file helpers copy and delete trees holding a read-only
 * file. The helpers run both with RunWithoutUI and with a loaded project inside Ui.Run. A failed
 * copy must return false and keep its exception in ExecContext.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using Xunit;

namespace ImportKit.Tests
{
    /// <summary>BaseImportController's preview URLs and folder operations.</summary>
    public class ImportControllerTests
    {
        /// <summary>
        /// CleanUp does nothing and ImportAsync succeeds at once. The wrappers expose the protected
        /// helpers, and the two Delete overloads are chosen by argument type.
        /// </summary>
        class Controller : BaseImportController
        {
            public override void CleanUp() { }
            public override Task<bool> ImportAsync() { return Task.FromResult(true); }
            public bool Delete(IUrl folder) { return DeleteFolder(folder); }
            public bool Copy(IUrl src, IUrl target) { return CopyFolder(src, target); }
            public bool Delete(UrlList files) { return DeleteFiles(files); }
        }

        [Fact]
        public void GeneratePreviewUrlGivesEachKindOfFileItsPreview()
        {
            string f = Ui.NewFolder();
            Controller controller = new Controller();
            Url topic = new Url(Ui.Write(f, "t.htm", "topic"));
            Url xhtml = new Url(Ui.Write(f, "t.xhtml", "x"));
            Url snippet = new Url(Ui.Write(f, "s.flsnp", "<p>snippet</p>"));
            Url css = new Url(Ui.Write(f, "s.css", "p { }"));
            Url image = new Url(Ui.Write(f, "i.png", "png"));
            Url media = new Url(Ui.Write(f, "m.mp4", "mp4"));

            // Topics, and media at the end, preview as themselves; Same checks that the very
            // instance comes back.
            Assert.Same(topic, controller.GeneratePreviewUrl(topic));
            Assert.Same(xhtml, controller.GeneratePreviewUrl(xhtml));
            // A snippet with no Tag is copied into a new .htm file. Once its Tag is a topic, that
            // topic is returned instead.
            Url copy = controller.GeneratePreviewUrl(snippet);
            Assert.Equal("htm", copy.Extension);
            Assert.Equal("<p>snippet</p>", File.ReadAllText(copy.ToString()));
            snippet.Tag = topic;
            Assert.Same(topic, controller.GeneratePreviewUrl(snippet));
            // A stylesheet becomes a .txt copy, and an image becomes a generated page whose only
            // content is an image tag pointing at it.
            Url text = controller.GeneratePreviewUrl(css);
            Assert.Equal("txt", text.Extension);
            Assert.Equal("p { }", File.ReadAllText(text.ToString()));
            Url page = controller.GeneratePreviewUrl(image);
            Assert.Equal("htm", page.Extension);
            Assert.Equal("<html><body><image src=\"" + image + "\"/></body></html>", File.ReadAllText(page.ToString()));
            Assert.Same(media, controller.GeneratePreviewUrl(media));
            // An .eps file, an unknown extension and null each give no preview.
            Assert.Null(controller.GeneratePreviewUrl(new Url(Ui.Write(f, "m.eps", "eps"))));
            Assert.Null(controller.GeneratePreviewUrl(new Url(Ui.Write(f, "d.xyz", "?"))));
            Assert.Null(controller.GeneratePreviewUrl(null));
        }

        /// <summary>
        /// Each call gives a fresh folder with a.htm and a read-only sub/b.htm, so every copy or
        /// delete has to get past the read-only flag.
        /// </summary>
        static Url Tree()
        {
            string f = Ui.NewFolder();
            Ui.Write(f, "a.htm", "new a");
            Ui.Write(f, "sub/b.htm", "new b");
            FileSystem.Shared.SetReadOnly(new Url(f + "sub/b.htm"), true);
            return new Url(f);
        }

        [Fact]
        public void FolderOperationsWorkWithAndWithoutUi()
        {
            Controller controller = new Controller { RunWithoutUI = true };
            Url missing = new Url(Ui.NewFolder() + "missing/");
            // Deleting a folder that does not exist counts as success.
            Assert.True(controller.Delete(missing));
            Url folder = Tree();
            Assert.True(controller.Delete(folder));
            Assert.False(Directory.Exists(folder.ToString()));

            // The target already holds an older a.htm, which the copy must overwrite.
            Url target = new Url(Ui.NewFolder());
            Ui.Write(target.ToString(), "a.htm", "old a");
            Assert.True(controller.Copy(Tree(), target));
            Assert.Equal("new a", File.ReadAllText(target + "a.htm"));
            Assert.Equal("new b", File.ReadAllText(target + "sub/b.htm"));

            // A null list counts as success. Deleting a file and a subfolder empties the root but
            // keeps the root itself.
            Assert.True(controller.Delete((UrlList)null));
            Url other = Tree();
            Assert.True(controller.Delete(new UrlList(new[] { other + "a.htm", other + "sub/" })));
            Assert.Equal(new string[0], Directory.GetFileSystemEntries(other.ToString()));

            // The same helpers, with a loaded project instead of RunWithoutUI, run through Ui.Run.
            Ui.Run(() =>
            {
                CatapultProject project = new CatapultProject();
                project.Load(new Url(Ui.ProjectFile(Ui.NewFolder(), "P")));
                Controller withUi = new Controller { Project = project };
                Url copied = new Url(Ui.NewFolder());
                Assert.True(withUi.Copy(Tree(), copied));
                Assert.Equal("new b", File.ReadAllText(copied + "sub/b.htm"));
                Assert.True(withUi.Delete(new UrlList(new[] { copied + "a.htm" })));
                Assert.False(File.Exists(copied + "a.htm"));
                Assert.True(withUi.Delete(copied));
                Assert.False(Directory.Exists(copied.ToString()));
            });
        }

        [Fact]
        public void AFailedCopyReturnsFalseAndKeepsTheException()
        {
            // The target's b.htm is already read-only, so the copy fails. The IOException is kept
            // in ExecContext.LastException, and the old content stays.
            Controller controller = new Controller { RunWithoutUI = true };
            Url target = new Url(Ui.NewFolder());
            Ui.Write(target.ToString(), "sub/b.htm", "old b");
            FileSystem.Shared.SetReadOnly(new Url(target + "sub/b.htm"), true);

            Assert.False(controller.Copy(Tree(), target));
            Assert.IsType<IOException>(controller.ExecContext.LastException);
            Assert.Equal("old b", File.ReadAllText(target + "sub/b.htm"));
        }
    }
}
