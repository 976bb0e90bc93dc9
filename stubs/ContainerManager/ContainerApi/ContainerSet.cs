// Replacement of the container manager library (ContainerApi.ContainerSet.V1): container set model,
// read from and written to .cts files by ContainerApi.Internal.ContainerFiles.
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1
{
    /// <summary>The containers of a project or a delivery.</summary>
    [XmlRoot("ContainerSet")]
    public class ContainerSet
    {
        [XmlElement("Container")]
        public List<Container> Containers { get; set; } = new List<Container>();
    }

    /// <summary>A container: the element it holds and its catalog, relative to the set's folder.</summary>
    public class Container
    {
        public string ShortName { get; set; }

        public string Uuid { get; set; }

        public string AutosarPath { get; set; }

        public string SdId { get; set; }

        public string CatalogFile { get; set; }
    }
}
