/*
 * Copies directory trees for the installer and owns one temporary folder per process.
 * CopyDirectoryContents first recreates every subfolder of the source under the destination. It
 * then copies the files one by one through CopyFileAsync, and when overwrite is false it skips
 * targets that already exist. TempDir picks and creates its folder in its static constructor on
 * first access, and Cleanup deletes it.
 */
namespace DeltaRuneITAnstaller
{
    class FileUtils
    {
        public static async System.Threading.Tasks.Task CopyDirectoryContents(string source, string dest, bool overwrite = true)
        {
            foreach (var directory in System.IO.Directory.GetDirectories(source, "*", System.IO.SearchOption.AllDirectories))
                System.IO.Directory.CreateDirectory(directory.Replace(source, dest));

            foreach (var file in System.IO.Directory.GetFiles(source, "*.*", System.IO.SearchOption.AllDirectories))
                if (overwrite || !System.IO.File.Exists(file.Replace(source, dest)))
                    await CopyFileAsync(file, file.Replace(source, dest));
        }

        public static async System.Threading.Tasks.Task CopyFileAsync(string source, string dest)
        {
            using (System.IO.Stream src = System.IO.File.Open(source, System.IO.FileMode.Open))
            using (System.IO.Stream destination = System.IO.File.Create(dest))
            {
                await src.CopyToAsync(destination);
            }
        }
    }

    class TempDir
    {
        public static string Dir { get; private set; }
        
        static TempDir()
        {
            string tempDirectory;
            // Loops until a random name under the user temp path does not exist yet, so the folder
            // is new for this run.
            do { tempDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName()); }
            while (System.IO.Directory.Exists(tempDirectory));

            Dir = tempDirectory;
            System.IO.Directory.CreateDirectory(Dir);
        }

        public static void Cleanup()
        {
            try
            {
                System.IO.Directory.Delete(Dir, recursive: true);
            }
            catch (System.Exception) { }
        }
    }
}
