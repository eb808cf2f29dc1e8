/*
 * Downloads a translation patch archive, unpacks it into the process temp folder and copies it
 * over a game install. Install runs in a fixed order: download, extract, optional backup, copy,
 * then an optional desktop shortcut whose icon is written into the install folder. One Report
 * object is mutated and passed to the progress sink at each step, with Value as a percentage.
 */
namespace DeltaRuneITAnstaller
{
    public class Installer
    {
        public string InstallPath { get; set; }
        public bool Backup { get; set; } = true;
        public bool CreateShortcut { get; set; } = true;
        public string PatchUrl { get; set; } = "https://patch-host.example/DR_releases/latest.zip";

        public Installer()
        {
            var programPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86), "SURVEY_PROGRAM");
            // Empty when the default folder is missing, in which case the caller must set
            // InstallPath before Install.
            InstallPath = System.IO.Directory.Exists(programPath) ? programPath : string.Empty;
        }


        public async System.Threading.Tasks.Task Install(System.IProgress<Report> progress)
        {
            var rep = new Report { Value = 0, ActionName = "Scarico i file di traduzione..." };
            progress.Report(rep);

            var zipPath = System.IO.Path.Combine(TempDir.Dir, "trad.zip");
            using (var client = new System.Net.WebClient())
            {
                client.DownloadProgressChanged += (s, e) =>
                {
                    // The download's ProgressPercentage, from 0 to 100, goes out through the same
                    // Report object.
                    rep.Value = e.ProgressPercentage;
                    progress.Report(rep);
                };
                await client.DownloadFileTaskAsync(PatchUrl, zipPath);
            }

            rep.Value = 0;
            rep.ActionName = "Estraggo i file di traduzione...";
            progress.Report(rep);
            System.IO.Compression.ZipFile.ExtractToDirectory(zipPath, TempDir.Dir);
            // The archive is deleted before the copy below, because that copy takes the whole temp
            // folder.
            System.IO.File.Delete(zipPath);


            if (Backup)
            {
                rep.Value = 25;
                rep.ActionName = "Copio i dati di gioco...";
                progress.Report(rep);
                await CreateSeparateDir("Backup");
            }


            rep.Value = 50;
            rep.ActionName = "Copio i file...";
            progress.Report(rep);
            // GetDirectoryName of zipPath is TempDir.Dir, so every extracted file overwrites its
            // counterpart under InstallPath.
            await FileUtils.CopyDirectoryContents(System.IO.Path.GetDirectoryName(zipPath), InstallPath);


            if (CreateShortcut)
            {
                rep.Value = 75;
                rep.ActionName = "Creo un link sul desktop...";
                progress.Report(rep);

                var iconPath = System.IO.Path.Combine(InstallPath, "DeltaruneITA.ico");
                using (var fs = System.IO.File.Create(iconPath))
                    Properties.Resources.Icon.Save(fs);

                var wsh = new IWshRuntimeLibrary.WshShell();
                object shortcutAddress = "Desktop";
                string linkPath = (string)wsh.SpecialFolders.Item(ref shortcutAddress) + "\\" + "PROGRAMMA_DI_RICERCA.lnk";
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)wsh.CreateShortcut(linkPath);
                shortcut.Description = "PROGRAMMA DI RICERCA";
                shortcut.TargetPath = System.IO.Path.Combine(InstallPath, "DELTARUNE.exe");
                shortcut.IconLocation = iconPath;
                shortcut.Save();
            }

            rep.Value = 100;
            rep.ActionName = "Finito!";
            progress.Report(rep);
        }

        /// <summary>
        /// Copies the install folder into a named subfolder of itself without overwriting existing
        /// files. The subfolder already exists when the subfolder list is read, so it is recreated
        /// inside itself, for example Backup\Backup. That nested copy is deleted afterwards.
        /// </summary>
        private async System.Threading.Tasks.Task<string> CreateSeparateDir(string dirname)
        {
            var dir = System.IO.Path.Combine(InstallPath, dirname);
            System.IO.Directory.CreateDirectory(dir);
            await FileUtils.CopyDirectoryContents(InstallPath, dir, overwrite: false);
            System.IO.Directory.Delete(System.IO.Path.Combine(dir, dirname), recursive: true);
            return dir;
        }

        public class Report
        {
            public int Value { get; set; }
            public string ActionName { get; set; }
        }
    }

    class InstallState
    {
    }
}
