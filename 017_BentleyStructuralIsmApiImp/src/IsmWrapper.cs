using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// IsmWrapper
	/// </summary>
	public static class IsmWrapper
	{
		/// <summary>
		/// Set once by InternalInitialize; while it is non-null, later initialization calls do
		/// nothing.
		/// </summary>
		private static IECSchema s_ecIsmSchema;
		/// <summary>
		/// The two maps are inverses of each other, built together from the concrete schema
		/// classes.
		/// </summary>
		private static Dictionary<string, IsmObjectType> s_EcClassNameToIsmType;	// Declare at member
		private static Dictionary<IsmObjectType, string> s_IsmTypeToEcClassName;	// Declare at member
		/// <summary>
		/// Holds any failure from the static constructor, so later calls can rethrow it with its
		/// cause attached.
		/// </summary>
		public static System.Exception s_initializationException = null;

		/// <summary>
		/// static constructor
		/// </summary>
		static IsmWrapper()
		{
			// An exception escaping a static constructor would make the type unusable permanently.
			// It is stored here instead, and EnsureInitialized reports it on first use.
			try
			{
				// Initialize static members
				InternalInitialize();
			}
			catch (System.Exception e)
			{
				s_initializationException = e;
				IsmLogger.error("Swallowing exception in IsmWrapper static constructor (exception details below)");
				IsmLogger.error(e);
			}
		}

		/// <summary>
		/// Runs initialization outside the static constructor, so failures reach the caller
		/// directly. It does not clear s_initializationException.
		/// </summary>
		public static void ForceInitialization()
		{
			InternalInitialize();
		}

		/// <summary>
		/// Every public entry point except EcClassNameToIsmType calls this first.
		/// </summary>
		private static void EnsureInitialized()
		{
			if (null != s_initializationException)
			{
				string msg = "Previous IsmWrapper initialization failed.";
				IsmExceptionHelper.Throw(new System.Exception(msg, s_initializationException));
			}
		}

		/// <summary>
		/// If the schema field is set but a map failed partway, a later call returns early and
		/// leaves the maps incomplete.
		/// </summary>
		private static void InternalInitialize()
		{
			if (null != s_ecIsmSchema)
				return;
			
			// Get EC ISM Schema object
			s_ecIsmSchema = IsmSchema.GetSchema();

			// The class count is an upper bound, since abstract and placeholder classes are
			// skipped.
			int classCount = s_ecIsmSchema.ClassCount;	// For efficiency, match the EC Class count.
			
			s_EcClassNameToIsmType = new Dictionary<string, IsmObjectType>(classCount);
			s_IsmTypeToEcClassName = new Dictionary<IsmObjectType, string>(classCount);
			
			// Iterate over all the classes in schema
			foreach (ECClass requestClass in s_ecIsmSchema)
			{
				// Get IsmClassAttributes
				IIsmClassAttributes cls = IsmEcAttributeFactory.Get(requestClass);

				// Proceed only if target class is concrete
				if (cls.IsConcrete)
				{
					string name = cls.IsmTypeName;

					// Skip type holding the "ToBeDetermined" placeholder.
					if (name.Equals("ToBeDetermined"))
					{
						// Placeholder types are skipped, so they never appear in either map.
						continue;
					}

					IsmObjectType type = IsmTypeUtilities.TypeNameToType(name);

					// Add to the dictionary
					s_EcClassNameToIsmType.Add(requestClass.Name, type);
					// Add throws on a duplicate key. Two classes mapping to the same ISM type
					// would make initialization fail.
					s_IsmTypeToEcClassName.Add(type, requestClass.Name);
				}
			}
		}

		/// <summary>
		/// Get ISM Type from EC Class Name
		/// </summary>
		/// <param name="ecClassName">
		/// EC Class Name
		/// </param>
		/// <returns>
		/// ISM Type
		/// </returns>
		public static IsmObjectType EcClassNameToIsmType(string ecClassName)
		{
			// Throws KeyNotFoundException for an unmapped name; it does not check for an earlier
			// initialization failure.
			return s_EcClassNameToIsmType[ecClassName];
		}

		/// <summary>
		/// Create ISM object from EC Instance and model
		/// </summary>
		/// <param name="ecInstance">
		/// EC Instance
		/// </param>
		/// <param name="ismModel">
		/// Model
		/// </param>
		/// <returns>
		/// ISM object
		/// </returns>
		public static IsmObject WrapInstance(IECInstance ecInstance, IsmModel ismModel)
		{
			// The lookup below throws if the instance's class is abstract or unmapped.
			EnsureInitialized();

			// The schema class name is the key into the type map.
			string ecClassName = ((IECNamed)ecInstance.ClassDefinition).Name;
			IsmObjectType type = s_EcClassNameToIsmType[ecClassName];
			string fullClassName = IsmTypeUtilities.TypeToFullClassName(type);

			// Use Activator.CreateInstance(): as of Jul 19, 2010, the overhead of reflection is somewhere
			// between 0.0005 - 0.007 ms, which is not significant considering the overhead of for example
			// IsmObject.ExtendedData, which amounts to 50 milliseconds.
			Type t = Type.GetType(fullClassName);
			// The wrapper class must have a public constructor taking (IECInstance, IsmModel), or
			// CreateInstance throws.
			object[] args = new object[] { ecInstance, ismModel };
			// The cast fails if the mapped class does not derive from IsmObject.
			IsmObject obj = (IsmObject) Activator.CreateInstance(t, args);

			// Attach IsmObject
			InternalWrapInstance(ecInstance, obj);

			// The instance is wrapped once here; a second wrap of the same instance would fail in
			// InternalWrapInstance.
			return obj;
		}

		/// <summary>
		/// Create ecInstance for its corresponding IsmObject
		/// </summary>
		/// <param name="ismType">
		/// Ism Type
		/// </param>
		/// <param name="id">
		/// new IsmObject ID 
		/// </param>
		/// <param name="ismModel">
		/// new IsmObject model
		/// </param>
		/// <returns>
		/// Created IsmObject
		/// </returns>
		public static IsmObject CreateAndWrapInstance(IsmObjectType ismType, string id, IsmModel ismModel)
		{
			EnsureInitialized();

			// Throws for a type with no concrete schema class.
			string ecClassName = s_IsmTypeToEcClassName[ismType];

			IECInstance ecInstance = CreateInstance(ecClassName);

			// Identity properties are set before wrapping, so the wrapper constructor sees them
			// already filled in.
			ecInstance["Id"].StringValue = id;
			ecInstance["ShortId"].StringValue = IsmObject.GenerateShortId(id);
			// SyncId is derived from both the class name and id.
			ecInstance["SyncId"].StringValue = IsmObject.GenerateSyncId(((IECNamed)ecInstance.ClassDefinition).Name, id);

			return WrapInstance(ecInstance, ismModel);
		}

		/// <summary>
		/// Check if the input EC Instance has a corresponding IsmObject
		/// </summary>
		/// <param name="ecInstance">
		/// EC Instance
		/// </param>
		/// <returns>
		/// True or false 
		/// </returns>
		public static bool IsInstanceWrapped(IECInstance ecInstance)
		{
			EnsureInitialized();

			// An instance with no extended data at all counts as not wrapped.
			IReadAndRemoveNamedValues<Object> extendedData = ecInstance.ExtendedData;
			if (null == extendedData)
			{
				// A null value under the key also counts as not wrapped, as does a value that is
				// not an IsmObject.
				return false;
			}

			if (!extendedData.ContainsKey("IsmObject"))
			{
				return false;
			}

			// The as cast returns null for a non-IsmObject value, so this check never throws on a
			// wrong type.
			IsmObject ism = extendedData["IsmObject"] as IsmObject;
			return null != ism;
		}

		/// <summary>
		/// Get IsmObject from ECInstance
		/// </summary>
		/// <param name="ecInstance">
		/// EC Instance
		/// </param>
		/// <returns>
		/// IsmObject object
		/// </returns>
		public static IsmObject IsmObjectFromEcInstance(IECInstance ecInstance)
		{
			EnsureInitialized();

			// Unlike IsInstanceWrapped, this throws on a missing key or a non-IsmObject value.
			IReadAndRemoveNamedValues<Object> extendedData = ecInstance.ExtendedData;

			// Use indexer, a method, instead of property to get IsmObject
			// Extended data setter will throw if this key is not present.
			IsmObject ismObject = (IsmObject)extendedData["IsmObject"];
			// A key that is present but holds null returns null.
			return ismObject;
		}

		/// <summary>
		/// Wrap ISM object to EC Instance
		/// </summary>
		/// <param name="ecInstance">
		/// EC Instance
		/// </param>
		/// <param name="ismObject">
		/// ISM object
		/// </param>
		static void InternalWrapInstance(IECInstance ecInstance, IsmObject ismObject)
		{
			// The key "IsmObject" must match the one the readers above use.
			IAddAndSetNamedValues<Object> extendedDataValueSettter = ecInstance.ExtendedDataValueSetter;
			// Add is used, not set, so wrapping the same instance twice fails.
			extendedDataValueSettter.Add("IsmObject", ismObject);
		}

		/// <summary>
		/// Create EC Instance
		/// </summary>
		/// <param name="ecClassName">
		/// Class name of instance to be created
		/// </param>
		/// <returns>
		/// EC Instance
		/// </returns>
		public static IECInstance CreateInstance(string ecClassName)
		{
			// Throws if the name is not in the ISM schema.
			EnsureInitialized();

			IECClass ecClass = s_ecIsmSchema[ecClassName];
			IECInstance ecInst = ecClass.CreateInstance();

			return ecInst;
		}
	}
}
