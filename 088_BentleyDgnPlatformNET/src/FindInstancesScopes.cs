using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;

/// <summary>
/// Scope that searches for instances within a model.
/// </summary>
internal partial class ModelFindInstancesScope : FindInstancesScope
    {
    /// <summary>
    /// The model reference is kept as given and File reads through it on each access.
    /// </summary>
    internal DgnModelRef m_modelRef;

    internal ModelFindInstancesScope (DgnModelRef modelRef, FindInstancesScopeOption option) : base (option)
        {
        m_modelRef = modelRef;
        }

    /// <summary>
    /// The file that holds the model.
    /// </summary>
    public override DgnFile File {get {return m_modelRef.GetDgnFile ();}}
    }

/// <summary>
/// Scope that searches for instances on a single element.
/// </summary>
internal partial class ElementFindInstancesScope : FindInstancesScope
    {
    internal Element m_element;

    internal ElementFindInstancesScope (Element element, FindInstancesScopeOption option) : base (option)
        {
        m_element = element;
        }

    /// <summary>
    /// The file that holds the element.
    /// </summary>
    public override DgnFile File {get {return m_element.DgnModelRef.GetDgnFile ();}}
    }

/// <summary>
/// Scope that searches for instances visible in a viewport.
/// </summary>
internal partial class ViewportFindInstancesScope : FindInstancesScope
    {
    internal Viewport m_viewport;

    internal ViewportFindInstancesScope (Viewport vp, FindInstancesScopeOption option) : base (option)
        {
        m_viewport = vp;
        }

    /// <summary>
    /// The file that holds the root model of the viewport.
    /// </summary>
    public override DgnFile File {get {return m_viewport.GetRootModel ().GetDgnFile ();}}
    }

/// <summary>
/// Scope that searches for instances in the files found on a path.
/// </summary>
internal partial class PathBasedFindInstancesScope : FindInstancesScope
    {
    internal string m_path;
    internal DgnFile m_hostFile;
    internal bool m_recursive;

    internal PathBasedFindInstancesScope (string path, FindInstancesScopeOption opt, DgnFile hostFile, bool recursive) : base (opt)
        {
        m_path = path;
        m_hostFile = hostFile;
        m_recursive = recursive;
        }

    /// <summary>
    /// The host file of the search.
    /// </summary>
    public override DgnFile File {get {return m_hostFile;}}
    }

/// <summary>
/// Scope that searches for instances of a specific model in a file.
/// </summary>
internal partial class ModelSpecificFileFindInstancesScope : FindInstancesScope
    {
    internal DgnFile m_dgnfile;
    internal DgnModelRef m_model;

    internal ModelSpecificFileFindInstancesScope (DgnFile dgnfile, DgnModelRef model, FindInstancesScopeOption option) : base (option)
        {
        m_dgnfile = dgnfile;
        m_model = model;
        }

    /// <summary>
    /// The file to search.
    /// </summary>
    public override DgnFile File {get {return m_dgnfile;}}
    }

/// <summary>
/// Scope that searches for instances in all attachments reachable from a root model.
/// </summary>
internal partial class ReachableAttachmentsScope : FindInstancesScope
    {
    internal ReachableModelRefOptions m_options;
    /// <summary>
    /// No constructor assigns these fields here, so File needs m_root set before use.
    /// </summary>
    internal DgnModelRef m_root;

    /// <summary>
    /// The file that holds the root model.
    /// </summary>
    public override DgnFile File {get {return m_root.GetDgnFile ();}}
    }
