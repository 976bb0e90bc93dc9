using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.SoftwareSystems.CalMeas;
using torneTec.SystemDesk.Entities.SoftwareSystems.Datatype;
using torneTec.SystemDesk.Entities.SoftwareSystems.InterfaceElements;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
  /// <summary>
  /// This class is used to find all elements - recursively - reachable from a given BaseElement.
  /// The given BaseElement may be null.
  /// </summary>
  class ElementFinder
  {
    #region Fields

    private BaseElement _originBaseElement;
    private HashSet<IBaseElement> _elements;
    private HashSet<PackageGroup> _packageGroups;
    private HashSet<IBaseElement> _newElements;
    private HashSet<PackageGroup> _newPackageGroups;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public ElementFinder()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Getter/Setter for the origin BaseElement. The origin represents the starting point. 
    /// If none or null is set, there will be no elements.
    /// </summary>
    public BaseElement OriginBaseElement
    {
      get { return _originBaseElement; }
      set
      {
        // Uses the lazy getters so the sets exist before clearing, even on first assignment.
        Elements.Clear();
        PackageGroups.Clear();
        NewElements.Clear();
        NewPackageGroups.Clear();
        _originBaseElement = value;
      }
    }

    /// <summary>
    /// Getter for the found BaseElements
    /// </summary>
    public ICollection<IBaseElement> Elements
    {
      get
      {
        if (_elements == null)
        {
          _elements = new HashSet<IBaseElement>();
        }
        return  _elements;
      }
    }

    /// <summary>
    /// Getter for the found PackageGroups
    /// </summary>
    public ICollection<PackageGroup> PackageGroups
    {
      get
      {
        if (_packageGroups == null)
        {
          _packageGroups = new HashSet<PackageGroup>();
        }
        return _packageGroups;
      }
    }
    
    private HashSet<IBaseElement> NewElements
    {
      get
      {
        if (_newElements == null)
        {
          _newElements = new HashSet<IBaseElement>();
        }
        return _newElements;
      }
    }

    private HashSet<PackageGroup> NewPackageGroups
    {
      get
      {
        if (_newPackageGroups == null)
        {
          _newPackageGroups = new HashSet<PackageGroup>();
        }
        return _newPackageGroups;
      }
    }

    #endregion Properties

    #region Public methods

    /// <summary>
    /// Starts the search with the given BaseElement as Origin. If the origin element is null, nothing will be found.
    /// So this method clears all Elements and PackageGroups and adds the origin (element or packageGroup) to the list 'NewElements'.
    /// It iterates over the list of NewElements and adds them to the list of Elements. During the iteration
    /// the elements referenced by this element will be added to 'NewElements' if the are not in 'Elements'. This works recursively
    /// till the list of NewElements is empty.
    /// </summary>
    /// <param name="originBaseElement">the origin element to search from. May be null.</param>
    public void Find(BaseElement originBaseElement)
    {
      // Going through the property setter clears all result and pending sets, so a second call
      // never mixes with results of the previous search.
      OriginBaseElement = originBaseElement;
      if (originBaseElement == null)
      {
        return;
      }
      
      NewElements.Add(OriginBaseElement);

      // The search ends because Elements and PackageGroups only grow and every queued element or
      // group is checked against them first, so each is expanded at most once.
      while (NewElements.Count > 0 || NewPackageGroups.Count > 0)
      {
        // Expanding a group only queues its members; they are processed by the inner loop, which
        // may queue further groups, so the outer loop repeats until neither set has pending
        // entries.
        foreach (PackageGroup packageGroup in NewPackageGroups)
        {
          foreach (IBaseElement iBaseElement in packageGroup.PackageElements)
          {
            if (!Elements.Contains(iBaseElement) && !NewElements.Contains(iBaseElement))
            {
              NewElements.Add(iBaseElement);
            }
          }
          PackageGroups.Add(packageGroup);
        }
        // Cleared only after the foreach, because changing a HashSet while enumerating it throws
        // InvalidOperationException.
        NewPackageGroups.Clear();
        while (NewElements.Count > 0)
        {
          // HashSet has no stable order, so First() picks an arbitrary pending element; the search
          // does not depend on visiting order, only on draining the set.
          IBaseElement iBaseElement = NewElements.First();
          ObjectReference objectReference = iBaseElement as ObjectReference;
          if (objectReference != null)
          {
            if (objectReference.CheckGetTarget())
            {
              IBaseElement iBaseElementTarget = objectReference.Target;
              if (iBaseElementTarget != null && !Elements.Contains(iBaseElementTarget) && !NewElements.Contains(iBaseElementTarget))
              {
                // A PackageGroup target is not queued as an element; it reaches the search through
                // GetPackageGroupOfElement below and is expanded in the outer loop.
                if (!(iBaseElementTarget is PackageGroup))
                {
                  NewElements.Add(iBaseElementTarget);
                }
                PackageGroup packageGroupOfElement = GetPackageGroupOfElement(iBaseElementTarget);
                if (packageGroupOfElement != null && !PackageGroups.Contains(packageGroupOfElement) && !NewPackageGroups.Contains(packageGroupOfElement))
                {
                  NewPackageGroups.Add(packageGroupOfElement);
                }
              }
            }
            // An ObjectReference is never added to Elements itself; only its target and the
            // target's group are followed, and the reference is dropped here.
            NewElements.Remove(iBaseElement);
            continue;
          }
          else
          {
            // Owned entities are queued even if already in Elements; such duplicates are harmless
            // because Elements is a set, but they are walked again.
            foreach (IBaseElement item in iBaseElement.OwnedEntities)
            {
              if (item != null && !NewElements.Contains(item))
              {
                NewElements.Add(item);
              }
            }
            HandleSpecialReferenceProperties(iBaseElement);
            // Elements is a HashSet, so this check only avoids a redundant Add.
            if (!Elements.Contains(iBaseElement))
            {
              Elements.Add(iBaseElement);
            }
            NewElements.Remove(iBaseElement);
          }
        }
      }
    }

    #endregion Public methods

    #region PrivateMethods

    /// <summary>
    /// Some elements has reference elements as properties. These references are not part of the container, because
    /// they are not owned by the element where the reference is set. This method goes over some known cases and find
    /// these references and adds them to the list of NewElements.
    /// </summary>
    /// <param name="element">the element to inspect</param>
    private void HandleSpecialReferenceProperties(IBaseElement element)
    {
      string autosarPath = null;
      if (element is CalibrationElement)
      {
        if ((element as CalibrationElement).CalibrationArray != null)
        {
          autosarPath = (element as CalibrationElement).CalibrationArray.BareRecordLayoutReference;
        }
      }
      else if (element is IBCalibrationParameter)
      {
        if ((element as IBCalibrationParameter).CalibrationArray != null)
        {
          autosarPath = (element as IBCalibrationParameter).CalibrationArray.BareRecordLayoutReference;
        }
      }
      else if (element is DataType)
      {
        autosarPath = (element as DataType).AutosarArrayElementType;
      }

      if (String.IsNullOrEmpty(autosarPath))
      {
        return;
      }

      // Paths are resolved from the root package of the element's own project, so targets in other
      // projects are never found.
      Package originRootPackage = element.GetProject().RootPackage;
      if (originRootPackage == null)
      {
        return;
      }

      IBaseElement target = GetTargetOfAutosarPath(autosarPath, originRootPackage);

      if (target != null && !Elements.Contains(target))
      {
        // An already found target is not queued again, so targets that refer to each other
        // end the search.
        NewElements.Add(target);
      }
    }

  /// <summary>
  /// Goes over the given path and finds the element specified by the path. The path is a relative path
  /// to the RootPackage. This method only delivers elements contained in PackageGroups. If no matching element
  /// could be found, null will be returned.
  /// </summary>
  /// <param name="autosarPath">The autosar path, i.e. "/Asap3Packages/CalibrationRecord1"</param>
  /// <param name="rootPackage">From this root package the elements will be found. Only elements in a group are reachable.</param>
  /// <returns>the found element or null</returns>
  public static IBaseElement GetTargetOfAutosarPath(string autosarPath, Package rootPackage)
    {
    // A lone "/" would leave a single empty part, which could only match an element with an empty
    // name.
    if (String.IsNullOrEmpty(autosarPath) || autosarPath == "/")
      {
      return null;
      }

    // split the autosar path "/Root/Entity" into its parts
    string[] parts;
    if (autosarPath.StartsWith("/"))
    {
      // here the first empty string will be removed by starting the split from index = 1
      parts = autosarPath.Substring(1).Split('/');
    }
    else
    {
      parts = autosarPath.Split('/');
    }

    // All parts but the last name sub-packages; e.g. "/A/B/Rec" gives parts {"A","B","Rec"}, walks
    // A then B, and looks up "Rec" in B's groups.
    int packageCount = parts.Length - 1;
    for (int i = 0; i < packageCount; i++)
    {
      // rootPackage is reassigned on each match, so each step searches the sub-packages of the
      // package found one level up.
      Package root = rootPackage;
      bool hasMatchingSubPackage = false;
      foreach (Package subPackage in root.SubPackages)
      {
        if (subPackage.Name == parts[i])
        {
          rootPackage = subPackage;
          hasMatchingSubPackage = true;
          break;
        }
      }
      if (!hasMatchingSubPackage)
      {
        return null;
      }
    }

    // With a single part, e.g. "Rec", no sub-package is walked and the name is looked up in the
    // groups of the given root package.
    string lastPart = parts[parts.Length - 1];
    foreach (PackageGroup packageGroup in rootPackage.Groups)
    {
      foreach (IBaseElement iBaseElement in packageGroup.PackageElements)
      {
        // Elements without a name can never match; the first match across groups wins, so equal
        // names in several groups resolve to the earliest one.
        if (iBaseElement is INamedEntity)
        {
          if ((iBaseElement as INamedEntity).Name == lastPart)
          {
            return iBaseElement;
          }
        }
      }
    }
    return null;
  }

    /// <summary>
    /// Finds the PackageGroup of an element, i.e. its parent. The element maybe be null. 
    /// The deepest element, which has a PackageGroup, will be returned. 
    /// If no PackageGroup could be found then null will be returned.
    /// </summary>
    /// <param name="element">the element to inspect</param>
    /// <returns>the found PackageGroup or null</returns>
    public static PackageGroup GetPackageGroupOfElement(IBaseElement element)
    {
      // A PackageGroup passed in is its own group, so reference targets that are groups are
      // handled by the same call.
      if (element is PackageGroup)
      {
        return element as PackageGroup;
      }
      // Walks up the Owner chain and returns the first group met, i.e. the one nearest to the
      // element; it stops at the first owner that is not an IPackageElement.
      for (IPackageElement packageElement = element as IPackageElement; packageElement != null; packageElement = packageElement.Owner as IPackageElement)
      {
        if (packageElement.PackageGroup != null)
        {
          return packageElement.PackageGroup;
        }
      }
      return null;
    }

    #endregion PrivateMethods
  }
}
