/*
 * Builds the window, then binds it to an InstallerViewModel over a new Installer.
 */
namespace DeltaRuneITAnstaller.Views
{
    public partial class MainWindow : System.Windows.Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new InstallerViewModel(new Installer());
        }
    }
}
