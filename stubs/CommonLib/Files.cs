// Stand-in for the maker's CommonLib library (not available here): file helpers.
using System.IO;

namespace CommonLib
{
    public static class Files
    {
        public static void Copy(string source, string destination, bool overwrite)
        {
            File.Copy(source, destination, overwrite);
        }

        public static void DeleteExistingFile(string path)
        {
            if (File.Exists(path)) File.Delete(path);
        }

        /// <summary>Deletes the files of the folder that match the pattern (such as "*.jpg").</summary>
        public static void DeleteAllFilesInDir(string directory, string pattern)
        {
            foreach (string path in Directory.GetFiles(directory, pattern)) File.Delete(path);
        }
    }
}
