/*
 * Deletes the shared temporary folder when the process exits.
 */
namespace DeltaRuneITAnstaller
{
    public partial class App : System.Windows.Application {
        public App()
        {
            System.AppDomain.CurrentDomain.ProcessExit += (s, e) => TempDir.Cleanup();
        }
    }
}
