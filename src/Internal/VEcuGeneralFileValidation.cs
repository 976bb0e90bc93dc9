/*
 * Checks a list of container groups for code files that share a file name across different paths,
 * and can report progress while it does so. ValidateMultipleCodeFiles first gathers the distinct
 * full paths, each owned by the first group that lists it. It passes their count to the
 * set-function delegate, then visits each path, keeping the first path for each file name and
 * comparing later ones by byte content. Differing or missing content submits a
 * SameFilenamesForsSeveralCodefilesDetected message, and every repeated name sets ErrorDetected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.SystemDesk.Components.ContainerManagement.Messages;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
    /// <summary>
    /// Called once per distinct path visited, so the number of calls equals the count given earlier
    /// to ProcessSetFunction.
    /// </summary>
    public delegate void ProcessStepMarker();

    /// <summary>
    /// Receives the number of distinct code file paths before any file is read.
    /// </summary>
    public delegate void ProcessSetFunction(int value);

    public class VEcuGeneralFileValidation
    {
        private List<ContainerGroup> files;

        /// <summary>
        /// Only ever set to true, so calling Validate again on the same instance keeps an earlier
        /// result.
        /// </summary>
        private bool errorDetected;

        private readonly ProcessStepMarker processStepMarker;

        private readonly ProcessSetFunction processSetFunction;

        /// <summary>
        /// Leaves both progress delegates null, so validation runs without progress reporting.
        /// </summary>
        public VEcuGeneralFileValidation(List<ContainerGroup> files)
        {
            this.files = files;
            errorDetected = false;
        }

        public VEcuGeneralFileValidation(List<ContainerGroup> files, ProcessStepMarker processStepMarker, ProcessSetFunction processSetFunction)
        {
            this.files = files;
            errorDetected = false;
            this.processStepMarker = processStepMarker;
            this.processSetFunction = processSetFunction;
        }

        public bool ErrorDetected
        {
            get { return errorDetected; }
        }

        public void Validate()
        {
            ValidateMultipleCodeFiles();
        }

        public void ValidateMultipleCodeFiles()
        {
            int numberOfFilesToCheck = 0;

            var codefilePaths = new List<string>();
            var ownerNames = new List<string>();

            // A path listed by several groups is counted once and owned by the first group in list
            // order; codefilePaths and ownerNames stay index-aligned.
            foreach (ContainerGroup group in files)
            {
                foreach (ContainerFile filePath in group.Fullfilenames)
                {
                    if (!codefilePaths.Contains(filePath.Fullname))
                    {
                        codefilePaths.Add(filePath.Fullname);
                        ownerNames.Add(group.Name);
                        numberOfFilesToCheck++;
                    }
                }
            }

            if (processSetFunction != null)
            {
                processSetFunction(numberOfFilesToCheck);
            }

            var filenames = new List<string>();
            var ownerOfFiles = new List<string>();
            var contents = new List<byte[]>();

            for (int i = 0; i < codefilePaths.Count; i++)
            {
                var currentFile = new FileInfo(codefilePaths[i]);

                // The lists filenames, ownerOfFiles and contents stay index-aligned; one entry
                // per distinct file name, from its first path.
                if (!filenames.Contains(currentFile.Name))
                {
                    filenames.Add(currentFile.Name);
                    ownerOfFiles.Add(ownerNames[i]);

                    if (currentFile.Exists)
                    {
                        contents.Add(File.ReadAllBytes(currentFile.FullName));
                    }
                    else
                    {
                        // Marker for missing file.
                        contents.Add(null);
                    }
                }
                else
                {
                    //first owner with the same filename.
                    string firstOwner = "";
                    bool foundsame = false;

                    // Since filenames holds each name once, at most one j matches, so the current
                    // file is read at most once here.
                    for (int j = 0; j < filenames.Count; j++)
                    {
                        if (filenames[j].CompareTo(currentFile.Name) == 0)
                        {
                            firstOwner = ownerOfFiles[j];

                            // A missing file on either side, or differing bytes, leaves foundsame
                            // false; for example, x.c under group G2 differing from x.c under G1
                            // reports (x.c, G2, G1).
                            if (currentFile.Exists && contents[j] != null && contents[j].SequenceEqual(File.ReadAllBytes(currentFile.FullName)))
                            {
                                foundsame = true;
                            }
                        }
                    }

                    if (!foundsame)
                    {
                        new SameFilenamesForsSeveralCodefilesDetected(currentFile.Name, ownerNames[i], firstOwner).Submit();
                    }

                    // Set even when identical content suppressed the message.
                    errorDetected = true;
                }

                if (processStepMarker != null)
                {
                    processStepMarker();
                }
            }
        }
    }
}
