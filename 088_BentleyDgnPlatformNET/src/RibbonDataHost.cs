/*
 * Supplies ribbon data as EC instances by finding and caching the schemas and classes they need.
 * RibbonDataSchemaLocater keeps two caches: a list of schemas and a map of classes keyed by full
 * schema name and class name. GetSchema looks in the schema list first and otherwise loads a
 * delivered schema through DgnECManager, which fills the cache. GetSchemaLocator stores one
 * locater per DgnHost and registers it with ECObjects on the first call, so other EC lookups can
 * also find the cached schemas. RibbonDataHost.GetWipInstance uses that shared locater to build an
 * empty standalone instance of a class from the MstnRibbon.01.00 schema.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// This class represents an IECSchemaLocater that knows the MstnRibbon schemas
/// </summary>
public class RibbonDataSchemaLocater : ECObjects.Schema.IECSchemaLocater
	{
	/// <summary>
	/// Schemas this locater can return, in the order they were added; AddSchema keeps out
	/// duplicates.
	/// </summary>
	List<ECObjects.Schema.IECSchema> m_cachedSchemas;
	/// <summary>
	/// Classes already found, keyed as "fullSchemaName:className"; failed lookups are not stored,
	/// so they are tried again on every call.
	/// </summary>
	Dictionary<string, ECObjects.Schema.IECClass> m_ecClassCache;

	//---------------------------------------------------------------------------------------
	//! Initializes a new instance of the <see cref="RibbonDataSchemaLocater"/> class.
	//! @bsimethod
	//---------------------------------------------------------------------------------------
	public RibbonDataSchemaLocater()
		{
		m_cachedSchemas = new List<ECObjects.Schema.IECSchema>();
		m_ecClassCache = new Dictionary<string, ECObjects.Schema.IECClass>();
		}

	//---------------------------------------------------------------------------------------
	//! Adds the schema.
	//! @bsimethod
	//---------------------------------------------------------------------------------------
	public void AddSchema(ECObjects.Schema.IECSchema schema)
		{
		// Null schemas are ignored, and a schema already in the list, by the list's default
		// equality, is not added twice.
		if(null != schema && !m_cachedSchemas.Contains(schema))
			{
			m_cachedSchemas.Add(schema);
			}
		}

	//---------------------------------------------------------------------------------------
	//! Gets the schema.
	//! @bsimethod
	//---------------------------------------------------------------------------------------
	public ECObjects.Schema.IECSchema GetSchema(string fullSchemaName)
		{
		ECObjects.Schema.IECSchema schema;

		foreach(var cachedSchema in m_cachedSchemas)
			{
			string name = cachedSchema.FullName;
			// Matches on the full name including version, unlike LocateSchema, which compares only
			// the bare Name.
			if(null != name && fullSchemaName.Equals(name))
				{
				return cachedSchema;
				}
			}

		// Parse the full name for versions & name
		string schemaName = null;
		int schemaWriteVersion, schemaMinorVersion;
		// Splits the full name into the name and two version numbers that LocateDeliveredSchema
		// expects.
		ECObjects.ECObjects.ParseFullSchemaName(out schemaName, out schemaWriteVersion, out schemaMinorVersion, fullSchemaName);

		// Requires an identical version match; a null result is returned as is and nothing is
		// cached.
		schema = DgnEC.DgnECManager.Manager.LocateDeliveredSchema(schemaName, schemaWriteVersion, schemaMinorVersion, ECObjects.Schema.SchemaMatchType.Identical, null);
		if(null != schema)
			{
			AddSchema(schema);
			}

		return schema;
		}

	//---------------------------------------------------------------------------------------
	//! Gets the managed class.
	//! @bsimethod
	//---------------------------------------------------------------------------------------
	public ECObjects.Schema.IECClass GetManagedClass(string fullSchemaName, string ecClassName)
		{
		ECObjects.Schema.IECClass foundClass = null;
		// For example, "MstnRibbon.01.00" and "Tab" give the key "MstnRibbon.01.00:Tab".
		string ecClassKey = fullSchemaName + ":" + ecClassName;

		if(m_ecClassCache.TryGetValue(ecClassKey, out foundClass))
			return foundClass;

		// On a cache miss this may load and cache the schema itself as well as the class.
		var schema = GetSchema(fullSchemaName);
		if(null == schema)
			return null;

		foundClass = schema[ecClassName];

		if(null == foundClass)
			return null;

		// Cache this managed class, we will need it again
		m_ecClassCache[ecClassKey] = foundClass;

		return foundClass;
		}

	//---------------------------------------------------------------------------------------
	//! Gets the schema locator.
	//! @bsimethod
	//---------------------------------------------------------------------------------------
	public static RibbonDataSchemaLocater GetSchemaLocator()
		{
		RibbonDataSchemaLocater schemaLocator;

		DgnHost host = DgnHost.GetDgnHost();
		// The host object key makes this one locater shared by every caller on the same host.
		schemaLocator = host.GetHostObject("DgnPlatformNET::RibbonDataSchemaLocater") as RibbonDataSchemaLocater;
		if(null != schemaLocator)
			return schemaLocator;

		schemaLocator = new RibbonDataSchemaLocater();
		// Registration happens only when a new locater is created, so ECObjects receives it once
		// per stored host object.
		ECObjects.ECObjects.AddSchemaLocater(schemaLocator);
		host.SetHostObject("DgnPlatformNET::RibbonDataSchemaLocater", schemaLocator);
		return schemaLocator;
		}

	//---------------------------------------------------------------------------------------
	//! GetPriority
	//! @return Gets the priority of this instance.
	//! @norlaniaMethod
	//---------------------------------------------------------------------------------------
	public virtual int GetPriority(object context)
		{
		// Reports a fixed priority of -1 for every context.
		return -1;
		}

	//---------------------------------------------------------------------------------------
	//! Locates the schema.
	//! @bsimethod
	//---------------------------------------------------------------------------------------
	public virtual ECObjects.Schema.IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, ECObjects.Schema.SchemaMatchType matchType, ECObjects.Schema.IECSchema parentSchema, object context)
		{
		// Returns the first cached schema whose bare Name matches, ignoring the version, match
		// type, parent schema and context.
		foreach(var cachedSchema in m_cachedSchemas)
			{
			string name = cachedSchema.Name;
			if(null != name && schemaName.Equals(name))
				{
				return cachedSchema;
				}
			}
		return null;
		}
	}

/// <summary>
/// This is a managed class that implements a host class for DGNPlatform RibbonData.
/// </summary>
public partial class RibbonDataHost
	{
	unsafe DgnPlatform.RibbonDataHost* m_nativeHost;

	//---------------------------------------------------------------------------------------
	//! Initializes a new instance of the <see cref="RibbonDataHost"/> class.
	//! @bsimethod
	//---------------------------------------------------------------------------------------
	unsafe RibbonDataHost(DgnPlatform.RibbonDataHost* nativeHost)
		{
		m_nativeHost = nativeHost;
		}

	//---------------------------------------------------------------------------------------
	//! Gets the WIP instance.
	//! @bsimethod
	//---------------------------------------------------------------------------------------
	public ECObjects.Instance.IECInstance GetWipInstance(string classname)
	{
	ECObjects.Schema.IECClass ecClass;

	RibbonDataSchemaLocater schemaLocater = RibbonDataSchemaLocater.GetSchemaLocator();
	if(null == schemaLocater)
		return null;

	// The schema name is fixed, so only classes of that schema version can be created here.
	ecClass = schemaLocater.GetManagedClass("MstnRibbon.01.00", classname);

	if(null == ecClass)
		return null;

	// Returns a new empty instance on each call; null means the schema or the class could not be
	// found.
	return new ECObjects.Instance.StandaloneECDInstance(ecClass);
	}
	}
}
