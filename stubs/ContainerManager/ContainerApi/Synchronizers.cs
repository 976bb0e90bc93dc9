// Replacement of the container manager library (ContainerApi synchronizers): the export synchronizer
// that compares a virtual catalog with its target catalog and writes the target and the set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Internal;
using CatalogFile = torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.File;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi
{
    public enum SyncOperationEnum
    {
        No,
        New,
        Update,
        ImportOptionalNo,
        Conflict
    }

    public interface ISynchronizer
    {
        IList<ISynchronizer> Children { get; }
    }

    /// <summary>Where a target file lives: the target catalog's folder and its catalog entry.</summary>
    public class FileAccessor
    {
        public string BaseDirectory { get; set; }

        public CatalogFile File { get; set; }
    }

    /// <summary>One file of the virtual catalog and its entry in the target catalog.</summary>
    public class FileSynchronizer : ISynchronizer
    {
        private readonly List<ISynchronizer> children = new List<ISynchronizer>();

        public IList<ISynchronizer> Children
        {
            get { return this.children; }
        }

        public SyncOperationEnum SyncOperation { get; set; }

        /// <summary>The target catalog's entry for the file; a new entry when it has none yet.</summary>
        public CatalogFile TargetFile { get; set; }

        public FileAccessor TargetFileAccessor { get; set; }

        internal CatalogFile SourceFile { get; set; }

        /// <summary>The entry's name relative to the target catalog, e.g. "SwcA.arxml".</summary>
        internal string Name
        {
            get { return this.TargetFile.Value; }
        }

        internal string TargetPath
        {
            get { return UriTools.GetAbsoluteFileName(this.TargetFileAccessor.BaseDirectory, this.TargetFileAccessor.File.Value); }
        }
    }

    /// <summary>One ablock of the virtual catalog; its children are its files.</summary>
    internal class AblockSynchronizer : ISynchronizer
    {
        private readonly List<ISynchronizer> children = new List<ISynchronizer>();

        public AblockSynchronizer(Ablock ablock)
        {
            this.Ablock = ablock;
        }

        public Ablock Ablock { get; private set; }

        public IList<ISynchronizer> Children
        {
            get { return this.children; }
        }
    }

    /// <summary>
    /// Compares the virtual catalog (file values are absolute; only their names count) with the
    /// target catalog. Each file is New, or Update when the target lists it already.
    /// </summary>
    public class CatalogSynchronizer : ISynchronizer
    {
        private readonly List<ISynchronizer> children = new List<ISynchronizer>();

        private CatalogSynchronizer(Catalog virtualCatalog, Catalog targetCatalog, string targetCatalogPath)
        {
            this.VirtualCatalog = virtualCatalog;
            this.TargetCatalog = targetCatalog;
            this.TargetCatalogPath = targetCatalogPath;
            var baseDirectory = Path.GetDirectoryName(targetCatalogPath);

            foreach (var ablock in virtualCatalog.Ablocks == null ? new List<Ablock>() : virtualCatalog.Ablocks.AblockCollection)
            {
                var ablockSynchronizer = new AblockSynchronizer(ablock);
                foreach (var file in ablock.Files == null ? new List<CatalogFile>() : ablock.Files.FileCollection)
                {
                    var name = Path.GetFileName(UriTools.Normalize(file.Value));
                    var existing = FindEntry(targetCatalog, name);
                    var targetFile = existing ?? new CatalogFile { Value = name, Creator = file.Creator };
                    ablockSynchronizer.Children.Add(new FileSynchronizer
                    {
                        SourceFile = file,
                        TargetFile = targetFile,
                        SyncOperation = existing != null ? SyncOperationEnum.Update : SyncOperationEnum.New,
                        TargetFileAccessor = new FileAccessor { BaseDirectory = baseDirectory, File = targetFile }
                    });
                }

                this.children.Add(ablockSynchronizer);
            }
        }

        public IList<ISynchronizer> Children
        {
            get { return this.children; }
        }

        internal Catalog VirtualCatalog { get; private set; }

        internal Catalog TargetCatalog { get; private set; }

        internal string TargetCatalogPath { get; private set; }

        internal IEnumerable<FileSynchronizer> Files
        {
            get { return this.children.SelectMany(c => c.Children).OfType<FileSynchronizer>(); }
        }

        /// <summary>The absolute target paths of all AUTOSAR files, whatever their operation.</summary>
        internal IList<string> UpdatedAutosarFiles
        {
            get
            {
                return this.Files
                    .Where(f => f.Name.EndsWith(".arxml", StringComparison.OrdinalIgnoreCase))
                    .Select(f => f.TargetPath)
                    .ToList();
            }
        }

        /// <summary>
        /// Creates the synchronizer for the target catalog file, loading it when it exists.
        /// Returns null when the existing target cannot be read (reported in the pool).
        /// </summary>
        internal static CatalogSynchronizer Create(Catalog virtualCatalog, string targetCatalogPath)
        {
            var path = UriTools.GetAbsoluteFileName(string.Empty, targetCatalogPath);
            var target = System.IO.File.Exists(path) ? ContainerFiles.LoadCatalog(path) : new Catalog();
            return target == null ? null : new CatalogSynchronizer(virtualCatalog, target, path);
        }

        /// <summary>
        /// The catalog of the set's container for the virtual catalog (by UUID or AUTOSAR path),
        /// or null when there is no set or no such container.
        /// </summary>
        internal static string FindSetCatalog(string containerSetPath, Catalog virtualCatalog, string autosarPath, string sdId)
        {
            var container = ContainerApiHelpers.FindContainer(containerSetPath, virtualCatalog.ShortName?.Value, virtualCatalog.S, autosarPath, sdId);
            if (container == null || string.IsNullOrEmpty(container.CatalogFile))
            {
                return null;
            }

            return UriTools.GetAbsoluteFileName(Path.GetDirectoryName(UriTools.GetAbsoluteFileName(string.Empty, containerSetPath)), container.CatalogFile);
        }

        /// <summary>
        /// Writes the target catalog with the New and Update files (its other entries stay), then
        /// enters the container into the set when a set path is given.
        /// </summary>
        internal bool Synchronize(string containerSetPath, string autosarPath, string sdId)
        {
            var target = this.TargetCatalog;
            target.ShortName = new ShortName { Value = this.VirtualCatalog.ShortName?.Value };
            target.S = this.VirtualCatalog.S;
            target.Category = new Category { Value = this.VirtualCatalog.Category?.Value };
            target.Creator = this.VirtualCatalog.Creator;
            target.CreatorVersion = this.VirtualCatalog.CreatorVersion;
            if (target.Ablocks == null)
            {
                target.AddNewAblocks();
            }

            foreach (AblockSynchronizer ablockSynchronizer in this.children)
            {
                var ablock = GetOrAddAblock(target, ablockSynchronizer.Ablock.ShortName);
                foreach (FileSynchronizer file in ablockSynchronizer.Children)
                {
                    if (file.SyncOperation == SyncOperationEnum.New && !ContainerFiles.AllFiles(target).Contains(file.TargetFile))
                    {
                        ablock.Files.FileCollection.Add(file.TargetFile);
                    }
                }
            }

            if (!ContainerFiles.SaveCatalog(target, this.TargetCatalogPath))
            {
                return false;
            }

            if (string.IsNullOrEmpty(containerSetPath))
            {
                return true;
            }

            var container = new Container
            {
                ShortName = target.ShortName.Value,
                Uuid = target.S,
                AutosarPath = autosarPath,
                SdId = sdId
            };
            return ContainerFiles.EnterContainer(containerSetPath, container, this.TargetCatalogPath);
        }

        private static CatalogFile FindEntry(Catalog catalog, string name)
        {
            return ContainerFiles.AllFiles(catalog).FirstOrDefault(f => Path.GetFileName(UriTools.Normalize(f.Value)) == name);
        }

        internal static Ablock GetOrAddAblock(Catalog catalog, ShortName shortName)
        {
            var name = shortName?.Value;
            var ablock = catalog.Ablocks.AblockCollection.FirstOrDefault(a => a.ShortName?.Value == name);
            if (ablock == null)
            {
                ablock = catalog.Ablocks.AblockCollection.AddNew();
                ablock.ShortName = new ShortName { Value = name };
            }

            if (ablock.Files == null)
            {
                ablock.Files = new Files();
            }

            return ablock;
        }
    }
}
