using System;
using System.Reflection;
using System.Resources;

namespace Bentley.Windowing
{
	public class LocalizableStrings
	{
		static ResourceManager s_resourceManager;

		public static string Get(string resourceStringIn)
		{
			return Get(GetResourceManager(), resourceStringIn);
		}

		/// <summary>
		/// Never returns null or empty for a non-null name. When the manager is null, the resource
		/// is missing, or the value is empty, it returns the name wrapped as "X-name-X", so
		/// untranslated strings are easy to spot.
		/// </summary>
		public static string Get(ResourceManager resourceManagerIn, string resourceStringIn)
		{
			if (resourceStringIn == null)
				return null;

			string resourceString = null;

			if (resourceManagerIn != null)
			{
				try
				{
					// Looks up the resource associated with a given name for the current
					// UI language of the current thread. If the resource manager was constructed
					// from a type, the current app domain's current UI culture will
					// determine the resource set retrieved. If the resource manager was
					// constructed through its ResourceManager.ResourceManager() constructor
					// or its ResourceManager.ResourceManager(String, Assembly)
					// constructor, the resources are pulled from the default culture.
					resourceString = resourceManagerIn.GetString(resourceStringIn);
				}
				catch(MissingManifestResourceException)
				{
					// Do nothing from here and return X-*-X
				}
			}

			if(resourceString != null && resourceString.Length > 0)
				return resourceString;
			else
				return "X-" + resourceStringIn + "-X";
		}

		/// <summary>
		/// Created lazily once per process from the "LocalizableStrings" resources of this
		/// assembly, and reused for every later lookup.
		/// </summary>
		static ResourceManager GetResourceManager()
		{
			// If not yet defined, defines new resource manager that search resources in assembly
			if (s_resourceManager == null)
				s_resourceManager = new ResourceManager("LocalizableStrings", Assembly.GetExecutingAssembly());

			return s_resourceManager;
		}
	}
}
