/*
 * Builds a container catalog for one software component and exports the AUTOSAR files it depends
 * on. CreateCatalogForSwcCompmonentType must run first: it gathers the component and every element
 * it reaches, groups them by the file each is stored in, and adds one catalog entry per group.
 * ExportAutosarFilesFromSystemDesk then checks the target names and writes each requested file
 * from its group. All steps share the exportWithErrors flag, and once any step sets it, later
 * exports on the same instance only report an abort.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;


using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Components.ContainerManagement.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components;
using torneTec.SystemDesk.Entities.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.Entities.AUTOSAR403.AutosarTopLevelStructure;
using System.IO;


namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
	internal class SwcContainerExport
	{
		/// <summary>
		/// Set by the Default.arxml fallback, by the file-name checks or by a failed write. Only
		/// the constructor clears it, so once true it stays true for this instance.
		/// </summary>
		private bool exportWithErrors;
		private readonly ISwComponentType component;
		private readonly ContainerManagementPart containerManagementPart;

		public SwcContainerExport(ISwComponentType component, ContainerManagementPart containerManagementPart)
		{
			this.component = component;
			exportWithErrors = false;
			this.containerManagementPart = containerManagementPart;
		}
        public Uri CatalogFilePath
        {
            get
            {
                return catalogFilePath;
            }
        }

		public bool DetectErrorsDuringAnalysis
		{
			get 
			{ 
				return exportWithErrors; 
			}
		}


		public Catalog Catalog
		{
			get
			{
				return catalog;
			}
		}



        /// <summary>
        /// Maps a bare file name such as "Comp.arxml" to the elements written into that file.
        /// CollectDependingElements fills it and ExportAutosarFilesFromSystemDesk reads it, so the
        /// catalog must be created before exporting.
        /// </summary>
        private AggregatedFileInfoCollection lastCollectedElementList;
		/// <summary>
		/// Collect all AUTOSAR elements depending on the SwComponentType
		/// </summary>
		private List<Uri> CollectDependingElements()
		{
			// SdIds of atomic components found in any collected file, each kept once. It is used
			// to warn when more than one such component would be exported together.
			List<Guid> applicationComponentList = new List<Guid>();
			AggregatedFileInfoCollection aggregatedFileInfos = new AggregatedFileInfoCollection();
			List<IPackageableElement> referencedElements = new List<IPackageableElement>();
			ExecuteFiledependencyAnalysisMessage execFileDepMessage = new ExecuteFiledependencyAnalysisMessage();
			referencedElements.Add(component);

			foreach (IBaseElement element in component.OwnedEntities)
			{
				if (element is IPackageableElement)
				{
					referencedElements.Add((IPackageableElement)element);
				}
			}

			AddReferencedElements(component, ref referencedElements);

			foreach (IPackageableElement referencedElement in referencedElements)
			{
				List<IPackageableElement> aggregatedElements;
                if (referencedElement.ArFileRef.Value.Uri.Value != null)
                {
                    aggregatedElements = aggregatedFileInfos.CreateOrReturnElement(new Uri(ComplementFilename(ExtractFilename(referencedElement.ArFileRef.Value.Uri.Value.ToString())), UriKind.Relative));
                }
                else
                {
                    // An element with no file is grouped under "Default.arxml" and reported, and
                    // the whole export is marked as failed.
                    aggregatedElements = aggregatedFileInfos.CreateOrReturnElement(new Uri("Default.arxml", UriKind.Relative));
                    execFileDepMessage.AddChild(new ElementIsMappedToDefaultFileMessage(referencedElement, referencedElement.AUTOSARPathName));
                    containerManagementPart.CheckMessagesAndSubmitToMessageHandler();
                    exportWithErrors = true;
                }

                // Every element stored in the same file is exported with it, not only the
                // referenced one, because export writes whole files. Each is added once, however
                // many of the file's elements were referenced.
                foreach (IPackageableElement referencedElementInArFile in referencedElement.ArFileRef.Value.ArElementRef)
				{
					if (!aggregatedElements.Contains(referencedElementInArFile))
					{
						aggregatedElements.Add(referencedElementInArFile);
					}
					if (referencedElementInArFile is IAtomicSwComponentType && !applicationComponentList.Contains(referencedElementInArFile.SdId))
					{
						applicationComponentList.Add(referencedElementInArFile.SdId);
					}
				}
			}

			execFileDepMessage.Submit();
            lastCollectedElementList = aggregatedFileInfos;
            // Child messages come only from the Default.arxml fallback, so this warning appears
            // only when every element had a file and more than one atomic component was found.
            if (applicationComponentList.Count > 1 && execFileDepMessage.ChildMessages.Count() == 0)
			{
				new MultipleApplicationSwComponentsDetectedMessage().Submit();
			}

            return aggregatedFileInfos.GenerateKeyList();
			
		}



		/// <summary>
		/// The catalog field is set before files are collected because GetCatalogFilePath may read
		/// the catalog's ShortName and Category.
		/// </summary>
		public Catalog CreateCatalogForSwcCompmonentType()
		{
			Catalog localCatalog = new Catalog();
			catalog = localCatalog;
			ShortName catalogShortName = new ShortName();
			

			localCatalog.IsVirtual = true;
			
			catalogShortName.Value = component.ShortName.Value;
			localCatalog.ShortName = catalogShortName;

			// The catalog identifier is the component's UUID. A component without one gets a fresh
			// GUID written back to it, so the import side, which compares component UUIDs with
			// this value, can find it.
			if (component.Uuid.Value != null)
			{
				localCatalog.S = component.Uuid.Value;
			}
			else
			{
				localCatalog.S = Guid.NewGuid().ToString();
				component.Uuid.Set(localCatalog.S);
			}

			localCatalog.Category = new Category();
			localCatalog.Category.Value = WorkflowManager.GetDefaultContainerCategory("Autosar", ScopeEnum.include);



			localCatalog.Creator = EnvironmentManager.ApplicationName;
			localCatalog.CreatorVersion = EnvironmentManager.ApplicationBuildVersion;

			localCatalog.Ablocks = localCatalog.AddNewAblocks();
			Ablock catalogAblock = localCatalog.Ablocks.AblockCollection.AddNew();
			catalogAblock.ShortName = new ShortName();
			catalogAblock.ShortName.Value = "MetaData";
			catalogAblock.Files = new Files();
			foreach (Uri path in CollectDependingElements())
			{
				torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.File catalogEntity = catalogAblock.Files.FileCollection.AddNew();
				string name = new System.IO.FileInfo(path.ToString()).Name;

				catalogEntity.IsVirtual = true;
				// Each entry puts the group's file name in the catalog's folder, so group
				// "Comp.arxml" with catalog "C:\p\Comp.ctlg" gives "C:\p\Comp.arxml". This call
				// also updates catalogFilePath on every pass.
				catalogEntity.Value = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(GetCatalogFilePath()), name);
				catalogEntity.Creator = WorkflowManager.ApplicationName;
			}

			return localCatalog;
		}
        private Uri catalogFilePath;
        private Catalog catalog;

		////export this file and all relevant file

		public void ExportAutosarFilesFromSystemDesk(IList<string> autosarFiles, string version)
		{
			// Export goes ahead only if collection found no errors and the name check passes; that
			// check returns true on errors. Every other path submits an abort. Files are matched
			// to groups by bare name, so "C:\out\Comp.arxml" uses group "Comp.arxml", and a name
			// with no group is skipped.
			if (!exportWithErrors)
			{
                 if (!ValidateMasterDataAutosarFilenamesFromSystemDesk(autosarFiles))
                 {
				
					foreach (string file in autosarFiles)
					{
						FileInfo autosarConfigCatalogFileInfo = new FileInfo(file);
                        List<IPackageableElement> referencedElements;
                        if (lastCollectedElementList.TryGetPackageableElement(new Uri(autosarConfigCatalogFileInfo.Name, UriKind.Relative), out referencedElements))
                        {
                            // The first failed write returns at once, so the remaining files are
                            // not written, and the instance is marked as failed.
                            if (!containerManagementPart.RpAutosarSerializer.ExportElements(null, referencedElements, file, containerManagementPart.RpAutosarSerializer.ParseSchemaString(version), false, false, false, false))
                            {
                                new ExportAbortMessage().Submit();
                                exportWithErrors = true;
                                return;
                            }
                        }
					}

					if (!exportWithErrors)
					{
						new ExportSuccessfulMessage().Submit();
					}
					else
					{
						new ExportAbortMessage().Submit();
					}
				}
				else
				{
					new ExportAbortMessage().Submit();
				}
			}
			else
			{
				new ExportAbortMessage().Submit();
			}
		}


		/// <summary>
		/// Returns true when problems were found. It checks for a target path that equals a file
		/// the project already loaded and for a target name shared by several project files. The
		/// collected message is always submitted, but it is raised to Error severity only when
		/// something was found.
		/// </summary>
		public bool ValidateMasterDataAutosarFilenamesFromSystemDesk(IList<string> autosarFiles)
		{
			bool hasErrors = false;
			ExecuteFileAssignmentAnalysisMessage execFileAssignAnalysisMessage = new ExecuteFileAssignmentAnalysisMessage();
				
					foreach (IARFile loadedFile in component.GetProject().ArFiles)
					{
						foreach (string givenFile in autosarFiles)
						{
							if (loadedFile.Uri.Value != null)
							{
                                if (component.GetProject() != null && component.GetProject().File.Value != null)
                                {
                                    // A loaded file's path is compared both as stored and resolved
                                    // against the project file's folder. For example, with the
                                    // project saved in C:\p, a loaded "Comp.arxml" collides with
                                    // the target "C:\p\Comp.arxml".
                                    if (new FileInfo(loadedFile.Uri.Value.OriginalString).FullName == new FileInfo(givenFile).FullName ||
                                        new FileInfo(Path.Combine(new FileInfo(component.GetProject().File.Value).DirectoryName,loadedFile.Uri.Value.OriginalString)).FullName == new FileInfo(givenFile).FullName)
                                    {
                                        hasErrors = true;
                                        execFileAssignAnalysisMessage.AddChild(new ContainerAndMasterdataFilenameCollisionMessage(new FileInfo(givenFile).FullName));
                                        exportWithErrors = true;

                                    }
                                }
                                else
                                {
                                    if (new FileInfo(loadedFile.Uri.Value.OriginalString).FullName == new FileInfo(givenFile).FullName)
                                    {
                                        hasErrors = true;
                                        execFileAssignAnalysisMessage.AddChild(new ContainerAndMasterdataFilenameCollisionMessage(new FileInfo(givenFile).FullName));
                                        exportWithErrors = true;

                                    }
                                }
							}
						}
					}
				


			foreach (string autosarFile in autosarFiles)
			{
				string filename = ExtractFilename(autosarFile);

				// Names are compared case-sensitively after ExtractFilename. Project files
				// "a/Comp.arxml" and "b/Comp.arxml" give a count of 2 for the target
				// "out/Comp.arxml", because groups keyed only by bare name cannot tell them apart.
				if (component.GetProject().ArFiles.Count(x => x.Uri.Value != null && ExtractFilename(x.Uri.Value.OriginalString) == filename) > 1)
				{
					execFileAssignAnalysisMessage.AddChild(new MultipleFilenameDefinitionMessage(filename));
					exportWithErrors = true;
					hasErrors = true;
				}
			}

			if (hasErrors)
			{
				execFileAssignAnalysisMessage.Severity = Severity.Error;
			}
			
			execFileAssignAnalysisMessage.Submit();

			return hasErrors;
		}









		private string GetContainerSetPath(IBaseElement element)
		{
		IProject project = element.GetProject();
		// Swaps the last four characters of the project file path for ".cts", so this assumes a
		// three-letter extension. A project that has never been saved gets an empty path.
		return project.File.Value == null ? string.Empty : project.File.Value.Remove(project.File.Value.Length - 4, 4) + ".cts";
		}

		/// <summary>
		/// A rooted path is used as is. A relative one is first resolved under the project root,
		/// with '/' turned into '\', and then made relative to the catalog's folder. Any exception
		/// returns the input unchanged.
		/// </summary>
		public static string GetRelativePathForCatalogFiles(string path, Uri catalogFilePath)
		{
			try
			{
				Uri assemblyFileUri;

				if (Path.IsPathRooted(path))
				{
					assemblyFileUri = new Uri(path);
				}
				else
				{
					assemblyFileUri = new Uri(Path.Combine(EnvironmentManager.ProjectRoot, path.Replace('/', '\\')));
				}

				string catalogDir = Path.GetDirectoryName(catalogFilePath.OriginalString);
				return UriTools.GetRelativeFileName(catalogDir, assemblyFileUri.OriginalString);
			}
			catch
			{
				return path;
			}
		}

		/// <summary>
		/// Looks the component up in the project's container set by short name, UUID, AUTOSAR path
		/// and SdId. An existing container's catalog file wins and is resolved under the project
		/// root. Otherwise a new name is derived from the catalog's short name and category, with
		/// ".ctlg" ensured.
		/// </summary>
		private string GetCatalogFilePath()
		{
			string catalogFile = string.Empty;
			string containerSetPath = GetContainerSetPath(component);
			Container container = ContainerApiHelpers.FindContainer(
				containerSetPath,
				component.ShortName.Value,
				component.Uuid.ToString(),
				component.AUTOSARPathName,
				component.SdId.ToString());

			if (container != null && container.CatalogFile != null)
			{
				catalogFile = Path.Combine(EnvironmentManager.ProjectRoot, container.CatalogFile.Replace('/', '\\'));
			}

			if (!string.IsNullOrEmpty(catalogFile))
			{
				catalogFilePath = new Uri(catalogFile);
			}
			else
			{
				string catalogTargetRelativeName = WorkflowManager.GetNewTargetCatalogRelativeName(this.Catalog.ShortName.Value, this.Catalog.Category.Value);

				if (!catalogTargetRelativeName.EndsWith(".ctlg"))
				{
					catalogTargetRelativeName += ".ctlg";
				}

				catalogFile = Path.Combine(EnvironmentManager.ProjectRoot, catalogTargetRelativeName);
				this.catalogFilePath = new Uri(catalogFile);
			}

			return catalogFile;

		}


		/// <summary>
		/// Depth-first walk that adds every packageable element reachable from element: other
		/// elements stored in its file, its owned entities, and the targets of its OR list and OR
		/// property descriptors. Each element is added before the walk recurses into it, and the
		/// Contains checks keep each element once, which also ends the walk on cycles.
		/// </summary>
		private void AddReferencedElements(IBaseElement element, ref List<IPackageableElement> referencedElements)
		{
			if (element is IPackageableElement)
			{
				IPackageableElement current = element as IPackageableElement;
				foreach (IPackageableElement referencedElement in current.ArFileRef.Value.ArElementRef)
				{
                    //make sure that the collection does not contain duplicate entries.
                    if (!(referencedElements.Contains(referencedElement)) && (referencedElement).SdId != element.SdId)
					{
						referencedElements.Add(referencedElement);
						AddReferencedElements(referencedElement, ref referencedElements);
					}
				}
			}

			foreach (IBaseElement child in element.OwnedEntities)
			{
				AddReferencedElements(child, ref referencedElements);
			}

			foreach (IBaseDescriptor descriptor in element.ORDescriptors)
			{
				// ... search in an OR list descriptor ...
				if (descriptor.IsORListDescriptor)
				{
					IORListDescriptor orListDescr = (IORListDescriptor)descriptor;
					foreach (object listEntry in orListDescr)
					{
						IBaseElement entity = listEntry as IBaseElement;
						if (entity != null)
						{
							if (entity is IPackageableElement)
							{
								IPackageableElement pkgElement = (IPackageableElement)entity;
								if (!referencedElements.Contains(pkgElement))
								{
									referencedElements.Add(pkgElement);
									AddReferencedElements(pkgElement, ref referencedElements);
								}
							}
						}
					}
				}
					// ... or in an OR property descriptor.
				else if (descriptor.IsORPropertyDescriptor)
				{
					IORPropertyDescriptor orPropDescr = (IORPropertyDescriptor)descriptor;
					IBaseElement propValue = orPropDescr.GetValue as IBaseElement;
					if (propValue != null)
					{
						if (propValue is IPackageableElement)
						{
							IPackageableElement pkgElement = (IPackageableElement)propValue;
							if (!referencedElements.Contains(pkgElement))
							{
								referencedElements.Add(pkgElement);
								AddReferencedElements(pkgElement, ref referencedElements);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// "Comp" becomes "Comp.arxml". The test is case-sensitive, so "Comp.ARXML" becomes
		/// "Comp.ARXML.arxml".
		/// </summary>
		private static string ComplementFilename(string filename)
		{
            if (filename.EndsWith(".arxml"))
			{
				return filename;
			}
			else
			{
				return filename + ".arxml";
			}
		}

		internal static string ExtractFilename(string filename)
		{
            return new FileInfo(filename.Replace(Uri.UriSchemeFile + Uri.SchemeDelimiter + "/", string.Empty)).Name;
		}

	}
}
