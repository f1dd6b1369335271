// Stands in for Shell32.Shell (Microsoft Shell Controls and Automation COM interop), which Mono lacks.
namespace Shell32
{
    public class Shell
    {
        // A folder path, or the path of a .zip file, which the Windows shell shows as a folder.
        public Folder NameSpace(object vDir)
        {
            return new Folder((string)vDir);
        }
    }
}
