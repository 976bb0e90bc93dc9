/*
 * Runs three checks over an ECU configuration's module configurations and submits their findings
 * as children of one VEcuContainerExportBswModuleValidation message. Each check applies the same
 * prefix filter and returns its own message list. Validate appends the duplicates first, then the
 * missing package groups, then the name mismatches, and it submits the parent even when no
 * findings were added.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Components.ContainerManagement.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.Simulations.Utilities;
using System;

namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
    public class VEcuValidation
    {
        private readonly EcuConfiguration ecuConfiguration;

        public VEcuValidation(EcuConfiguration ecuConfiguration)
        {
            this.ecuConfiguration = ecuConfiguration;
        }

        /// <summary>
        /// Returns true only when some definition reference is used more than once; package group
        /// and naming findings are warnings and never change the result.
        /// </summary>
        public bool Validate()
        {
            var messages = new VEcuContainerExportBswModuleValidation();
            bool returnValue = false;
            foreach (RawMessage message in ValidateMultipleBswModules())
            {
                messages.AddChild(message);
                returnValue = true;  
            }
            foreach (RawMessage message in ValidateBswModulesMappedInNamespace())
            {
                messages.AddChild(message);  
            }
            foreach (RawMessage message in ValidateBswModulNames())
            {
                messages.AddChild(message);
            }
            messages.Submit();
            return returnValue;
        }

        /// <summary>
        /// The first module seen with a definition reference is accepted and each later one yields
        /// a MultipleBswModuleDefinition, so three modules sharing one reference give two messages;
        /// references match exactly, letter case included.
        /// </summary>
        private List<RawMessage> ValidateMultipleBswModules()
        {
            var definedReferenceNames = new List<string>();
            var messages = new List<RawMessage>();
            // Modules whose definition reference starts with "/tornetec_veos/", in any letter
            // case, are skipped by every check here.
            foreach (ModuleConfiguration moduleConfiguration in ecuConfiguration.GetModuleConfigurations("").Where(x => !x.DefinitionReference.ToLower().StartsWith("/tornetec_veos/")))
            {
                if (!definedReferenceNames.Contains(moduleConfiguration.DefinitionReference))
                {
                    definedReferenceNames.Add(moduleConfiguration.DefinitionReference);
                }
                else
                {
                    messages.Add(new MultipleBswModuleDefinition(moduleConfiguration.VisibleQualifiedName, MessageForwarder.EncodeParameterLinkInfo("entity", moduleConfiguration)));
                }
            }

            return messages;
        }

        /// <summary>
        /// Warns when the definition reference does not end with the module's name: a reference
        /// ending in "/Can" passes for name "Can" but yields NonStandardBswModuleName for name
        /// "Can1".
        /// </summary>
        private List<RawMessage> ValidateBswModulNames()
        {
            var messages = new List<RawMessage>();
            foreach (ModuleConfiguration moduleConfiguration in ecuConfiguration.GetModuleConfigurations("").Where(x => !x.DefinitionReference.ToLower().StartsWith("/tornetec_veos/")))
            {
                if(!moduleConfiguration.DefinitionReference.EndsWith(moduleConfiguration.Name))
                {
                    messages.Add(new NonStandardBswModuleName(moduleConfiguration.VisibleQualifiedName, MessageForwarder.EncodeParameterLinkInfo("entity", moduleConfiguration)));
                }
            }
            return messages;
        }

        /// <summary>
        /// Adds one warning for each non-skipped module whose PackageGroup is null.
        /// </summary>
        private List<RawMessage> ValidateBswModulesMappedInNamespace()
        {
            var messages = new List<RawMessage>();
            foreach (ModuleConfiguration moduleConfiguration in ecuConfiguration.GetModuleConfigurations("").Where(x => !x.DefinitionReference.ToLower().StartsWith("/tornetec_veos/")))
            {
                if (moduleConfiguration.PackageGroup == null)
                {
                    messages.Add(new BswModuleHasNoMappedPackageGroupMessage(moduleConfiguration.VisibleQualifiedName, MessageForwarder.EncodeParameterLinkInfo("entity", moduleConfiguration)));
                }
            }

            return messages;
        }
    }
}
