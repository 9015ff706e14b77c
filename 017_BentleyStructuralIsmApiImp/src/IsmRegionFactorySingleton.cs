using System;

namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// Static class which caches the IIsmRegionFactory instance loaded from the geometry utilities assembly, so it only needs to be created once.
	/// </summary>
	internal static class IsmRegionFactorySingleton
	{
		static IIsmRegionFactory s_factoryInstance;

		public static IIsmRegionFactory Instance
		{
			get
			{
				// The factory is created on the first access. If creation throws, the field stays
				// null and the next access tries again.
				if (s_factoryInstance == null)
    			{
					try
					{
						string searchPath = Environment.GetEnvironmentVariable("ISM_BIN_DIR_PROCSPEC_PATH");
						// The variable value is joined straight onto the file name, so it must end
						// with a path separator.
						string path = searchPath + "Bentley.Structural.Ism.GeometryUtils.dll";
						System.Runtime.Remoting.ObjectHandle handle = Activator.CreateInstanceFrom(path, "Bentley.Structural.Ism.GeometryUtils.IsmRegionFactory");
						s_factoryInstance = (IIsmRegionFactory)handle.Unwrap();
					}
					catch (Exception ex)
					{
						// Load, activation and cast failures all surface as this one exception,
						// with the cause kept as its inner exception.
						throw new Exception("Failed to get IIsmRegionFactory instance", ex);
					}
				}

				return s_factoryInstance;
			}
		}
	}
}
