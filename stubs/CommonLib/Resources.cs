// Stand-in for the maker's CommonLib library (not available here): embedded resources.
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace CommonLib
{
    public static class Resources
    {
        /// <summary>The image embedded in the calling program whose resource name ends with the given name.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image GetImageResource(string name)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            foreach (string resource in assembly.GetManifestResourceNames())
                if (resource.EndsWith(name, StringComparison.OrdinalIgnoreCase))
                    return Image.FromStream(assembly.GetManifestResourceStream(resource));
            return null;
        }
    }
}
