/*
 * Appends a directory to the current process's PATH unless the existing text already contains it,
 * compared case-insensitively; machine and user PATH values stay unchanged.
 */
namespace System
{
    public static class EnvironmentHelper
    {
        public static void SetEnvironmentVariableInProcess(string dll_path)
        {
            string path = Environment.GetEnvironmentVariable("PATH",EnvironmentVariableTarget.Process);

            if (!path.ToUpper().Contains(dll_path.ToUpper()))
            {
                string path_new = path.TrimEnd(';') + ";" + dll_path + ";";
                Environment.SetEnvironmentVariable("PATH", path_new, EnvironmentVariableTarget.Process);
            }
        }
    }
}
