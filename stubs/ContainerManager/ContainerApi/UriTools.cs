// Replacement of the container manager library (ContainerApi.UriTools and ContainerApiHelpers):
// path helpers and the container lookup in a container set.
using System;
using System.IO;
using System.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Internal;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi
{
    /// <summary>
    /// Turns relative file names into absolute ones and back. Input may use '\' or '/'; results
    /// use the platform separator, and the same input always gives the same string.
    /// </summary>
    public static class UriTools
    {
        private static readonly StringComparison NameComparison =
            Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

        public static string GetAbsoluteFileName(string baseDirectory, string relativeFileName)
        {
            var file = Normalize(relativeFileName);
            var directory = Normalize(baseDirectory);
            return Path.GetFullPath(Path.IsPathRooted(file) || directory.Length == 0 ? file : Path.Combine(directory, file));
        }

        /// <summary>
        /// Returns the file's path relative to the directory, or the full path when the two have
        /// no common root. A file name that is relative already is returned as it is.
        /// </summary>
        public static string GetRelativeFileName(string baseDirectory, string fileName)
        {
            var separator = Path.DirectorySeparatorChar;
            var file = Normalize(fileName);
            if (!Path.IsPathRooted(file))
            {
                return file.Replace('/', separator);
            }

            var fullFile = Path.GetFullPath(file);
            var directory = Normalize(baseDirectory);
            var directoryParts = Path.GetFullPath(directory.Length == 0 ? "." : directory).TrimEnd(separator).Split(separator);
            var fileParts = fullFile.Split(separator);

            var common = 0;
            while (common < directoryParts.Length && common < fileParts.Length - 1
                && string.Equals(directoryParts[common], fileParts[common], NameComparison))
            {
                common++;
            }

            if (common == 0)
            {
                return fullFile;
            }

            var parts = Enumerable.Repeat("..", directoryParts.Length - common).Concat(fileParts.Skip(common));
            return string.Join(separator.ToString(), parts);
        }

        /// <summary>Turns every '\' into '/', and null into an empty string.</summary>
        internal static string Normalize(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/');
        }

        /// <summary>The full, normalized path; null for a null or empty path.</summary>
        internal static string FullPathOrNull(string path)
        {
            return string.IsNullOrEmpty(path) ? null : GetAbsoluteFileName(string.Empty, path);
        }

        /// <summary>Whether two paths name the same file once made absolute.</summary>
        internal static bool SameFile(string first, string second)
        {
            return string.Equals(GetAbsoluteFileName(string.Empty, first), GetAbsoluteFileName(string.Empty, second), NameComparison);
        }
    }

    public static class ContainerApiHelpers
    {
        /// <summary>
        /// Returns the container of the set that has the given non-empty UUID or AUTOSAR path, or
        /// null when there is none or no set file. Short name and SdId are not compared.
        /// </summary>
        public static Container FindContainer(string containerSetPath, string shortName, string uuid, string autosarPath, string sdId)
        {
            if (string.IsNullOrEmpty(containerSetPath) || !File.Exists(UriTools.Normalize(containerSetPath)))
            {
                return null;
            }

            var containerSet = ContainerFiles.LoadContainerSet(containerSetPath);
            return containerSet == null ? null : containerSet.Containers.FirstOrDefault(c => Matches(c, uuid, autosarPath));
        }

        internal static bool Matches(Container container, string uuid, string autosarPath)
        {
            return (!string.IsNullOrEmpty(uuid) && string.Equals(container.Uuid, uuid, StringComparison.OrdinalIgnoreCase))
                || (!string.IsNullOrEmpty(autosarPath) && container.AutosarPath == autosarPath);
        }
    }
}
