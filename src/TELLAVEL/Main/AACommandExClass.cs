using System.IO;
using IWshRuntimeLibrary;

namespace TELLAVEL.Main
{
    /// <summary>Commands the product runs on the desktop shell.</summary>
    public class AACommandExClass
    {
        /// <summary>Makes the shortcut file shortcutPath (a .lnk) that opens targetPath.</summary>
        public void CreateShortcut(string targetPath, string shortcutPath)
        {
            WshShell shell = new WshShell();
            IWshShortcut shortcut = shell.CreateShortcut(shortcutPath);
            shortcut.TargetPath = targetPath;
            shortcut.WorkingDirectory = Path.GetDirectoryName(targetPath);
            shortcut.Save();
        }
    }
}
