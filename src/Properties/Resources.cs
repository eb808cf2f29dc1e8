/*
 * Loads the embedded DeltaruneITA.ico resource as a new Icon on every access.
 */
namespace DeltaRuneITAnstaller.Properties
{
    internal static class Resources
    {
        internal static System.Drawing.Icon Icon => new System.Drawing.Icon(typeof(Resources).Assembly.GetManifestResourceStream("DeltaruneITA.ico"));
    }
}
