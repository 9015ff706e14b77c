/*
 * Declares a one-method callback interface, with missing-XML-comment warnings suppressed around
 * it.
 */
using Bentley.Exceptions;
using Bentley.Plugins;

#pragma warning disable 1591
namespace Bentley.ECSystem.Extensibility
    {
    public interface IRefreshOnExtensionRegistration
        {
        void OnExtensionRegistered ();
        }
    }

#pragma warning restore
