/*
 * Wraps a table-driven steel joist stored as an EC instance and resolves it lazily against the
 * property catalog through IsmSpcJoists. Organization, Revision and JoistName select a catalog
 * entry. When that entry is not supported, the joist enters proxy mode: no catalog joist is
 * produced, and the catalog-backed queries return null or throw. The resolved CMSJoist is cached
 * per instance by GetSpcJoist, and each catalog-backed member takes one static lock that all
 * instances share. Initialize serves newly built joists through IsmTableSteelJoistMapping, while
 * the EC instance constructor handles joists loaded from existing data.
 */
namespace Bentley.Structural.Ism.ApiImp
{
	using Bentley.Structural.PropertyCatalog.Client;
	using System;


	public class IsmTableSteelJoist: IsmParametricSteelJoist, Api_5_0.IIsmTableSteelJoist, Bentley.Structural.Ism.Api_3_0.IIsmTableSteelJoist, Bentley.Structural.Ism.Api_4_0.IIsmTableSteelJoist
	{
		/// <summary>
		/// A single lock object for the whole class, so catalog lookups from every table joist on
		/// every thread are serialized with each other.
		/// </summary>
		private static Object m_spcJoistLock = new Object();
		private static Object SpcJoistLock { get { return m_spcJoistLock; } }

		/// <summary>
		/// True when the joist names a catalog entry that IsmSpcJoists does not support; it makes
		/// GenerateSpcJoist return null instead of querying the catalog.
		/// </summary>
		private bool m_inProxyMode;
		/// <summary>
		/// The catalog joist, resolved on first need. It stays null in proxy mode, so there
		/// GetSpcJoist runs generation again on each call.
		/// </summary>
		private CMSJoist m_cachedSpcJoist;

		#region Class Hierarchy fields and Methods - GENERATED
		protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.TableSteelJoist, "IsmTableSteelJoist");

		static IsmTableSteelJoist()
		{
			InitializePropertyHolderInfo(s_propertyHolderInfo);
		}

		public static void InitializeClass()
		{
		}

		/// <summary>
		/// Base-class properties are registered before these four. The four are Readable only, and
		/// this class writes them itself through ForceSetProperty.
		/// </summary>
		protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
		{
			// Initialize the chain going back up the class hierarchy first
			IsmParametricSteelJoist.InitializePropertyHolderInfo(info);

			// Initialize each local property and the method info's.
			info.AddEcStringProperty("Organization", Api.V2, Api.V5, PropertyEditability.Readable);
			info.AddEcStringProperty("Revision", Api.V2, Api.V5, PropertyEditability.Readable);
			info.AddEcStringProperty("JoistName", Api.V2, Api.V5, PropertyEditability.Readable);
			info.AddEcEnumProperty("Bearing", Api.V2, Api.V5, typeof(Api_5_0.IsmSteelJoistBearing), PropertyEditability.Readable);
		}
		#endregion


		// ECInstance constructor
		public IsmTableSteelJoist(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
		{
			// Reads the stored identity back from the EC instance to decide proxy mode for a joist
			// loaded from existing data.
			String organization = Organization;
			String revision = Revision;
			String joistName = JoistName;
			Api_5_0.IsmSteelJoistBearing? bearing = Bearing;

			// A joist with no Organization is left out of proxy mode, so GetSpcJoist will still
			// pass its stored values to the catalog lookup.
			if (organization != null)
			{
				m_inProxyMode = !IsmSpcJoists.IsTableJoistSupported(organization, revision, joistName);
			}
			else
			{
				m_inProxyMode = false;
			}
		}

		private void InitializeSupportedJoist(String organization, String revision, string joistName, Api_5_0.IsmSteelJoistBearing bearing)
		{
			// Written with ForceSetProperty because these properties are registered as Readable
			// only.
			ForceSetProperty("Organization", organization);
			ForceSetProperty("Revision", revision);
			ForceSetProperty("JoistName", joistName);
			ForceSetProperty("Bearing", bearing);
			// Name takes the joist name too, so a supported joist shows its catalog designation.
			ForceSetProperty("Name", joistName);
		}

		public void Initialize(IsmTableSteelJoistMapping mapping)
		{
			String organization = mapping.Organization;
			String revision = mapping.Revision;
			String joistName = mapping.JoistName;
			Api_5_0.IsmSteelJoistBearing bearing = mapping.Bearing;

			// A supported entry gets its identity stored, and the method returns before the shadow
			// joist is read.
			if (IsmSpcJoists.IsTableJoistSupported(organization, revision, joistName))
			{
				InitializeSupportedJoist(mapping.Organization, mapping.Revision, mapping.JoistName, mapping.Bearing);
				return;
			}

			// Table joist not supported so initialize proxy mode just like import
			IsmTableSteelJoist shadowTableJoist = mapping.ShadowTableJoist;

			// An unsupported entry stores no identity, only the name copied from the mapping's
			// shadow joist, which matches what the EC instance constructor decides on import.
			m_inProxyMode = true;
			ForceSetProperty("Name", shadowTableJoist.Name);
		}

		protected override IsmPropertyHolderInfo PropertyHolderInfo()
		{
			return s_propertyHolderInfo;
		}



		#region Bussiness Rule Checking Methods

		public override void StandardsCheck(IsmStandardsCheckResults checkResults)
		{
			base.StandardsCheck(checkResults);
		}
		#endregion


		protected override Api_5_0.IsmSteelJoistKind? GetJoistKind()
		{
			// Monitor locks are re-entrant, so taking SpcJoistLock here and again inside
			// GetSpcJoist on the same thread does not block.
			lock (SpcJoistLock)
			{
				CMSJoist spcJoist = GetSpcJoist();

				if (spcJoist == null)
				{
					return null;
				}

				return IsmSpcJoists.GetJoistKind(spcJoist);
			}
		}

		public override CMSJoist GetSpcJoist()
		{
			// The unlocked test skips the lock once a joist is cached. The second test, inside the
			// lock, stops two threads that both saw null from generating twice.
			if (m_cachedSpcJoist == null)
			{
				lock (SpcJoistLock)
				{
					if (m_cachedSpcJoist == null)
					{
						m_cachedSpcJoist = GenerateSpcJoist();
					}
				}
			}

			return m_cachedSpcJoist;
		}

		public override bool GetParallelChord(out double depth, out Api_5_0.IsmSteelJoistBearing bearing)
		{
			lock(SpcJoistLock)
			{
				CMSJoist spcJoist = GetSpcJoist();

				if (spcJoist == null)
				{
					IsmExceptionHelper.ThrowInvalidOperation("This operation may only be called on a parallel chord joist");
				}

				// Only a resolved catalog joist of kind SJ_PARALLEL_CHORD gets past here; depth
				// comes from the catalog and bearing from the stored property.
				Api_5_0.IsmSteelJoistKind kind = IsmSpcJoists.GetJoistKind(spcJoist); 

				if (kind != Api_5_0.IsmSteelJoistKind.SJ_PARALLEL_CHORD)
				{
					IsmExceptionHelper.ThrowInvalidOperation("This operation may only be called on a parallel chord joist");
				}

				IsmSpcJoists.GetParallelChordJoistDimensions(spcJoist, out depth);
				bearing = Bearing.Value;
				return true;
			}
		}

		public override bool GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out Api_5_0.IsmLimitState loadKind, out Api_5_0.IsmSteelJoistBearing bearing)
		{
			// Table joists do not answer this query. The assignments below give every out
			// parameter a value, as C# requires before a normal return.
			IsmExceptionHelper.ThrowInvalidOperation("This operation may only be called on an SJU parallel chord joist girder");
			depth = 0.0;
			spaces = 0;
			pointLoad = 0.0;
			loadKind = default(Api_5_0.IsmLimitState);
			bearing = default(Api_5_0.IsmSteelJoistBearing);
			return false;
		}

		private CMSJoist GenerateSpcJoist()
		{
			// Proxy joists never reach the catalog.
			if (m_inProxyMode)
			{
				return null;
			}

			return IsmSpcJoists.GetTableJoist(Organization, Revision, JoistName, Bearing.Value);
		}

		/// <summary>
		/// Static variant that reads the four identity properties straight from a raw EC instance,
		/// without building an IsmTableSteelJoist or touching any cache or proxy flag.
		/// </summary>
		public static CMSJoist GenerateSpcJoist(Bentley.ECObjects.Instance.IECInstance tableJoist)
		{
			try
			{
				String organization = (String)s_propertyHolderInfo.GetPropertyValue(tableJoist, "Organization");
				String revision = (String)s_propertyHolderInfo.GetPropertyValue(tableJoist, "Revision");
				String joistName = (String)s_propertyHolderInfo.GetPropertyValue(tableJoist, "JoistName");
				Api_5_0.IsmSteelJoistBearing bearing = (Api_5_0.IsmSteelJoistBearing)s_propertyHolderInfo.GetPropertyValue(tableJoist, "Bearing");

				return IsmSpcJoists.GetTableJoist(organization, revision, joistName, bearing);
			}
			catch (Exception)
			{
				// Any failure, such as a missing property or a failed cast, is logged and turned
				// into a null result.
				IsmLogger.error("Exception in IsmTableSteelJoist.GenerateSpcJoist");
			}

			return null;
		}

		/// <summary>
		/// Set only by the constructor and by Initialize.
		/// </summary>
		public Boolean IsProxyJoist { get { return m_inProxyMode; } }

		public String JoistName { get { return (String)GetProperty("JoistName"); } }
		public String Organization { get { return (String)GetProperty("Organization"); } }
		public String Revision { get { return (String)GetProperty("Revision"); } }

		/// <summary>
		/// Null when there is no catalog joist, as in proxy mode; otherwise the mass that
		/// IsmSpcJoists reports for the resolved joist.
		/// </summary>
		public Double? MassPerLength
		{
			get
			{
				lock(SpcJoistLock)
				{
					Bentley.Structural.PropertyCatalog.Client.CMSJoist spcJoist = GetSpcJoist();

					if (spcJoist == null)
					{
						return null;
					}

					return IsmSpcJoists.GetJoistMass(spcJoist);
				}
			}
		}

		/// <summary>
		/// The Api 3.0, 4.0 and 5.0 interfaces each declare the same five members, and these
		/// explicit implementations all forward to the public ones.
		/// </summary>
		bool Bentley.Structural.Ism.Api_3_0.IIsmTableSteelJoist.IsProxyJoist { get { return IsProxyJoist; } }
		string Bentley.Structural.Ism.Api_3_0.IIsmTableSteelJoist.JoistName { get { return JoistName; } }
		double? Bentley.Structural.Ism.Api_3_0.IIsmTableSteelJoist.MassPerLength { get { return MassPerLength; } }
		string Bentley.Structural.Ism.Api_3_0.IIsmTableSteelJoist.Organization { get { return Organization; } }
		string Bentley.Structural.Ism.Api_3_0.IIsmTableSteelJoist.Revision { get { return Revision; } }
		bool Bentley.Structural.Ism.Api_4_0.IIsmTableSteelJoist.IsProxyJoist { get { return IsProxyJoist; } }
		string Bentley.Structural.Ism.Api_4_0.IIsmTableSteelJoist.JoistName { get { return JoistName; } }
		double? Bentley.Structural.Ism.Api_4_0.IIsmTableSteelJoist.MassPerLength { get { return MassPerLength; } }
		string Bentley.Structural.Ism.Api_4_0.IIsmTableSteelJoist.Organization { get { return Organization; } }
		string Bentley.Structural.Ism.Api_4_0.IIsmTableSteelJoist.Revision { get { return Revision; } }
		bool Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist.IsProxyJoist { get { return IsProxyJoist; } }
		string Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist.JoistName { get { return JoistName; } }
		double? Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist.MassPerLength { get { return MassPerLength; } }
		string Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist.Organization { get { return Organization; } }
		string Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist.Revision { get { return Revision; } }



	}
}
