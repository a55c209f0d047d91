// Stand-in for the maker's CompressLib library (not available here): zip compression through
// System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace CompressLib
{
    public static class Zip
    {
        /// <summary>
        /// Writes a zip archive at destination holding the source file under its own name. Level 0
        /// stores, 1 to 5 compress fast, higher levels compress best. The flag has no behaviour here.
        /// </summary>
        public static void CompressFile(string source, string destination, int level, bool flag)
        {
            CompressionLevel compression = level <= 0 ? CompressionLevel.NoCompression
                : level <= 5 ? CompressionLevel.Fastest : CompressionLevel.Optimal;
            using (FileStream stream = new FileStream(destination, FileMode.Create))
            using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create))
                archive.CreateEntryFromFile(source, Path.GetFileName(source), compression);
        }
    }
}
