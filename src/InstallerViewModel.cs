/*
 * Drives the installer wizard as a linked list of page models, with CurrentNode pointing at the
 * page shown. Setting CurrentNode raises change notifications for SelectedModel and its Next and
 * Back commands, so the bound buttons follow the page. Choosing Installa on the options page moves
 * to the progress page, runs Installer.Install and forwards each progress report to bound
 * properties. The progress page's Avanti stays disabled until the install finishes. An exception
 * from the install jumps to the error page, which is the last node.
 */
namespace DeltaRuneITAnstaller
{
    internal class InstallerViewModel : ObservableObject
    {
        private Installer installer;
        public string InstallPath { get => installer.InstallPath; set => installer.InstallPath = value; }
        public bool SeparateDir { get => installer.Backup; set => installer.Backup = value; }
        public bool CreateShortcut { get => installer.CreateShortcut; set => installer.CreateShortcut = value; }

        /// <summary>
        /// These do not notify on their own; the progress handler raises their change events
        /// explicitly.
        /// </summary>
        public int ProgressValue { get; set; }
        public string ProgressName { get; set; }
        public System.Exception ErrorException { get; set; }

        System.Collections.Generic.LinkedListNode<PageViewModel> node;
        System.Collections.Generic.LinkedListNode<PageViewModel> CurrentNode
        {
            get => node;
            set
            {
                node = value;
                RaisePropertyChangedEvent("SelectedModel");
                RaisePropertyChangedEvent("NextCommand");
                RaisePropertyChangedEvent("BackCommand");
            }
        }

        public PageViewModel SelectedModel => CurrentNode.Value;
        public NavigateCommand NextCommand => SelectedModel.NextCommand;
        public NavigateCommand BackCommand => SelectedModel.BackCommand;
        public System.Windows.Input.ICommand ChooseFolderCommand { get; private set; }
        public System.Windows.Input.ICommand LaunchGameCommand { get; private set; }

        Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog ofd = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog() { IsFolderPicker = true };
        System.Collections.Generic.LinkedList<PageViewModel> models = new System.Collections.Generic.LinkedList<PageViewModel>();
        /// <summary>
        /// Starts true and is false only while an install runs; the progress page's Next command
        /// reads it.
        /// </summary>
        bool completed = true;
        public InstallerViewModel(Installer installer)
        {
            this.installer = installer;
            // The landing page's NextCommand exits and its BackCommand advances, and the labels
            // match those actions.
            models.AddLast(new LandingPageViewModel
            {
                NextCommand = new NavigateCommand("Esci", Exit),
                BackCommand = new NavigateCommand("Avanti", Next)
            });
            // Installa is enabled only when InstallPath names an existing folder.
            models.AddLast(new OptionsViewModel
            {
                NextCommand = new NavigateCommand("Installa", async a =>
                {
                    Next(a);
                    completed = false;
                    // Progress<T> raises ProgressChanged through the context captured here, which
                    // is the UI thread when the command runs from a button.
                    var rep = new System.Progress<Installer.Report>();
                    rep.ProgressChanged += (s, e) =>
                    {
                        ProgressValue = e.Value;
                        ProgressName = e.ActionName;
                        RaisePropertyChangedEvent("ProgressValue");
                        RaisePropertyChangedEvent("ProgressName");
                    };

                    try
                    {
                        await installer.Install(rep);
                        completed = true;
                        // Asks WPF to re-query CanExecute so the progress page's Avanti button
                        // turns on now that completed is true.
                        System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                    }
                    catch (System.Exception e) { Error(e); }
                }, a => System.IO.Directory.Exists(installer.InstallPath)),
                BackCommand = new NavigateCommand("Indietro", Back)
            });
            models.AddLast(new ProgressViewModel
            {
                NextCommand = new NavigateCommand("Avanti", Next, a => completed),
                BackCommand = new NavigateCommand("Indietro", Back, _ => false)
            });
            models.AddLast(new DoneViewModel
            {
                NextCommand = new NavigateCommand("Esci", Exit),
                BackCommand = new NavigateCommand("Indietro", Back, _ => false)
            });
            models.AddLast(new ErrorViewModel
            {
                NextCommand = new NavigateCommand("Esci", Exit),
                BackCommand = new NavigateCommand("Indietro", Back, _ => false)
            });

            CurrentNode = models.First;
            ChooseFolderCommand = new NavigateCommand("Scegli la directory di gioco", ChooseFolder);
            LaunchGameCommand = new NavigateCommand("Avvia il gioco", LaunchGame);
        }

        /// <summary>
        /// The page wiring avoids calling Back on the first node or Next on the last.
        /// </summary>
        private void Next(object obj) => CurrentNode = CurrentNode.Next;
        private void Back(object obj) => CurrentNode = CurrentNode.Previous;
        private void Exit(object obj) => System.Windows.Application.Current.Shutdown();

        private void ChooseFolder(object obj)
        {
            if (ofd.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
            {
                // In folder-picker mode FileName holds the chosen folder; nothing changes when the
                // dialog is cancelled.
                InstallPath = ofd.FileName;
                RaisePropertyChangedEvent("InstallPath");
            }
        }

        private void LaunchGame(object obj)
        {
            var proc = new System.Diagnostics.Process
            {
                StartInfo = new System.Diagnostics.ProcessStartInfo(System.IO.Path.Combine(InstallPath, "DELTARUNE.exe"))
            };

            // A failed start is shown as a warning box instead of propagating to the UI thread.
            try { proc.Start(); }
            catch (System.Exception e) { System.Windows.MessageBox.Show($"Impossibile lanciare il gioco:\n{e.Message}", "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning); }
        }

        private void Error(System.Exception e)
        {
            // The error page is the last node added, so jumping to models.Last shows it.
            CurrentNode = models.Last;
            ErrorException = e;
        }
    }
}
