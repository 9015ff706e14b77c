/*
 * Holds a native SDAI model handle, a cache of IfcInstance wrappers keyed by native instance
 * pointer, stored unit factors and a model reference. GetInstance returns the cached wrapper, or
 * builds one with MakeInstance and registers it. GetInstanceUnRegistered builds without caching,
 * and GetInstanceCached only looks up. GetUnitConversion chooses one of the stored factors from a
 * property's UnitSpecification, and length conversions combine with the UOR per metre value shared
 * through AdapterCLR. Close, Dispose and EndModelAccess end model access once and null the handle,
 * so repeat calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Internal.MicroStation;
using Bentley.Internal.MicroStation.Elements;
using Bentley.Ustn;

namespace Bentley
{
	//an object that represents an instance of SDAI file and all the data of IFC. An instance of IfcModel represents an IFC file opened
	public sealed partial class IfcModel : IDisposable
    {
		private String m_pSetPrefix;
		unsafe private Sdai_Id* m_ownerHist;
		unsafe private Sdai_Id* m_pModel;
		private IfcSwizzler m_swizzler;
		/// <summary>
		/// The key is the native pointer cast to int. Entries are added by RegisterInstance and
		/// removed only by Clear.
		/// </summary>
		private readonly Dictionary<int, IfcInstance> m_instances;
		private double m_metersPerLengthMeasure;
		private double m_squareMetersPerAreaMeasure;
		private double m_cubicMetersPerVolumeMeasure;
		private double m_radiansPerAngleMeasure;
		private double m_kelvinPerTemperatureMeasure;
		private double m_secondsPerTimeMeasure;
		private int m_spaceBoundaryWorkaroundNeeded;
		private int m_slabWorkaroundNeeded;
		/// <summary>
		/// Native type handle that MakeInstance tests each instance against, to decide whether to
		/// build an IfcProduct wrapper.
		/// </summary>
		unsafe private Sdai_Id* IfcProduct;
		private IntPtr m_pModelRef;

		//Call the EndModelAccess method of the SDAI to end access to the specified model
		unsafe private void EndModelAccess()
		{
			Sdai_Id* pModel = m_pModel;
			if (pModel != null)
			{
                AdapterCLR.sdaiEndModelAccess(pModel);
				m_pModel = null;
			}
		}
		/// <summary>
		/// Does the same as EndModelAccess, but publicly.
		/// </summary>
		unsafe public void Close()
		{
			Sdai_Id* pModel = m_pModel;
			if (pModel != null)
			{
				AdapterCLR.sdaiEndModelAccess(pModel);
				m_pModel = null;
			}
		}
		public IntPtr ModelRef
		{
			get
			{
				return m_pModelRef;
			}
		}
		/// <summary>
		/// Asks the native layer for the model reference's cache on every read, with no caching
		/// here.
		/// </summary>
		unsafe public IntPtr DgnCache
		{
			get
			{
				IntPtr ptr = new IntPtr((void*) AdapterCLR.mdlModelRef_getCache((DgnModelRef*) m_pModelRef.ToPointer()));
				return ptr;
			}
		}
		//get the reference of a swizzler
		public IfcSwizzler Swizzler
		{
			get
			{
				return m_swizzler;
			}
		}
		unsafe public Sdai_Id* GetSdaiModel()
		{
			return m_pModel;
		}
		//clear content of m_ownerHist, the instances and the cached units of the model reference
		unsafe public void Clear()
		{
			m_ownerHist = null;
			m_instances.Clear();
			AdapterCLR.CachedUorPerMeter = 0.0;
			AdapterCLR.CachedModelRef = null;
		}
		
		/// <summary>
		/// Converts through UTF-16 into code page 65001. The first WideCharToMultiByte call, with a
		/// null buffer, returns the byte count the terminated string needs, and the second call
		/// writes that many bytes, so the buffer must hold them. A null string or null buffer
		/// writes nothing, unlike the IfcInstance version, which writes an empty string.
		/// </summary>
		unsafe public static void MarshalString(String pSystemString, sbyte *pString)
		{
			if (pSystemString != null)
			{
				if (pString != null)
				{
                    IntPtr iPtr = Marshal.StringToHGlobalUni(pSystemString);
                    char* pSystemUni = (char*)iPtr.ToPointer();
					if (pSystemUni != null)
					{
						int num = AdapterCLR.WideCharToMultiByte(65001u, 0u, pSystemUni, -1, null, 0, 0, 0);

						AdapterCLR.WideCharToMultiByte(65001u, 0u, pSystemUni, -1, pString, num, 0, 0);
					}
				    IntPtr point = new IntPtr((void*) pSystemUni);
					Marshal.FreeHGlobal(point);
				}
			}
		}
		unsafe public void SaveChanges()
		{
            AdapterCLR.sdaiSaveChanges(m_pModel);
		}
		/// <summary>
		/// A null pointer returns null. A pointer already in the cache returns its existing wrapper
		/// without building a new one.
		/// </summary>
		unsafe public IfcInstance GetInstance(Sdai_Id* pInstance)
		{
			IfcInstance ifcInstance = null;
			if (pInstance != null && !m_instances.TryGetValue((int) pInstance, out ifcInstance))
			{
				ifcInstance = MakeInstance(pInstance);
				RegisterInstance(ifcInstance);
			}
			return ifcInstance;
		}
		unsafe public IfcInstance MakeInstance(Sdai_Id* pInstance)
		{
            IfcInstance ifcInstance;
            if (AdapterCLR.sdaiIsKindOf(pInstance, this.IfcProduct) != 0)
                ifcInstance = new IfcProduct(pInstance, this);
            else
				ifcInstance = new IfcInstance(pInstance, this);

			return ifcInstance;
		}
		unsafe public int RegisterInstance(IfcInstance pIfcInstance)
		{

			// Maintain cache of instances indefinitely.
			if (null != pIfcInstance)
			{
				// Indexer assignment replaces any wrapper already stored for the same pointer
				// instead of throwing.
				m_instances[(int)pIfcInstance.GetSdaiInstance()] = pIfcInstance;
				return 0;
			}

			return 32768;//BSIERROR
		}
		/// <summary>
		/// Nothing is added to the cache, so repeated calls for an uncached pointer return a new
		/// wrapper each time.
		/// </summary>
		unsafe public IfcInstance GetInstanceUnRegistered(Sdai_Id* pInstance)
		{
			IfcInstance ifcInstance = null;
			if (pInstance != null &&
				!m_instances.TryGetValue((int)pInstance, out ifcInstance))
			{
				ifcInstance = MakeInstance(pInstance);

			}

			return ifcInstance;
		}
		unsafe public IfcInstance GetInstanceCached(Sdai_Id* pInstance)
		{
			IfcInstance ifcInstance = null;
			if (pInstance != null)
			{
				m_instances.TryGetValue((int)pInstance, out ifcInstance);
			}

			return ifcInstance;
		}

		//to be used for temporary local modelRefEnv cache; works best if you know when pModelRef is bogus
		unsafe public double GetUorPerMeter(DgnModelRef *pModelRef)
		{
			if (pModelRef == null)
			{
				AdapterCLR.CachedUorPerMeter = 0.0;
				AdapterCLR.CachedModelRef = null;
				return 0.0;
			}
			else if (pModelRef == AdapterCLR.CachedModelRef)
			{
				return AdapterCLR.CachedUorPerMeter;
			}
			else
			{
				AdapterCLR.CachedModelRef = pModelRef;
				AdapterCLR.CachedUorPerMeter = AdapterCLR.mdlModelRef_getUorPerMeter(pModelRef);
				return AdapterCLR.CachedUorPerMeter;
			}
		}
		unsafe public double GetUorPerLengthMeasure(DgnModelRef *pModelRef)
		{
			// Example: 1000 UOR per metre and 0.001 metres per length unit give 1 UOR per length
			// unit.
			return GetUorPerMeter(pModelRef) * m_metersPerLengthMeasure;
		}
		public double GetSecondsPerTimeMeasure()
		{
			return m_secondsPerTimeMeasure;
		}
		public double GetMetersPerLengthMeasure()
		{
			return m_metersPerLengthMeasure;
		}
		public double GetSquareMetersPerAreaMeasure()
		{
			return m_squareMetersPerAreaMeasure;
		}
		public double GetCubicMetersPerVolumeMeasure()
		{
			return m_cubicMetersPerVolumeMeasure;
		}
		public double GetRadiansPerAngleMeasure()
		{
			return m_radiansPerAngleMeasure;
		}
		public double GetDegreeCelsiusPerTemperatureMeasure(double val)
		{
			// With val 1.0 this gives the factor minus 273.15, so the result includes an offset
			// and is not a scale factor.
			return m_kelvinPerTemperatureMeasure * val - 273.15;
		}
        /// <summary>
        /// Returns 1.0 when the property, its UnitSpecification, its UnitName or a recognised unit
        /// name is missing. DEGREE_CELSIUS returns the kelvin factor itself, without the 273.15
        /// offset.
        /// </summary>
        public double GetUnitConversion(IECProperty pProp)
		{
			IECPropertyValue unitName;
            double defaultConversion = 1.0;
			if(null != pProp)
			{
				IECInstance instance = pProp.GetCustomAttributes("UnitSpecification");
				if(null != instance)
				{
					unitName = instance.GetPropertyValue("UnitName");
					if(null != unitName)
					{
						if(unitName.StringValue == "SECOND")
						{
							defaultConversion = GetSecondsPerTimeMeasure();
						}
						else if(unitName.StringValue == "METRE")
						{
							defaultConversion = GetMetersPerLengthMeasure();
						}
						else if(unitName.StringValue == "RADIAN")
						{
							defaultConversion = GetRadiansPerAngleMeasure();
						}
						else if(unitName.StringValue == "DEGREE_CELSIUS")
						{
							defaultConversion = m_kelvinPerTemperatureMeasure;
						}
						else if(unitName.StringValue == "METRE_SQUARED")
						{
							defaultConversion = GetSquareMetersPerAreaMeasure();
						}
						else if(unitName.StringValue == "METRE_CUBED")
						{
							defaultConversion = GetCubicMetersPerVolumeMeasure();
						}
					}
				}
			}

			return defaultConversion;
		}
		/// <summary>
		/// Only the disposing path ends model access; with false nothing happens.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				EndModelAccess();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
