using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.PluginBuilder
  {
  /// <summary>
  ///   The context in which to apply ECPolicyAssertions
  /// </summary>
  public sealed class ECPolicyContext
    {
    /// <summary>
    /// Only this assembly creates contexts; only the fields relevant to the request level are set,
    /// and the rest stay null.
    /// </summary>
    internal ECPolicyContext ()
      {
      }

    /// <summary>
    /// The repository identifier to be used
    /// </summary>
    public RepositoryIdentifier RepositoryIdentifier { get; internal set; }

    /// <summary>
    /// The RepositoryConnection
    /// </summary>
    public RepositoryConnection RepositoryConnection { get; internal set; }

    /// <summary>
    /// The ECClass instance 
    /// </summary>
    public IECClass ECClass { get; internal set; }

    /// <summary>
    /// The ECInstance
    /// </summary>
    public IECInstance ECInstance { get; internal set; }

    /// <summary>
    /// The ECTypedKey
    /// </summary>
    public ECTypedKey ECTypedKey { get; internal set; }
    /// <summary>
    /// Gets or sets the extended Parameters
    /// </summary>
    public IExtendedParameters ExtendedParameters { get; internal set; }
    }
  }
