using System.Windows.Forms;
using torneTec.SystemDesk.Entities.EntityFoundation;

namespace torneTec.SystemDesk.Components.ContainerManagement.Dialogs
{
  /// <summary>
  /// A form which takes the path of container file and sets it to the target file choosen by the user.
  /// The user can select the source file for a file assignment.
  /// </summary>
  public partial class CompareWithSystemDesk : Form
  {
    private string targetFile;

    /// <summary>
    /// Initializes a new instance of the <see cref="CompareWithSystemDesk"/> class.
    /// </summary>
    public CompareWithSystemDesk()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Gets or sets the container file which is compared.
    /// </summary>
    /// <value>The container file which is compared.</value>
    public string TargetFile
    {
      get { return targetFile; }
      set
      {
        targetFile = value;
        txtTargetFile.Text = value;
      }
    }

    /// <summary>
    /// Gets the selected AR file.
    /// </summary>
    /// <value>The selected AR file.</value>
    public IARFile SelectedArFile
    {
      get
      {
        // Only ArFileWrapper items are ever added to the list, so the cast holds; with no
        // selection SelectedItem is null and this throws NullReferenceException.
        return ((ArFileWrapper)comCompareWith.SelectedItem).ArFile;
      }
    }

    /// <summary>
    /// True if only one file is available for file assigment
    /// </summary>
    public bool DirectClose
    {
      get
      {
        // Exactly one candidate means the caller has nothing to choose and may skip showing the
        // dialog.
        return comCompareWith.Items.Count == 1;
      }
    }

    /// <summary>
    /// Loads the file assignments, using the selected project which has the same file name like the preselected file.
    /// </summary>
    /// <param name="project">The project with which the user is working with.</param>
    /// <param name="preselectedFilename">The name of the preselected file.</param>
    public void LoadFileAssignments(IProject project, string preselectedFilename)
    {
      // search for a file which compares with the preselected file
      foreach (IARFile file in project.ArFiles)
      {
        // Files without a URI are skipped, so they can neither be matched nor offered.
        if (file.Uri.Value != null)
        {
          // preselect the correct arxml
          if (file.Uri.Value.ToString().EndsWith(preselectedFilename) || file.Uri.Value.ToString().Equals(preselectedFilename.Replace("/", ""), System.StringComparison.OrdinalIgnoreCase))
          {
            // A match is either a URI ending with the given name, or the whole URI equal to the
            // name with every slash removed, ignoring case; the suffix test is case-sensitive.
            comCompareWith.Items.Add(new ArFileWrapper(file));
          }
        }
      }

      if (comCompareWith.Items.Count > 0)
      {
        // The first match is preselected so Compare works without the user touching the list.
        comCompareWith.SelectedIndex = 0;
      }
      else
      {
        // no arxml found - load them all
        LoadAllFileAssignments(project);
      }

      // Compare stays disabled only when the project has no file with a URI at all, even after the
      // fallback.
      btnCompare.Enabled = (comCompareWith.Items.Count != 0);
    }

    /// <summary>
    /// Loads all file assignments of the loaded <see cref="IProject"/>.
    /// </summary>
    /// <param name="project"> Project which is used to find the source file.</param>
    public void LoadAllFileAssignments(IProject project)
    {
      // Items are appended without clearing, so calling this after LoadFileAssignments found
      // matches would list them twice.
      foreach (IARFile file in project.ArFiles)
      {
        if (file.Uri.Value != null)
        {
          comCompareWith.Items.Add(new ArFileWrapper(file));
        }
      }

      if (comCompareWith.Items.Count > 0)
      {
        comCompareWith.SelectedIndex = 0;
      }
    }
  }

  /// <summary>
  /// Wraps a file so the combo box shows its URI through ToString.
  /// </summary>
  internal class ArFileWrapper
  {
    readonly IARFile arFile;

    public ArFileWrapper(IARFile arFile)
    {
      this.arFile = arFile;
    }

    public IARFile ArFile
    {
      get { return this.arFile; }
    }

    public override string ToString()
    {
      if (arFile != null && arFile.Uri.Value != null)
        return arFile.Uri.Value.ToString();

      // An empty string keeps a file without a URI from showing a null entry in the list.
      return string.Empty;
    }
  }
}
