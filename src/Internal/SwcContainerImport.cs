/*
 * Imports the AUTOSAR files of a container catalog into a project. Each incoming file is matched
 * by name against the project's file entries. A name with no entry gets a new relative entry,
 * while a name that matches several entries stops the import before the serializer runs.
 * FindComponent locates the project component whose UUID equals the catalog's S value, which is
 * the identifier the export side writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using torneTec.SystemDesk.Components.ContainerManagement.Messages;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Entities.AUTOSAR403.AutosarTopLevelStructure;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.EntityFoundation;
using System.IO;
using torneTec.SystemDesk.Core;





namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
	internal class SwcContainerImport        
	{     
		
		private readonly IProject  project;
		private readonly Catalog  catalogToImport;
		private readonly string localContainerSet;
		private readonly string catalogToImportFilePath;
		private readonly ContainerManagementPart containerManagementPart;

        
        public SwcContainerImport(Catalog catalogToImport, string catalogToImportFilePath, string localContainerSet, ContainerManagementPart containerManagementPart, IProject project)
		{            
            this.project = project;
			this.catalogToImport = catalogToImport;
			this.localContainerSet = localContainerSet;
			this.catalogToImportFilePath = catalogToImportFilePath;
			this.containerManagementPart = containerManagementPart;
		}

		/// <summary>
		///	Returns the imported catalog.
		/// </summary>
		public Catalog CatalogToImport
		{
			get
			{
				return catalogToImport;
			}
		}

		/// <summary>
		///	Returns the path of the local container set (.cts) file of the project.
		/// </summary>
		public string LocalContainerSet
		{
			get
			{
				return localContainerSet;
			}
		}

		/// <summary>
		///	Returns the path of the imported catalog (.ctlg) file.
		/// </summary>
		public string CatalogToImportFilePath
		{
			get
			{
				return catalogToImportFilePath;
			}
		}



		public bool ImportAutosarFiles(IList<string> files)
		{
            // FindComponent returns null when no component's UUID matches the catalog.
            return ImportAutosarFiles(files, FindComponent());

		}

        public bool ImportAutosarFiles(IList<string> files, ISwComponentType component)
        {
			bool containsMultipleOccurence = false;
            List<IARFile> elementsToBeImported = new List<IARFile>();
			CreateMissingFileAssignmentsMessage createFileAssignmentsMessage = new CreateMissingFileAssignmentsMessage();

			foreach (string file in files)
			{
				int containsFile = 0;
				bool found = false;
				foreach (IARFile arfile in project.ArFiles.ToList<IARFile>())
				{
					if (arfile.Uri.Value != null)
					{
						// For example, "C:\in\Comp.arxml" matches the entry "pkg/Comp.arxml" by
						// suffix and "comp.arxml" by case-insensitive equality. It does not match
						// "pkg/comp.arxml", because the suffix test is case-sensitive.
						if (arfile.Uri.Value.OriginalString.EndsWith("/" + new FileInfo(file).Name) || string.Compare(arfile.Uri.Value.OriginalString.ToLower(), new FileInfo(file).Name.ToLower()) == 0)
						{
							containsFile++;
							found = true;
                            elementsToBeImported.Add(arfile);
						}
					}
				}
				if (!found)
				{
					// The new entry holds only the bare name, such as "Comp.arxml", so the
					// serializer has a target for this file. It is reported as a child of the info
					// message.
					IARFile elementToAdd = project.ArFiles.AddNew();
					elementToAdd.Uri.Set(new Uri((new FileInfo(file).Name), UriKind.Relative));
                    elementsToBeImported.Add(elementToAdd);
                    createFileAssignmentsMessage.AddChild(new CreateMissingFileAssignmentMessage((new FileInfo(file).Name)));
                }
                else if (containsFile > 1)
                {
                    containsMultipleOccurence = true;
                    createFileAssignmentsMessage.AddChild(new MultipleFilenameDefinitionMessage(new FileInfo(file).Name));
                }
			}

            // The info message is submitted only when it has children.
            if (createFileAssignmentsMessage.ChildMessages.Count() > 0)
            {
                createFileAssignmentsMessage.Submit();
            }

            if (containsMultipleOccurence)
            {
                // Returns without importing anything, but entries created in the loop above stay
                // in the project.
                return false;
            }

            // Passes all incoming files together with the matched or newly created entries.
            return containerManagementPart.RpAutosarSerializer.ImportElements(files.ToArray<string>(), null, false, true, true, elementsToBeImported.ToArray());
        }

		private ISwComponentType FindComponent()
		{
			ISwComponentType foundComponent = null;
			foreach (IARPackage package in project.RootAUTOSAR.Value.ArPackages)
			{
				FindComponent(package, ref foundComponent);
			}
            return foundComponent;
		}

		/// <summary>
		/// Searches every nested package. If several components match, the last one visited is
		/// kept.
		/// </summary>
		private void FindComponent(IARPackage package, ref ISwComponentType result)
		{
			foreach (IPackageableElement element in package.Elements)
			{
				if (element is ISwComponentType
					&& element.Uuid.Value != null
                    && element.Uuid.Value.CompareTo(catalogToImport.S) == 0)
				{
					result = (ISwComponentType)element;
				}
			}
            
            foreach (IARPackage innerPackage in package.ArPackages)
			{
				FindComponent(innerPackage, ref result);
			}
		}
	}
}
