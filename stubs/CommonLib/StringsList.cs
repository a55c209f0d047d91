// Stand-in for the maker's CommonLib library (not available here): a list of text lines,
// used for SQL text and for "key=value" maps.
using System;
using System.Collections.Generic;

namespace CommonLib
{
    public class StringsList : IDisposable
    {
        public List<string> Lines { get; } = new List<string>();

        /// <summary>What follows "key=" on the first such line; "" when there is none.</summary>
        public string GetValue(string key)
        {
            string prefix = key + "=";
            foreach (string line in Lines)
                if (line.StartsWith(prefix, StringComparison.Ordinal)) return line.Substring(prefix.Length);
            return "";
        }

        public void Dispose()
        {
            Lines.Clear();
        }
    }
}
