using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Transformation;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.ClassEditor
    {
    /// <summary>
    /// The repository connection provider of the class editor EC plug-in. Opening a connection puts the schemas handed
    /// in the extended parameters (a <see cref="SchemaGraphNodeDictionary"/> under "SchemasInExtendedParameters") into
    /// a new <see cref="ECClassEditorWorkspace"/> in the session; the connection then serves them as MetaSchema instances.
    /// </summary>
    public class ECCEReposConnProv : BasicRepositoryConnectionProvider
        {
        /// <summary>The plug-in id of the class editor.</summary>
        public const string ECPluginId = "Bentley.EC.ClassEditor.ECPlugin";

        /// <summary>The extended parameter and connection field that carry the schemas to edit.</summary>
        public const string SchemasInExtendedParameters = "SchemasInExtendedParameters";

        internal static readonly PluginIdManager IdManager = new PluginIdManager (ECPluginId, "Class Editor");

        public ECCEReposConnProv ()
            : base (IdManager, ClassEditorConnections.Instance)
            {
            }

        protected override ECPolicyManager<RepositoryConnectionServicePolicy> InitializePolicyManager ()
            {
            return new HandlerBasedECPolicyManager<RepositoryConnectionServicePolicy> (PluginIdManager, ConnectionManager);
            }

        public override RepositoryIdentifier GetIdentifier (ECSession session, string location, IExtendedParameters extendedParameters)
            {
            return new RepositoryIdentifier (ECPluginId, location, "Class Editor", "Schemas being edited", null);
            }

        public override ConnectionFormatInfo GetConnectionFormat (ECSession session, bool includeValues, IExtendedParameters extendedParameters)
            {
            return new ConnectionFormatInfo ();
            }

        public override RepositoryConnection Open (ECSession session, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
            {
            ArgumentChecker.ThrowIfNull (session, "session");

            SchemaGraphNodeDictionary schemas = null;
            if (null == extendedParameters || !extendedParameters.TryGetValueAs (SchemasInExtendedParameters, out schemas) || null == schemas)
                throw ThrowingPolicy.Apply (new FailedToOpenException (GetIdentifier (session, location, extendedParameters), "The class editor needs the schemas to edit in the extended parameter '" + SchemasInExtendedParameters + "'.", 0));

            session[ECClassEditorWorkspace.SessionKey] = new ECClassEditorWorkspace (schemas);
            RepositoryConnection connection = new RepositoryConnection (session, GetIdentifier (session, location, extendedParameters), connectionInfo, "Class Editor");
            ConnectionManager.PopulateOpenedConnection (connection);
            return connection;
            }
        }

    /// <summary>The open class editor connections, per session.</summary>
    internal sealed class ClassEditorConnections : RepositoryConnectionManager<ClassEditorConnections>
        {
        }
    }
