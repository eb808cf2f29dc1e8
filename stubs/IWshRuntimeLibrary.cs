// Stand-in for Windows Script Host's COM library (IWshRuntimeLibrary), which this machine lacks:
// only the members Installer calls. A shortcut is saved as a small text file naming its target.
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public WshSpecialFolders SpecialFolders { get; } = new WshSpecialFolders();

        public object CreateShortcut(string pathLink) => new WshShortcut(pathLink);
    }

    public class WshSpecialFolders
    {
        public object Item(ref object index) =>
            System.Environment.GetFolderPath((System.Environment.SpecialFolder)System.Enum.Parse(typeof(System.Environment.SpecialFolder), (string)index));
    }

    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShortcut : IWshShortcut
    {
        private readonly string pathLink;

        public WshShortcut(string pathLink) => this.pathLink = pathLink;

        public string Description { get; set; }
        public string TargetPath { get; set; }
        public string IconLocation { get; set; }

        public void Save() => System.IO.File.WriteAllLines(pathLink, new[] { "TargetPath=" + TargetPath, "Description=" + Description, "IconLocation=" + IconLocation });
    }
}
