namespace PublishDgn.Interfaces.Transformation
    {
    /// <summary>
    /// The helper of a transformation workflow; the publish add-in holds one when a workflow is installed, and
    /// offers its transformations (and keeps its settings in the user preferences folder) only then.
    /// </summary>
    public interface IWorkFlowHelperInterface
        {
        }
    }
