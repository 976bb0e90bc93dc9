// Replacement of the container manager library (ContainerApi.Internal): reading and writing the
// catalog (.ctlg) and container set (.cts) XML files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using CatalogFile = torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.File;
using File = System.IO.File;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.Internal
{
    /// <summary>
    /// Loads and saves catalogs and container sets. A missing, unreadable or unwritable file is
    /// reported into the message pool, and the call then returns null or false.
    /// </summary>
    public static class ContainerFiles
    {
        public static Catalog LoadCatalog(string path)
        {
            return Load<Catalog>(path, "catalog");
        }

        /// <summary>Writes the catalog, making its file values relative to the catalog's folder.</summary>
        public static bool SaveCatalog(Catalog catalog, string path)
        {
            var fullPath = UriTools.GetAbsoluteFileName(string.Empty, path);
            var directory = Path.GetDirectoryName(fullPath);
            foreach (var file in AllFiles(catalog))
            {
                file.Value = UriTools.GetRelativeFileName(directory, file.Value).Replace('\\', '/');
            }

            return Save(catalog, fullPath, "catalog");
        }

        public static ContainerSet.V1.ContainerSet LoadContainerSet(string path)
        {
            return Load<ContainerSet.V1.ContainerSet>(path, "container set");
        }

        public static bool SaveContainerSet(ContainerSet.V1.ContainerSet containerSet, string path)
        {
            return Save(containerSet, UriTools.GetAbsoluteFileName(string.Empty, path), "container set");
        }

        /// <summary>Reads a catalog without reporting; null when it is missing or unreadable.</summary>
        internal static Catalog TryReadCatalog(string path)
        {
            try
            {
                return File.Exists(UriTools.Normalize(path)) ? Read<Catalog>(UriTools.Normalize(path)) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static IEnumerable<CatalogFile> AllFiles(Catalog catalog)
        {
            if (catalog == null || catalog.Ablocks == null)
            {
                return Enumerable.Empty<CatalogFile>();
            }

            return catalog.Ablocks.AblockCollection
                .Where(a => a.Files != null)
                .SelectMany(a => a.Files.FileCollection);
        }

        /// <summary>
        /// Adds the container for the catalog to the set, creating the set file when missing. A
        /// container with the same UUID, AUTOSAR path or catalog is kept as it is.
        /// </summary>
        internal static bool EnterContainer(string containerSetPath, Container container, string catalogPath)
        {
            var setPath = UriTools.GetAbsoluteFileName(string.Empty, containerSetPath);
            var setDirectory = Path.GetDirectoryName(setPath);
            var containerSet = File.Exists(setPath) ? LoadContainerSet(setPath) : new ContainerSet.V1.ContainerSet();
            if (containerSet == null)
            {
                return false;
            }

            if (containerSet.Containers.Any(c => ContainerApiHelpers.Matches(c, container.Uuid, container.AutosarPath)
                || (!string.IsNullOrEmpty(c.CatalogFile) && UriTools.SameFile(UriTools.GetAbsoluteFileName(setDirectory, c.CatalogFile), catalogPath))))
            {
                return true;
            }

            container.CatalogFile = UriTools.GetRelativeFileName(setDirectory, UriTools.GetAbsoluteFileName(string.Empty, catalogPath)).Replace('\\', '/');
            containerSet.Containers.Add(container);
            return SaveContainerSet(containerSet, setPath);
        }

        private static T Load<T>(string path, string kind) where T : class
        {
            var fullPath = UriTools.GetAbsoluteFileName(string.Empty, path);
            if (!File.Exists(fullPath))
            {
                ApiMessages.Error(ApiMessages.FileMissing, "The " + kind + " file does not exist.", fullPath);
                return null;
            }

            try
            {
                return Read<T>(fullPath);
            }
            catch (Exception e)
            {
                ApiMessages.Error(ApiMessages.FileUnreadable, "The " + kind + " file cannot be read: " + (e.InnerException ?? e).Message, fullPath);
                return null;
            }
        }

        private static T Read<T>(string fullPath)
        {
            using (var stream = File.OpenRead(fullPath))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        private static bool Save<T>(T value, string fullPath, string kind)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add(string.Empty, string.Empty);
                using (var writer = XmlWriter.Create(fullPath, new XmlWriterSettings { Indent = true }))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, value, namespaces);
                }

                return true;
            }
            catch (Exception e)
            {
                ApiMessages.Error(ApiMessages.FileNotWritten, "The " + kind + " file cannot be written: " + e.Message, fullPath);
                return false;
            }
        }
    }
}
