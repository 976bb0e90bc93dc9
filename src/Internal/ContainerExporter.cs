/*
 * Builds an in-memory container catalog for the element an ElementFinder starts from, and exposes
 * the catalog, its target file path and whether that path was newly generated. PrepareExport runs
 * CreateCatalog, which sets the catalog's name, identifier and category, resolves the catalog path
 * from a matching container in the project's container set or generates a new one, then fills
 * blocks of file entries: one metadata block for package groups, one block per code descriptor of
 * each implementation, and one block for custom file attributes. The two shared blocks and the
 * catalog path live in fields between these steps, so the path must be resolved before package
 * group files are placed next to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using torneTec.SystemDesk.Entities.SoftwareSystems;
using torneTec.SystemDesk.Entities.SoftwareSystems.Implementation;

using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.Core;

using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.Projects;
using torneTec.SystemDesk.Entities.EntityFoundation.CustomAttributes;
using ContainerWorkflowType = torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110.ScopeEnum;
using File = torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.File;


namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
    internal class ContainerExporter
    {
        /// <summary>
        /// Source of the origin element, its package groups and the elements whose files go into
        /// the catalog.
        /// </summary>
        private ElementFinder elementFinder;
        /// <summary>
        /// Set by GetCatalogFilePath during CreateCatalog; metadata file paths are built in its
        /// directory.
        /// </summary>
        private Uri catalogFilePath;
        private Catalog catalog;
        /// <summary>
        /// Shared block for custom file attributes, created on first use and reset for each new
        /// catalog.
        /// </summary>
        private Ablock customFileAttributesAblock;
        /// <summary>
        /// Shared block that receives one virtual metadata file per package group, created on first
        /// use and reset for each new catalog.
        /// </summary>
        private Ablock autosarAblock;
        /// <summary>
        /// Set to true only when no existing container supplies a catalog path; nothing in this
        /// class sets it back to false.
        /// </summary>
        private bool firstTimeExport;

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="ContainerExporter"/>
        /// </summary>
        /// <param name="elementFinder"></param>
        public ContainerExporter(ElementFinder elementFinder)
        {
            this.elementFinder = elementFinder;    
        }

        #endregion

        #region Public Methods


        #region Get

        /// <summary>
        /// Null until PrepareExport has run.
        /// </summary>
        public Uri CatalogFilePath
        {
            get { return catalogFilePath; }
        }


        public Catalog Catalog
        {
            get { return catalog; }
        }

        public bool FirstTimeExport
        {
            get { return firstTimeExport; }
        }

        /// <summary>
        /// Must be called before Catalog, CatalogFilePath or FirstTimeExport return useful values;
        /// each call builds a fresh catalog.
        /// </summary>
        public void PrepareExport()
        {
            catalog = CreateCatalog(this.elementFinder);               
        }

        #endregion

        private Catalog CreateCatalog(ElementFinder finder)
        {
            Catalog rootCatalog = new Catalog();

            // Assigned before the rest is built because GetCatalogFilePath reads catalog.ShortName
            // and catalog.Category when it has to generate a new file name. The blocks of a
            // previous catalog are dropped, so they are created anew in this one.
            this.catalog = rootCatalog;
            this.autosarAblock = null;
            this.customFileAttributesAblock = null;

            ShortName shortname = new ShortName();
            rootCatalog.IsVirtual = true;

            INamedEntity namedEntity = finder.OriginBaseElement as INamedEntity;

            IPackageElement namedEntityAsIPackageElement = namedEntity as IPackageElement;
        
            PackageGroup packageGroup = ElementFinder.GetPackageGroupOfElement(namedEntity);

            // The origin element must be a NamedEntity, because the direct cast throws otherwise.
            shortname.Value = ContainerAdministrator.GetContainerNameFromSwc((NamedEntity)this.elementFinder.OriginBaseElement);
            
            rootCatalog.ShortName = shortname;

            // Reuses the element's existing identifier, so repeated exports of the same element
            // give the catalog the same value.
            if (finder.OriginBaseElement.AutosarUUID != null)
            {
                rootCatalog.S = finder.OriginBaseElement.AutosarUUID;
            }
            else
            {
                rootCatalog.S = Guid.NewGuid().ToString();
                // The new GUID is written back to the origin element, so the next export takes the
                // branch above and reuses it.
                finder.OriginBaseElement.AutosarUUID = rootCatalog.S;
            }

            rootCatalog.Category = new Category();
            rootCatalog.Category.Value = WorkflowManager.GetDefaultContainerCategory("Autosar", ContainerWorkflowType.Project);

            rootCatalog.Creator = EnvironmentManager.ApplicationName;
            rootCatalog.CreatorVersion = EnvironmentManager.ApplicationBuildVersion;
            // Its return value is not used here; the call matters because it stores
            // catalogFilePath and may set firstTimeExport, and it needs ShortName and Category
            // already set.
            this.GetCatalogFilePath(namedEntityAsIPackageElement);
      
            // Must come before any block is added, since CreateAblock and IterateThroughCodeFiles
            // add to catalog.Ablocks.
            rootCatalog.Ablocks = rootCatalog.AddNewAblocks();

            // Runs after the path is resolved, because each metadata file is placed in the catalog
            // file's directory.
            foreach (PackageGroup elementOfGroup in finder.PackageGroups)
            {
                GetAutosarFilesFromComponent(elementOfGroup, rootCatalog);
            }

            foreach (IBaseElement element in finder.Elements)
            {             
                ImplementationEntity implementation = element as ImplementationEntity;
                if (implementation != null)
                {
                    IterateThroughCodeFiles(rootCatalog, implementation);
                }
            }

            foreach (IBaseElement element in finder.Elements)
            {
                // Every element in the finder must implement IContainsCustomAttributes, since the
                // method casts to it directly.
                GetCustomFileAttributesFromBaseElement(element, rootCatalog);
            }

            return rootCatalog;
        }


        private string GetContainerSetPath(BaseElement element)
        {
            Project project = element.GetProject();
            // Assumes the project file name ends in a four-character extension; for example
            // C:\proj\Model.sdx becomes C:\proj\Model.cts.
            string projectPath = project.File.Remove(project.File.Length - 4, 4) + ".cts"; // Remove .sdx from filename and add .cts
            return projectPath;
        }
        

        /// <summary>
        /// Collects file-type custom attributes from the element into a shared "Custom Files"
        /// block. That block is created lazily, once per catalog, and only when at least one
        /// usable path exists. Empty or null values are skipped, and absolute non-file URIs are
        /// dropped.
        /// </summary>
        private void GetCustomFileAttributesFromBaseElement(IBaseElement component, Catalog catalog)
        {
            if (((IContainsCustomAttributes)component).CustomFileAttributes != null)
            {
                if (((IContainsCustomAttributes)component).CustomFileAttributes.Any())
                {
                    IList<string> relativePathsOfFilesToAdd = new List<string>();
                    foreach (CustomFileAttribute customFileAttribute in ((IContainsCustomAttributes)component).CustomFileAttributes)
                    {
                        if (customFileAttribute.FileAttributeValue != null && !string.IsNullOrEmpty(customFileAttribute.FileAttributeValue.OriginalString))
                        {
                            // Relative URIs and absolute file URIs both keep their original text,
                            // so the list can hold rooted paths despite its name.
                            if (!customFileAttribute.FileAttributeValue.IsAbsoluteUri)
                            {
                                relativePathsOfFilesToAdd.Add(customFileAttribute.FileAttributeValue.OriginalString);
                            }
                            else if (customFileAttribute.FileAttributeValue.IsFile)
                            {
                                relativePathsOfFilesToAdd.Add(customFileAttribute.FileAttributeValue.OriginalString);
                            }
                        }
                    }

                    if (relativePathsOfFilesToAdd.Count > 0)
                    {
                        if (this.customFileAttributesAblock == null)
                        {
                            this.customFileAttributesAblock = this.CreateAblock(catalog, "Custom Files", "Generic");
                        }
                        foreach (string relativePath in relativePathsOfFilesToAdd)
                        {
                            File newFile = this.customFileAttributesAblock.Files.FileCollection.AddNew();
                            // Rooted paths are stored as they are; others are anchored at the
                            // project root, so with root C:\proj the value doc\spec.pdf becomes
                            // C:\proj\doc\spec.pdf.
                            if (Path.IsPathRooted(relativePath))
                            {
                                newFile.Value = relativePath;
                            }
                            else
                            {
                                newFile.Value = Path.Combine(EnvironmentManager.ProjectRoot, relativePath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the block to the catalog at once; a null or empty short name or category leaves
        /// that part unset, as with the metadata block, which gets no category.
        /// </summary>
        private Ablock CreateAblock(Catalog catalog, string shortName, string category)
        {
            Ablock ablock = catalog.Ablocks.AblockCollection.AddNew();
            if (!string.IsNullOrEmpty(shortName))
            {
                ablock.ShortName = new ShortName();
                ablock.ShortName.Value = shortName;
            }
            if (!string.IsNullOrEmpty(category))
            {
                ablock.Category = new Category();
                ablock.Category.Value = category;
            }
            ablock.Files = new Files();
            return ablock;
        }
                
        /// <summary>
        /// Turns a project-relative or rooted path into one relative to the catalog file's
        /// directory; on any exception the input path is returned unchanged.
        /// </summary>
        public static string GetRelativePathForCatalogFiles(string path, Uri catalogFilePath)
        {
           
            try
            {
                Uri absoluteFilename;
                if (Path.IsPathRooted(path))
                {
                    absoluteFilename = new Uri(path);
                }
                else
                {
                    // Forward slashes are converted to backslashes before the path is joined to
                    // the project root.
                    absoluteFilename = new Uri(Path.Combine(EnvironmentManager.ProjectRoot, path.Replace('/', '\\')));
                }
                string containerDirectory = Path.GetDirectoryName((catalogFilePath).OriginalString);
                return UriTools.GetRelativeFileName(containerDirectory, absoluteFilename.OriginalString);
            }
            catch
            {
                return path;
            }
        }
        
        /// <summary>
        /// Adds one new block per code descriptor, named after the descriptor and without a
        /// category, and one file entry per code file URI in it.
        /// </summary>
        private static void IterateThroughCodeFiles(Catalog catalog, ImplementationEntity implementation)
        {
            // retrieve absolute file names:
            string workingDirectory = implementation.WorkingDirectory + "\\";
            foreach (CodeDescriptor codeDescriptor in implementation.CodeDescriptors)
            {
                Ablock newAblock = catalog.Ablocks.AblockCollection.AddNew();
                newAblock.ShortName = new ShortName();
                newAblock.ShortName.Value = codeDescriptor.Name;
                newAblock.Files = new Files();
                foreach (XSoftwareSystemFile file in codeDescriptor.CodeFileURIs)
                {
                    
                    // The working directory, ending in a backslash, is the base against which each
                    // file's identifier is resolved to an absolute name.
                    string absoluteFileName = UriTools.GetAbsoluteFileName(UriTools.GetFileUri(workingDirectory), file.URIdentifier);
                    
                    File addedFile = newAblock.Files.FileCollection.AddNew();
                    addedFile.Value = absoluteFileName;

                    // The creator is set only when the implementation names a code generator;
                    // otherwise the file entry has none.
                    if(!string.IsNullOrEmpty(implementation.CodeGenerator))
                    {
                        addedFile.Creator = implementation.CodeGenerator;
                    }
                }
            }
        }

        private void GetAutosarFilesFromComponent(PackageGroup packageGroup, Catalog catalog)
        {
            // Null package groups are skipped and create no metadata block.
            if (packageGroup != null)
            {
                if ((autosarAblock == null))
                {
                    autosarAblock = this.CreateAblock(catalog, "MetaData", string.Empty);
                }

                File metaDataFile = autosarAblock.Files.FileCollection.AddNew();
                string fileName = ContainerAdministrator.GetAutosarFileNameForPackageGroup(packageGroup);
                // Marked virtual, and placed in the catalog file's directory under the name
                // derived from the package group.
                metaDataFile.IsVirtual = true;
                metaDataFile.Value = Path.Combine(Path.GetDirectoryName((catalogFilePath).OriginalString), fileName);
                metaDataFile.Creator = WorkflowManager.ApplicationName;
            }
        }


        /// <summary>
        /// Looks up a container in the project's container set by origin name, group identifier,
        /// qualified name and id; if none is found or it has no catalog file, a new relative name
        /// is built from the catalog's short name and category.
        /// </summary>
        private string GetCatalogFilePath(IPackageElement namedEntityAsIPackageElement)
        {
            string resultCatalogFilePath = string.Empty;

            string projectPath = this.GetContainerSetPath(elementFinder.OriginBaseElement);
            //try to find catalog file from a container
            PackageGroup group = ElementFinder.GetPackageGroupOfElement(namedEntityAsIPackageElement);

            // The package group found for the element must not be null, because its AutosarUUID is
            // read here.
            ContainerManager.ContainerApi.ContainerSet.V1.Container foundContainer = ContainerApiHelpers.FindContainer(projectPath, ((NamedEntity)elementFinder.OriginBaseElement).Name, group.AutosarUUID, namedEntityAsIPackageElement.QualifiedName, namedEntityAsIPackageElement.Id.ToString());
            if (foundContainer != null)
            {
                if (foundContainer.CatalogFile != null)
                {
                    // The container's catalog path is stored relative to the project root with
                    // forward slashes, so it is converted and joined.
                    resultCatalogFilePath = Path.Combine(torneTec.SystemDesk.Core.EnvironmentManager.ProjectRoot, foundContainer.CatalogFile.Replace('/', '\\'));
                }
            }

            if (!string.IsNullOrEmpty(resultCatalogFilePath))
            {
                catalogFilePath = new Uri(resultCatalogFilePath);
            }
            else
            {
                string newCatalogTargetfile = WorkflowManager.GetNewTargetCatalogRelativeName(catalog.ShortName.Value, catalog.Category.Value);
                string newCatalogTargetfileExtension = ".ctlg";

                // The extension is appended only when missing, so a generated name Swc1 becomes
                // Swc1.ctlg while Swc1.ctlg stays unchanged.
                if (!newCatalogTargetfile.EndsWith(newCatalogTargetfileExtension))
                {
                    newCatalogTargetfile = newCatalogTargetfile + newCatalogTargetfileExtension;
                }
                resultCatalogFilePath = Path.Combine(torneTec.SystemDesk.Core.EnvironmentManager.ProjectRoot, newCatalogTargetfile);
                catalogFilePath = new Uri(resultCatalogFilePath);
                firstTimeExport = true;
              
            }

            return resultCatalogFilePath;
        }



        #endregion
    }
}
