// Stand-in for WiX's Microsoft.Deployment.Compression.Cab (its real code calls Windows'
// cabinet.dll): reads a cabinet by handing on to Debian's gcab.
using System;
using System.Diagnostics;

namespace Microsoft.Deployment.Compression.Cab
{
    public class CabInfo
    {
        private readonly string path;

        public CabInfo(string path)
        {
            this.path = path;
        }

        /// <summary>Extracts every file of the cabinet into the directory; throws when gcab fails.</summary>
        public void Unpack(string directory)
        {
            ProcessStartInfo start = new ProcessStartInfo("gcab");
            start.Arguments = "-x -C \"" + directory.Replace('\\', '/') + "\" \"" + path.Replace('\\', '/') + "\"";
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            using (Process gcab = Process.Start(start))
            {
                string error = gcab.StandardError.ReadToEnd();
                gcab.WaitForExit();
                if (gcab.ExitCode != 0)
                    throw new InvalidOperationException("gcab could not unpack " + path + ": " + error);
            }
        }
    }
}
