/*
 * Finds file names that occur more than once across a list of container groups, as candidates for
 * shared files. Names are compared by bare file name with case, regardless of folder or group. Two
 * optional callbacks report progress: one call with the group count, then one step per finished
 * group.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
    public class SharedVEcuFileDefinitionActor
    {
        #region Fields .........
        private List<ContainerGroup> files;

        private readonly ProcessStepMarker processStepMarker;
        private readonly ProcessSetFunction processSetFunction;
        #endregion

        #region Constructors.......
        /// <summary>
        /// Leaves both callbacks null, so FindSharedFileCandidates reports no progress.
        /// </summary>
        public SharedVEcuFileDefinitionActor(List<ContainerGroup> files)
        {
            this.files = files;
        }
        public SharedVEcuFileDefinitionActor(List<ContainerGroup> files, ProcessStepMarker processStepMarker, ProcessSetFunction processSetFunction)
        {
            this.files = files;
            this.processStepMarker = processStepMarker;
            this.processSetFunction = processSetFunction;
        }
        #endregion

        #region Methods ...........
        public List<string> FindSharedFileCandidates()
        {
            List<string> resultList = new List<string>();
            List<string> usedFiles = new List<string>();
            if (processSetFunction != null)
            {
                processSetFunction(files.Count);
            }

            foreach (var file in files)
            {
                foreach (var catalogFile in file.Fullfilenames)
                {
                    FileInfo info = new FileInfo(catalogFile.Fullname);
                    if (!usedFiles.Contains(info.Name))
                    {
                        // file is not used, store name in list for further compare
                        usedFiles.Add(info.Name);
                    }
                    else
                    {
                        // A name is added once for each repeat after its first sighting, so a name
                        // seen three times appears twice in the result.
                        resultList.Add(info.Name);
                    }
                }
                if (processStepMarker != null)
                {
                    processStepMarker();
                }
            }
            return resultList;
        }
        #endregion
    }
}
