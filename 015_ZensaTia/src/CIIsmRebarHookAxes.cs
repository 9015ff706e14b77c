/*
 * Wraps a native hook-axes object and turns each direction it reports into a new CIIsmPoint3D,
 * returning null whenever the native side gives no point. The three fixed directions and the
 * angle-based HookDirection all follow this pattern. Nothing is cached, so every read builds a
 * fresh point wrapper.
 */
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    [System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmRebarHookAxes : ITypeCast, IIsmRebarHookAxes
	{
		#region Variables

		/// <summary>
		/// The only state here; the constructor stores it without a null check, and both
		/// GetInterface and GetOriginalObject return it.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmRebarHookAxes mIIsmRebarHookAxes;

		#endregion Variables

		#region Constructor

		/// <summary>
		/// Creates public COM interface around native Bentley Structural interface
		/// </summary>
		/// <param name="IIsmRebarHookAxes">Native interface to wrap</param>
        public CIIsmRebarHookAxes(Bentley.Structural.Ism.Api_5_0.IIsmRebarHookAxes IIsmRebarHookAxes)
		{
			this.mIIsmRebarHookAxes = IIsmRebarHookAxes;
		}
		#endregion Constructor


		#region Public functions

		/// <summary>
		/// Reads the native direction twice, once for the null test and once to wrap it.
		/// </summary>
		ZensaTia.IIsmPoint3D IIsmRebarHookAxes.BarDirection
		{
			get 
			{
				if (this.mIIsmRebarHookAxes.BarDirection == null) { return null; }
				return new ZensaTia.CIIsmPoint3D(this.mIIsmRebarHookAxes.BarDirection);
			}
		}
		ZensaTia.IIsmPoint3D IIsmRebarHookAxes.HookDirection_0Degrees
		{
			get 
			{
				if (this.mIIsmRebarHookAxes.HookDirection_0Degrees == null) { return null; }
				return new ZensaTia.CIIsmPoint3D(this.mIIsmRebarHookAxes.HookDirection_0Degrees);
			}
		}
		ZensaTia.IIsmPoint3D IIsmRebarHookAxes.HookDirection_90Degrees
		{
			get 
			{
				if (this.mIIsmRebarHookAxes.HookDirection_90Degrees == null) { return null; }
				return new ZensaTia.CIIsmPoint3D(this.mIIsmRebarHookAxes.HookDirection_90Degrees);
			}
		}

		#endregion Public functions

        #region ComCrossoversMapsub (IIsmRebarHookAxes.HookDirection to CIIsmRebarHookAxes

		/// <summary>
		/// The angle is passed to the native call unchanged, with no range check or conversion
		/// here.
		/// </summary>
		ZensaTia.IIsmPoint3D IIsmRebarHookAxes.HookDirection(double angle)
		{
			// Keeping the native result in a local means the native direction is computed once per
			// call.
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D direction = this.mIIsmRebarHookAxes.HookDirection(angle);
			if (direction == null) { return null; }
            return new ZensaTia.CIIsmPoint3D(direction);
		}

        #endregion ComCrossoversMapsub (IIsmRebarHookAxes.HookDirection to CIIsmRebarHookAxes

		#region GetInterface
        /// <summary>
        /// Hidden from COM and typed as the native axes interface, for code that needs the native
        /// object without a cast.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmRebarHookAxes GetInterface()
		{
			return this.mIIsmRebarHookAxes;
		}

        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return this.mIIsmRebarHookAxes;
        }

		#endregion GetInterface
	}
}
