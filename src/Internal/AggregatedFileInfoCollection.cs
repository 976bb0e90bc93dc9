using System;
using System.Collections.Generic;
using torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses;

namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
  /// <summary>
  /// Information core container manager adds to the <see cref="IPackageableElement"/>.  
  /// </summary>
  internal class AggregatedFileInfoCollection
  {
    /// <summary>
    /// This dictionary stores information core container manager needs for export and import. 
    /// </summary>
    readonly Dictionary<Uri, List<IPackageableElement>> dictionary;


    /// <summary>
    /// Initializes a new instance of the <see cref="AggregatedFileInfoCollection"/> class.
    /// </summary>
    public AggregatedFileInfoCollection()
    {
      this.dictionary = new Dictionary<Uri, List<IPackageableElement>>();
    }

    /// <summary>
    /// Returns the list of <see cref="IPackageableElement"/> stored for the given uri. If no list
    /// exists for that uri yet, an empty list is created, stored and returned.
    /// </summary>
    /// <param name="uri">The uri</param>
    /// <returns>The list of <see cref="IPackageableElement"/></returns>
    public List<IPackageableElement> CreateOrReturnElement(Uri uri)
    {
      // Each URI maps to one list shared by all callers, so elements added to the returned list
      // are stored without a second lookup.
      if (this.dictionary.ContainsKey(uri))
      {
        return this.dictionary[uri];
      }

      List<IPackageableElement> list = new List<IPackageableElement>();
      // Adding only after the ContainsKey check guarantees Add never throws for a duplicate key; a
      // null URI still throws ArgumentNullException.
      this.dictionary.Add(uri, list);
      return list;
    }

    /// <summary>
    /// Tries to get an IPackageableElement.
    /// </summary>
    /// <param name="uri">The URI.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    public bool TryGetPackageableElement(Uri uri, out List<IPackageableElement> result)
    {
      // On a miss result is null, not an empty list, and nothing is created.
      return this.dictionary.TryGetValue(uri, out result);
    }

    /// <summary>
    /// Clear the local dictionary object of the collection.
    /// </summary>
    public void Clear()
    {
      this.dictionary.Clear();
    }

    /// <summary>
    /// Generates the key list.
    /// </summary>
    /// <returns></returns>
    public List<Uri> GenerateKeyList()
    {
      // The keys are copied so callers may change the collection while walking the returned list.
      List<Uri> list = new List<Uri>();
      foreach (Uri uri in this.dictionary.Keys)
      {
        list.Add(uri);
      }

      return list;
    }
  }
}
