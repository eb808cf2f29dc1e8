/*
 * Integration tests that run Installer.Install against a throwaway game folder and desktop, using
 * a one-shot local HTTP server as the patch source. Each test gets a fresh temp root from the
 * constructor, which Dispose deletes afterward. Zip builds the patch archive and Serve hosts it.
 * The Progress helper records each report as text so the final report can be asserted.
 */
using Xunit;

namespace DeltaRuneITAnstaller.Tests
{
    public class InstallerTests : System.IDisposable
    {
        /// <summary>
        /// One random root per test instance, holding both the game and desktop folders, so the
        /// Dispose cleanup removes everything the test created.
        /// </summary>
        private readonly string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
        /// <summary>
        /// A GUID-based name, so the patched file cannot clash with anything else in the temp
        /// folders.
        /// </summary>
        private readonly string game, desktop, patchFile = System.Guid.NewGuid() + ".win";
        private readonly System.Collections.Generic.List<string> reports = new System.Collections.Generic.List<string>();

        public InstallerTests()
        {
            game = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(root, "game")).FullName;
            desktop = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(root, "desktop")).FullName;
            // Points the desktop folder at the temp directory, so the shortcut assertions read the
            // file from there and not from the real desktop.
            System.Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            // Seeds the game file with "old", so the tests can tell the original file from the
            // patched one, which holds "new".
            System.IO.File.WriteAllText(System.IO.Path.Combine(game, patchFile), "old");
        }

        public void Dispose() => System.IO.Directory.Delete(root, recursive: true);

        [Fact]
        public async System.Threading.Tasks.Task InstallCopiesPatchAfterBackupAndCreatesShortcut()
        {
            // Leaves Backup and CreateShortcut unset, so this test relies on Installer's defaults
            // enabling both.
            var installer = new Installer { InstallPath = game, PatchUrl = Serve(Zip()) };

            await installer.Install(new Progress(reports));

            Assert.Equal("new", System.IO.File.ReadAllText(System.IO.Path.Combine(game, patchFile)));
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(game, "lang", patchFile)));
            Assert.Equal("old", System.IO.File.ReadAllText(System.IO.Path.Combine(game, "Backup", patchFile)));
            // Checks that the backup step did not copy the Backup folder into itself.
            Assert.False(System.IO.Directory.Exists(System.IO.Path.Combine(game, "Backup", "Backup")));
            Assert.True(new System.IO.FileInfo(System.IO.Path.Combine(game, "DeltaruneITA.ico")).Length > 0);
            // Reads the shortcut as plain text and checks that it names the game executable.
            Assert.Contains(System.IO.Path.Combine(game, "DELTARUNE.exe"), System.IO.File.ReadAllText(System.IO.Path.Combine(desktop, "PROGRAMMA_DI_RICERCA.lnk")));
            // Progress formats each report as "value action", so this means the last report was
            // 100 with the action "Finito!".
            Assert.Equal("100 Finito!", reports[reports.Count - 1]);
        }

        [Fact]
        public async System.Threading.Tasks.Task InstallWithoutOptionsMakesNoBackupNorShortcut()
        {
            var installer = new Installer { InstallPath = game, PatchUrl = Serve(Zip()), Backup = false, CreateShortcut = false };

            await installer.Install(new Progress(reports));

            Assert.Equal("new", System.IO.File.ReadAllText(System.IO.Path.Combine(game, patchFile)));
            Assert.False(System.IO.Directory.Exists(System.IO.Path.Combine(game, "Backup")));
            Assert.False(System.IO.File.Exists(System.IO.Path.Combine(game, "DeltaruneITA.ico")));
            Assert.Empty(System.IO.Directory.GetFiles(desktop));
        }

        [Fact]
        public async System.Threading.Tasks.Task InstallAgainKeepsTheFirstBackup()
        {
            // Simulates an earlier install: the game file is already "new" and Backup already
            // holds the "old" original, which a second backup must not overwrite.
            System.IO.File.WriteAllText(System.IO.Path.Combine(game, patchFile), "new");
            System.IO.File.WriteAllText(System.IO.Path.Combine(System.IO.Directory.CreateDirectory(System.IO.Path.Combine(game, "Backup")).FullName, patchFile), "old");
            var installer = new Installer { InstallPath = game, PatchUrl = Serve(Zip()), CreateShortcut = false };

            await installer.Install(new Progress(reports));

            Assert.Equal("old", System.IO.File.ReadAllText(System.IO.Path.Combine(game, "Backup", patchFile)));
        }

        [Fact]
        public async System.Threading.Tasks.Task InstallThrowsWhenDownloadFails()
        {
            var installer = new Installer { InstallPath = game, PatchUrl = Serve(null) };

            await Assert.ThrowsAsync<System.Net.WebException>(() => installer.Install(new Progress(reports)));
            // A failed download must leave the game file untouched.
            Assert.Equal("old", System.IO.File.ReadAllText(System.IO.Path.Combine(game, patchFile)));
        }

        private byte[] Zip()
        {
            var stream = new System.IO.MemoryStream();
            // The archive is disposed before ToArray, because the zip's central directory is only
            // written when it closes. ToArray still works after the MemoryStream is closed.
            using (var zip = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Create))
                foreach (var entry in new[] { patchFile, "lang/" + patchFile })
                    using (var writer = new System.IO.StreamWriter(zip.CreateEntry(entry).Open()))
                        writer.Write("new");
            return stream.ToArray();
        }

        // Serves one request on 127.0.0.1: the zip, or 404 when there is none.
        private static string Serve(byte[] zip)
        {
            // Binding to port 0 lets the OS choose a free port, which is read back and then
            // released so HttpListener can take it.
            var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            port.Start();
            var url = $"http://127.0.0.1:{((System.Net.IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            var listener = new System.Net.HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Only the first request is answered, after which the listener closes, so each URL
            // serves one download.
            listener.GetContextAsync().ContinueWith(t =>
            {
                // Null gives a 404, which the download failure test expects to surface as a
                // WebException.
                if (zip == null)
                    t.Result.Response.StatusCode = 404;
                else
                {
                    // The length is set before the body is written, so the headers go out with the
                    // correct Content-Length.
                    t.Result.Response.ContentLength64 = zip.Length;
                    t.Result.Response.OutputStream.Write(zip, 0, zip.Length);
                }
                t.Result.Response.Close();
                listener.Close();
            });
            return url + "latest.zip";
        }

        private class Progress : System.IProgress<Installer.Report>
        {
            private readonly System.Collections.Generic.List<string> reports;

            public Progress(System.Collections.Generic.List<string> reports) => this.reports = reports;

            public void Report(Installer.Report value) => reports.Add(value.Value + " " + value.ActionName);
        }
    }
}
