// Stand-in for the Windows Script Host object model (COM IWshRuntimeLibrary), which Mono lacks: a shortcut is
// saved as a freedesktop link entry (Type=Link) at its path, naming its target, description and icon.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }
        string Arguments { get; set; }
        string TargetPath { get; set; }
        int WindowStyle { get; set; }
        string Description { get; set; }
        string WorkingDirectory { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShell
    {
        /// <summary>A shortcut at the path; nothing is written until it is saved.</summary>
        public object CreateShortcut(string pathLink)
        {
            return new Shortcut(pathLink);
        }

        class Shortcut : IWshShortcut
        {
            public Shortcut(string fullName)
            {
                FullName = fullName;
            }

            public string FullName { get; }
            public string Arguments { get; set; }
            public string TargetPath { get; set; }
            public int WindowStyle { get; set; }
            public string Description { get; set; }
            public string WorkingDirectory { get; set; }
            public string IconLocation { get; set; }

            public void Save()
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FullName)));
                File.WriteAllText(FullName, "[Desktop Entry]\nType=Link\nName=" + Description + "\nURL=file://" + TargetPath + "\nIcon=" + IconLocation + "\n");
            }
        }
    }
}
