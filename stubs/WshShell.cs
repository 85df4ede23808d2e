// Stand-in for the Windows Script Host object model (COM: IWshRuntimeLibrary, "WScript.Shell"),
// which cannot be had here. It keeps what the caller sets and makes no shortcut file.
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public IWshShortcut CreateShortcut(string pathLink)
        {
            return new IWshShortcut { FullName = pathLink };
        }
    }

    public class IWshShortcut
    {
        public string FullName { get; set; }

        public string TargetPath { get; set; }

        public string WorkingDirectory { get; set; }

        public void Save()
        {
        }
    }
}
