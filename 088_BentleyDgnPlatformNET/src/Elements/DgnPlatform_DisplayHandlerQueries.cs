using System;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.Elements
{
	/// <summary>
	/// Representation of an Cone element (PowerPlatform DisplayHandlerQuery)
	/// </summary>
	public class ConeQuery : DisplayableElement
	{
		/// <summary>
		/// The field is never set. The queries are static and take the native handler as an
		/// argument.
		/// </summary>
		private unsafe Bentley.DgnPlatform.IConeQuery* m_handler;
		/// <summary>
		/// <para>IsSolid determines if the element should be capped (if possible).</para>
		/// </summary>
		/// <param name="handler"> The Cone Element handler (Managed DisplayHandler)</param>
		/// <param name="eh"> The input DgnElement</param>
		/// <returns><para> Z True if the element should be capped.</para>
		/// </returns>
		public static unsafe bool GetIsSolid(Bentley.DgnPlatform.IConeQuery* handler, Bentley.DgnPlatform.ElementHandle* eh) 
		{
			// The element handle is dereferenced and passed by value to the native call, so eh
			// must not be null.
			return handler->GetIsSolid(*eh);
		}
	}

	/// <summary>
	/// Representation of an Torus element (PowerPlatform DisplayHandlerQuery)
	/// </summary>
	public class TorusQuery : DisplayableElement
	{
		private unsafe Bentley.DgnPlatform.ITorusQuery* m_handler;
		/// <summary>
		/// <para>IsSolid determines if the element should be capped (if possible).</para>
		/// </summary>
		/// <param name="handler"> The Torus Element handler (Managed DisplayHandler)</param>
		/// <param name="eh"> The input DgnElement</param>
		/// <returns><para> Z True if the element should be capped.</para>
		/// </returns>
		public static unsafe bool GetIsSolid(Bentley.DgnPlatform.ITorusQuery* handler, Bentley.DgnPlatform.ElementHandle* eh) 
		{
			return handler->GetIsSolid(*eh);
		}
	}

	/// <summary>
	/// Representation of an Pyramid element (PowerPlatform DisplayHandlerQuery)
	/// </summary>
	public class PyramidQuery : DisplayableElement
	{
		private unsafe Bentley.DgnPlatform.IPyramidQuery* m_handler;
		/// <summary>
		/// <para>IsSolid determines if the element should be capped (if possible).</para>
		/// </summary>
		/// <param name="handler"> The Pyramid Element handler (Managed DisplayHandler)</param>
		/// <param name="eh"> The input DgnElement</param>
		/// <returns><para> Z True if the element should be capped.</para>
		/// </returns>
		public static unsafe bool GetIsSolid(Bentley.DgnPlatform.IPyramidQuery* handler, Bentley.DgnPlatform.ElementHandle* eh) 
		{
			return handler->GetIsSolid(*eh);
		}
	}

	/// <summary>
	/// Representation of an SweptProfile element (PowerPlatform DisplayHandlerQuery)
	/// </summary>
	public class SweptProfileQuery : DisplayableElement
	{
		/// <summary>
		/// The projection, revolution and solid flags all come from the same native handler for one
		/// element.
		/// </summary>
		private unsafe Bentley.DgnPlatform.ISweptProfileQuery* m_handler;
		/// <summary>
		/// <para>IsProjection determines if the element is a projection.</para>
		/// </summary>
		/// <param name="handler"> The SweptProfile Element handler (Managed DisplayHandler)</param>
		/// <param name="eh"> The input DgnElement</param>
		/// <returns><para> Z True if the element is a projection.</para>
		/// </returns>
		public static unsafe bool GetIsProjection(Bentley.DgnPlatform.ISweptProfileQuery* handler, Bentley.DgnPlatform.ElementHandle* eh) 
		{
			return handler->GetIsProjection(*eh);
		}

		/// <summary>
		/// <para>IsRevolution determines if the element is a revolution.</para>
		/// </summary>
		/// <param name="handler"> The SweptProfile Element handler (Managed DisplayHandler)</param>
		/// <param name="eh"> The input DgnElement</param>
		/// <returns><para> Z True if the element is a revolution.</para>
		/// </returns>
		public static unsafe bool GetIsRevolution(Bentley.DgnPlatform.ISweptProfileQuery* handler, Bentley.DgnPlatform.ElementHandle* eh) 
		{
			return handler->GetIsRevolution(*eh);
		}

		/// <summary>
		/// <para>IsSolid determines if the element should be capped (if possible).</para>
		/// </summary>
		/// <param name="handler"> The SweptProfile Element handler (Managed DisplayHandler)</param>
		/// <param name="eh"> The input DgnElement</param>
		/// <returns><para> Z True if the element should be capped.</para>
		/// </returns>
		public static unsafe bool GetIsSolid(Bentley.DgnPlatform.ISweptProfileQuery* handler, Bentley.DgnPlatform.ElementHandle* eh) 
		{
			return handler->GetIsSolid(*eh);
		}
	}

	/// <summary>
	/// Representation of an BRep element (PowerPlatform DisplayHandlerQuery)
	/// </summary>
	public class BRepQuery : DisplayableElement
	{
		private unsafe Bentley.DgnPlatform.IBRepQuery* m_handler;
		public static unsafe double GetSolidKernelToUORScale(Bentley.DgnPlatformNET.DgnModel dgnCache) 
		{
			// The true argument lets a null model through to the native call.
			double scale = Bentley.DgnPlatform.IBRepQuery.GetSolidKernelToUORScale(DgnPlatformNET.DgnModel.GetNativeDgnModelP(dgnCache, true));
			// Keeps the managed model alive until the native call has finished with its pointer.
			GC.KeepAlive(dgnCache);
			return scale;
		}
	}

	/// <summary>
	/// Representation of an Clip element (PowerPlatform DisplayHandlerQuery)
	/// </summary>
	public partial class ViewClipElement : DisplayableElement, Bentley.DgnPlatformNET.Elements.IViewClipElement
	{
		private unsafe Bentley.DgnPlatform.IViewClipElement* m_handler;
		/// <summary>
		/// The managed pass value is cast to the native enum, so the two enum definitions must have
		/// the same numeric values.
		/// </summary>
		internal static unsafe bool IsClipVolumePassValid(Bentley.DgnPlatform.IViewClipElement* handler, Bentley.DgnPlatform.ElementHandle* eh, ClipVolumePass pass) 
		{
			return handler->IsClipVolumePassValid(*eh, (Bentley.DgnPlatform.ClipVolumePass)pass);
		}

		internal static unsafe bool GetHasClip(Bentley.DgnPlatform.IViewClipElement* handler, Bentley.DgnPlatform.ElementHandle* eh) 
		{
			return handler->GetHasClip(*eh);
		}
	}
}
