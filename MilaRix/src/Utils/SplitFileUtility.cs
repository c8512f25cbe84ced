using System;
using System.Collections.Generic;
using System.IO;

namespace MilaRix.Utils
{
    /// <summary>
    /// Cuts a file into numbered parts of at most PartSize bytes, so it can be sent piece by
    /// piece.
    /// </summary>
    public class SplitFileUtility
    {
        private const string PartExtension = ".part";

        public int PartSize { get; set; } = 4 * 1024 * 1024;

        /// <summary>
        /// Returns the part paths in order; joining them in that order gives the file back.
        /// </summary>
        public List<string> SplitFile(string file, string destinationFolder)
        {
            Directory.CreateDirectory(destinationFolder);
            List<string> parts = new List<string>();
            byte[] buffer = new byte[PartSize];
            using (FileStream input = File.OpenRead(file))
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    string part = Path.Combine(destinationFolder, Path.GetFileName(file) + PartExtension + parts.Count);
                    using (FileStream output = File.Create(part))
                    {
                        output.Write(buffer, 0, read);
                    }
                    parts.Add(part);
                }
            }
            return parts;
        }

        /// <summary>
        /// Deletes the part files left in a folder.
        /// </summary>
        public void Cleanup(string directory)
        {
            if (!Directory.Exists(directory))
            {
                return;
            }
            foreach (string part in Directory.GetFiles(directory, "*" + PartExtension + "*"))
            {
                File.Delete(part);
            }
        }
    }
}
