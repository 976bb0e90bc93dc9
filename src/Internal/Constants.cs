namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
	/// <summary>
	/// Extensions include the leading dot, so they can be compared directly with Path.GetExtension
	/// results.
	/// </summary>
	internal static class Constants
	{
    /// <summary>
    /// File extension of AUTOSAR files
    /// </summary>
    public const string AUTOSAR_FILE_EXTENSION = ".arxml";

    /// <summary>
    /// File extension of containerset files
    /// </summary>
    public const string CONTAINERSET_FILE_EXTENSION = ".cts";

    /// <summary>
    /// File extension of catalog files
    /// </summary>
    public const string CATALOG_FILE_EXTENSION = ".ctlg";

    /// <summary>
    /// Default filename of standard containers
    /// </summary>
    public const string DEFAULT_FILENAME = "Default";

    /// <summary>
    /// Name of category for container object type specific meta data
    /// </summary>
    public const string METADATA_CATEGORY = "MetaData";
	}
}
