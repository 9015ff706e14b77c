using System;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.Plugin
    {
    /// <summary>
    /// Manages the ECPluginId via an API similar to that of string.
    /// </summary>
    public interface IPluginIdManager
        {
        /// <summary>
        /// Gets or sets the string identifier for the plugin (cannot be <c>null</c> or empty, i.e. <c>""</c> or have the value <c>@"*"</c>).
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Obtains the logical display name for this plugin.
        /// </summary>
        /// <returns>The display label to use for this plugin.</returns>
        string DisplayLabel { get; }

        /// <summary>
        /// Obtains the image moniker for this plugin.
        /// </summary>
        /// <returns>The image moniker to use for this plugin.</returns>
        string ImageMoniker { get; }

        /// <summary>
        /// Returns whether or not the specified ECPluginIdentifier's ECPluginId matches the plugin's id.
        /// </summary>
        /// <param name="pluginIdentifier">The plugin identifier (cannot be <c>null</c>).</param>
        /// <returns><c>True</c> if the specified ECPluginIdentifier's ECPluginId matches the plugin's id.</returns>
        bool IsMatchingPluginId(ECPluginIdentifier pluginIdentifier);

        /// <summary>
        /// Returns whether or not the <paramref name="repositoryConnection"/> is handled by this <see cref="ECPlugin"/>.
        /// </summary>
        /// <param name="repositoryConnection">The repository connection to examine.</param>
        /// <returns><c>True</c> if the <see cref="RepositoryConnection.DataContext"/> represents an instance of this plugin.</returns>
        bool IsMatchingPluginId(RepositoryConnection repositoryConnection);

        /// <summary>
        /// Returns whether or not the specified ECPluginId matches the plugin's id.
        /// </summary>
        /// <param name="pluginId">The identifier to test.</param>
        /// <returns><c>True</c> if the specified ECPluginId matches the plugin's id.</returns>
        bool IsMatchingPluginId(string pluginId);

        /// <summary>
        /// Returns whether or not the specified <c>repositoryIdentifier</c> is handled by this ECPlugin.
        /// </summary>
        /// <param name="repositoryIdentifier">The repository identifier.</param>
        /// <returns>Whether or not the ECPlugin identifier within the repositoryIdentifier matches the one used by this <see cref="ECPlugin"/> instance.</returns>
        bool IsMatchingPluginId(RepositoryIdentifier repositoryIdentifier);

        /// <summary>
        /// Constructs an ECPluginIdentifier representing this plugin.
        /// </summary>
        /// <param name="session">The ECSession with which to work (cannot be <c>null</c>).</param>
        /// <returns>Newly constructed ECPluginIdentifier.</returns>
        ECPluginIdentifier CreatePluginIdentifier(ECSession session);

        /// <summary>
        /// Creates display label determined with help of the plugin using the specified context information capturing the current state
        /// of the platform at the time this member is invoked by the caller.
        /// </summary>
        /// <param name="session">The ECSession with which to work.</param>
        /// <returns>The display label.</returns>
        string CreateDisplayLabel(ECSession session);

        /// <summary>
        /// Creates image moniker determined with help of the plugin using the specified context information capturing the current state
        /// of the platform at the time this member is invoked by the caller.
        /// NOTE: This is a dependent operation which may be very expensive to perform only in order to discard the result, especially for classes and instances.
        /// </summary>
        /// <param name="session">The ECSession with which to work.</param>
        /// <returns>The image moniker.</returns>
        string CreateImageMoniker(ECSession session);
        }

    /// <summary>
    /// Provides basic, shared functionality for tasks that deal with ECPluginIds.
    /// </summary>
    public class PluginIdManager : IPluginIdManager
        {
        /// <inheritdoc/>
        public string Id { get; protected set; }

        /// <inheritdoc/>
        public string DisplayLabel { get; protected set; }

        /// <inheritdoc/>
        public string ImageMoniker { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginIdManager"/> class.
        /// </summary>
        /// <param name="pluginId">
        /// Plugin id that the manager represents. Should match the plugin id specified in the plugin manifest.
        /// </param>
        /// <param name="displayLabel">
        /// Optional plugin display label. If not supplied, the plugin id will be used to create the display label.
        /// </param>
        /// <param name="imageMoniker">Optional plugin image moniker.</param>
        public PluginIdManager(string pluginId, string displayLabel = null, string imageMoniker = null)
            {
            // Whitespace-only ids are rejected as well as null ones. Other values are not checked
            // here, including "*".
            ArgumentChecker.ThrowIfNullOrWhiteSpace(pluginId, "pluginId");

            Id = pluginId;

            // A blank label falls back to the id, so DisplayLabel is never blank after this
            // constructor.
            if (string.IsNullOrWhiteSpace(displayLabel))
                {
                DisplayLabel = pluginId;
                }
            else
                {
                DisplayLabel = displayLabel;
                }

            // A blank moniker leaves ImageMoniker null, and CreatePluginIdentifier then leaves the
            // identifier's moniker unset.
            if (!string.IsNullOrWhiteSpace(imageMoniker))
                ImageMoniker = imageMoniker;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginIdManager"/> class.
        /// Used by StaticPluginIdManager, which will use attributes on deriving
        /// classes to define the id, label, and image.
        /// </summary>
        protected PluginIdManager()
            {
            }

        /// <inheritdoc/>
        public virtual string CreateDisplayLabel(ECSession session)
            {
            return DisplayLabel;
            }

        /// <inheritdoc/>
        public virtual string CreateImageMoniker(ECSession session)
            {
            return ImageMoniker;
            }

        /// <inheritdoc/>
        public virtual bool IsMatchingPluginId(ECPluginIdentifier pluginIdentifier)
            {
            // A null identifier or a null id inside it means no match, and no exception is thrown.
            if (null == pluginIdentifier || null == pluginIdentifier.ECPluginID)
                {
                return false;
                }

            return IsMatchingPluginId(pluginIdentifier.ECPluginID);
            }

        /// <inheritdoc/>
        public bool IsMatchingPluginId(RepositoryConnection repositoryConnection)
            {
            if (null == repositoryConnection)
                return false;

            return IsMatchingPluginId(repositoryConnection.RepositoryIdentifier);
            }

        /// <inheritdoc/>
        public bool IsMatchingPluginId(string pluginId)
            {
            // Ordinal and case-sensitive, matching ECPlugin.IsMatchingPluginId.
            return string.Equals(Id, pluginId, StringComparison.Ordinal);
            }

        /// <inheritdoc/>
        public bool IsMatchingPluginId(RepositoryIdentifier repositoryIdentifier)
            {
            if (null == repositoryIdentifier)
                return false;

            return IsMatchingPluginId(repositoryIdentifier.ECPluginID);
            }

        /// <inheritdoc/>
        public ECPluginIdentifier CreatePluginIdentifier(ECSession session)
            {
            // The virtual Create methods run once per call, so overrides can give labels or
            // monikers that depend on the session.
            ECPluginIdentifier pluginIdentifier = new ECPluginIdentifier(Id, CreateDisplayLabel(session));
            string imageMoniker = CreateImageMoniker(session); // Dependent property
            // The cast to object forces a reference comparison. Only null is skipped, and an empty
            // moniker is still assigned.
            if (null != (object)imageMoniker)
                pluginIdentifier.ImageMoniker = imageMoniker;
            return pluginIdentifier;
            }
        }

    /// <summary>
    /// Provides basic, shared functionality for tasks that deal with ECPluginIds.
    /// This signature is used for static plugin IDs. The plugin id values are attached
    /// via an attribute applied to the plugin.
    /// </summary>
    /// <typeparam name="TSignatureType">Identifies the plugin. Usually the plugin.</typeparam>
    public abstract class StaticPluginIdManager<TSignatureType> : PluginIdManager where TSignatureType : StaticPluginIdManager<TSignatureType>, new()
        {
        /// <summary>
        /// Gets the plugin id.
        /// </summary>
        public static TSignatureType Instance
            {
            get { return s_pluginId.Value; }
            }

        /// <summary>
        /// PublicationOnly lets racing threads each build an instance, but all callers get the one
        /// that is published first. The TSignatureType constructor may therefore run more than once
        /// and must have no side effects.
        /// </summary>
        private static Lazy<TSignatureType> s_pluginId = new Lazy<TSignatureType>(System.Threading.LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Initializes a new instance of the <see cref="StaticPluginIdManager{TSignatureType}"/> class.
        /// </summary>
        protected StaticPluginIdManager()
            {
            // The attribute is read from the concrete TSignatureType, not from
            // StaticPluginIdManager, so it must be placed on the deriving class.
            var attribute = Attribute.GetCustomAttribute(typeof(TSignatureType), typeof(PluginIdAttribute)) as PluginIdAttribute;

            if (null != attribute)
                {
                Id = attribute.Id;
                DisplayLabel = attribute.DisplayLabel;
                ImageMoniker = attribute.ImageMoniker;
                }
            else
                {
                // Without the attribute the namespace becomes the id. A type in the global
                // namespace gets a null Id here, and the assignment below then makes DisplayLabel
                // null as well.
                Id = typeof(TSignatureType).Namespace;
                }

            // Covers an attribute that has no DisplayLabel, so the label falls back to the id.
            if (string.IsNullOrWhiteSpace(DisplayLabel))
                DisplayLabel = Id;
            }
        }

    /// <summary>
    /// Provides necessary information to construct an StaticPluginIdManager.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginIdAttribute : Attribute
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginIdAttribute"/> class.
        /// </summary>
        /// <param name="id">Identifier for the plugin.</param>
        public PluginIdAttribute(string id)
            {
            // The id is required, while ImageMoniker and DisplayLabel are optional named
            // properties.
            ArgumentChecker.ThrowIfNullOrWhiteSpace(id, "id");

            Id = id;
            }

        /// <summary>
        /// Provides a string identifier for the plugin id. Must match what is in the plugin's manifest file.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Provides a moniker for an appropriate image to use for images which represent the plugin.
        /// <para>If null the image may not be shown and default behavior when the image is requested
        /// will be determined by <see cref="IPluginIdentifierProvider.DefaultImageMonikerSelection"/>.</para>
        /// </summary>
        public string ImageMoniker { get; set; }

        /// <summary>
        /// Provides a string display label which the user could see related to plugins.
        /// <para>If null, the plugin's namespace name will be used.</para>
        /// </summary>
        public string DisplayLabel { get; set; }
        }
    }
