// Stand-in for the host's AUTOSAR serializer: reads and writes a plain subset of AUTOSAR XML
// (packages, elements with SHORT-NAME and UUID, their nested elements and references), the
// schema version taken from and written to the file's schemaLocation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.SystemDesk.Components.AutosarSerializer.ExportedTypes;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.Model;

namespace torneTec.SystemDesk.Components.AutosarSerializer.ExportedTypes
{
    public enum ArSchemas
    {
        NA,
        AR_4_0_3,
        AR_4_1_3,
        AR_4_2_2,
        AR_4_3_0
    }

    public interface IAutosarSerializer
    {
        /// <summary>
        /// Writes the elements, inside their packages, to the file in the given schema. The project
        /// and the four options of the host's serializer are not used by this stand-in.
        /// </summary>
        bool ExportElements(IProject project, IList<IPackageableElement> elements, string file, ArSchemas schema, bool optionA, bool optionB, bool optionC, bool optionD);

        /// <summary>
        /// Reads each file into the project of the AUTOSAR file at the same index: its elements are
        /// stored in that AUTOSAR file and replace the elements of the same AUTOSAR path.
        /// </summary>
        bool ImportElements(string[] files, IProject project, bool optionA, bool optionB, bool optionC, IARFile[] targetFiles);

        ArSchemas RecognizeFileSchema(string file);

        /// <summary>Parses a version such as "4.0.3".</summary>
        ArSchemas ParseSchemaString(string version);

        IEnumerable<ArSchemas> GetSupportedExportSchemas();
    }
}

namespace torneTec.SystemDesk.Components.AutosarSerializer
{
    public class AutosarSerializerService : IAutosarSerializer
    {
        private static readonly XNamespace Ar = "http://autosar.org/schema/r4.0";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        public bool ExportElements(IProject project, IList<IPackageableElement> elements, string file, ArSchemas schema, bool optionA, bool optionB, bool optionC, bool optionD)
        {
            if (!this.GetSupportedExportSchemas().Contains(schema))
            {
                return false;
            }

            var packages = new XElement(Ar + "AR-PACKAGES");
            var root = new XElement(Ar + "AUTOSAR",
                new XAttribute(XNamespace.Xmlns + "xsi", Xsi),
                new XAttribute(Xsi + "schemaLocation", Ar.NamespaceName + " AUTOSAR_" + Version(schema).Replace('.', '-') + ".xsd"),
                packages);
            foreach (var element in elements.Cast<PackageableElement>().Distinct())
            {
                PackageXml(packages, element.Package).Add(new XElement(element.Xml));
            }

            new XDocument(new XDeclaration("1.0", "UTF-8", null), root).Save(file);
            return true;
        }

        public bool ImportElements(string[] files, IProject project, bool optionA, bool optionB, bool optionC, IARFile[] targetFiles)
        {
            for (int i = 0; i < files.Length; i++)
            {
                var arFile = (ARFile)targetFiles[i];
                try
                {
                    var autosar = XDocument.Load(files[i]).Root;
                    ReadPackages(autosar, arFile.Project.Root, arFile);
                }
                catch (Exception e)
                {
                    var message = new ErrorMessage { ModuleName = "AutosarSerializer" };
                    message.AddParameter(files[i]);
                    message.AddParameter(e.Message);
                    message.Submit();
                    return false;
                }
            }

            return true;
        }

        public ArSchemas RecognizeFileSchema(string file)
        {
            try
            {
                var location = (string)XDocument.Load(file).Root.Attribute(Xsi + "schemaLocation") ?? string.Empty;
                var xsd = location.Split(' ').Last();
                return xsd.StartsWith("AUTOSAR_") ? this.ParseSchemaString(xsd.Substring(8).Replace(".xsd", string.Empty).Replace('-', '.')) : ArSchemas.NA;
            }
            catch (Exception)
            {
                return ArSchemas.NA;
            }
        }

        public ArSchemas ParseSchemaString(string version)
        {
            return this.GetSupportedExportSchemas().FirstOrDefault(s => Version(s) == version);
        }

        public IEnumerable<ArSchemas> GetSupportedExportSchemas()
        {
            return new[] { ArSchemas.AR_4_0_3, ArSchemas.AR_4_1_3, ArSchemas.AR_4_2_2, ArSchemas.AR_4_3_0 };
        }

        /// <summary>"AR_4_0_3" → "4.0.3".</summary>
        private static string Version(ArSchemas schema)
        {
            return schema.ToString().Substring(3).Replace('_', '.');
        }

        /// <summary>The ELEMENTS of the package's AR-PACKAGE under the given AR-PACKAGES, made where missing.</summary>
        private static XElement PackageXml(XElement arPackages, ARPackage package)
        {
            if (package.Parent.Parent != null)
            {
                var parentElements = PackageXml(arPackages, package.Parent);
                arPackages = parentElements.Parent.Element(Ar + "AR-PACKAGES");
                if (arPackages == null)
                {
                    arPackages = new XElement(Ar + "AR-PACKAGES");
                    parentElements.Parent.Add(arPackages);
                }
            }

            var xml = arPackages.Elements(Ar + "AR-PACKAGE").FirstOrDefault(p => (string)p.Element(Ar + "SHORT-NAME") == package.Name);
            if (xml == null)
            {
                xml = new XElement(Ar + "AR-PACKAGE", new XElement(Ar + "SHORT-NAME", package.Name), new XElement(Ar + "ELEMENTS"));
                arPackages.Add(xml);
            }

            return xml.Element(Ar + "ELEMENTS");
        }

        private static void ReadPackages(XElement parent, ARPackage package, ARFile arFile)
        {
            foreach (var arPackages in parent.Elements().Where(e => e.Name.LocalName == "AR-PACKAGES"))
            {
                foreach (var xml in arPackages.Elements().Where(e => e.Name.LocalName == "AR-PACKAGE"))
                {
                    var shortName = xml.Elements().First(e => e.Name.LocalName == "SHORT-NAME").Value;
                    var child = package.GetOrAddPackage(shortName);
                    foreach (var elements in xml.Elements().Where(e => e.Name.LocalName == "ELEMENTS"))
                    {
                        foreach (var element in elements.Elements())
                        {
                            arFile.Project.Add((PackageableElement)Identifiable.Create(element, null, arFile.Project, child), arFile);
                        }
                    }

                    ReadPackages(xml, child, arFile);
                }
            }
        }
    }
}
