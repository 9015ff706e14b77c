using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
    {
    /**
    * @addtogroup GROUP_DgnPlatformNET DgnPlatformNET
    */
    /*---------------------------------------------------------------------------------**//**
    * The virtual base class for element graphics processing.  For a subclass to be useful, it must override either or both of
    * the PROCESS_XXX and ANNOUNCE_XXXX methods.
    +---------------+---------------+---------------+---------------+---------------+------*/
    public abstract class ElementGraphicsProcessor
        {
        protected ElementGraphicsProcessor()
            {
            }

        /*---------------------------------------------------------------------------------**//**
            * This function defines whether to expand patterns.
            *
            * Default is true; override to change the response.
            +---------------+---------------+---------------+---------------+---------------+------*/
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ExpandPatterns()
            {
            // Returning true asks the engine to expand patterns into their component geometry
            // before the Process callbacks see it.
            return true;
            }

        /*---------------------------------------------------------------------------------**//**
         * This function defines whether to expand line styles.
         *
         * Default is true; override to change the response.
         +---------------+---------------+---------------+---------------+---------------+------*/
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ExpandLineStyles()
            {
            return true;
            }

        /*---------------------------------------------------------------------------------**//**
         * This function defines whether to expand clipping.
         *
         * Default is true; override to change the response.
         +---------------+---------------+---------------+---------------+---------------+------*/
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool WantClipping()
            {
            return true;
            }

        /*---------------------------------------------------------------------------------**//**
         * This function defines whether to process surfaces and solids that are already facetted
         * (e.g. PolyFaceHeader as polyhedra, or facet meshes.)
         *
         * Default is true only for polyfaces; override to change the response.
         +---------------+---------------+---------------+---------------+---------------+------*/
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ProcessAsFacets([MarshalAs(UnmanagedType.U1)] bool isPolyface)
            {
            // By default only inputs that are already polyfaces are delivered as facets; other
            // surfaces and solids are not.
            return isPolyface;
            }

        /*---------------------------------------------------------------------------------**//**
         * This function defines whether to process surfaces and solids in parametric form.
         *
         * Default is true; override to change the response.
         +---------------+---------------+---------------+---------------+---------------+------*/
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ProcessAsBody([MarshalAs(UnmanagedType.U1)] bool isCurved)
            {
            // The isCurved argument is ignored by default, so every surface or solid is offered as
            // a body.
            return true;
            }

        /*---------------------------------------------------------------------------------**//**
         * This function will be called with the local transform, if any, of the current element.  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual void AnnounceTransform(Bentley.GeometryNET.DTransform3d trans)
            {
            }

        /*---------------------------------------------------------------------------------**//**
         * This function will be called with no transform each time the local transform returns to the identity.  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual void AnnounceIdentityTransform()
            {
            }

        /*---------------------------------------------------------------------------------**//**
         * Announce material, color, class, and weight.  Default does nothing.
		 * @see ElementMatSymbology
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual void AnnounceElementMatSymbology(ElementMatSymbology matSymb)
            {
            }

        /*---------------------------------------------------------------------------------**//**
         * Announce remaining symbology (other than color and class).  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual void AnnounceElementDisplayParameters(ElementDisplayParameters displayParams)
            {
            }

        /*---------------------------------------------------------------------------------**//**
         * Process a TextString.  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual BentleyStatus ProcessTextString(TextString text, double zDepth)
            {
            // Returning Error tells the caller this override did not handle the geometry, so it
            // can fall back to another form; an override should return Success once it consumes
            // the input.
            return BentleyStatus.Error;
            }

        /*---------------------------------------------------------------------------------**//**
         * Process a curve.  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual BentleyStatus ProcessCurvePrimitive(Bentley.GeometryNET.CurvePrimitive curve, [MarshalAs(UnmanagedType.U1)] bool isClosed, [MarshalAs(UnmanagedType.U1)] bool isFilled)
            {
            return BentleyStatus.Error;
            }

        /*---------------------------------------------------------------------------------**//**
         * Process a CurveVector.  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual BentleyStatus ProcessCurveVector(Bentley.GeometryNET.CurveVector curves, [MarshalAs(UnmanagedType.U1)] bool isFilled)
            {
            return BentleyStatus.Error;
            }

        /*---------------------------------------------------------------------------------**//**
         * Process a solid primitive.  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual BentleyStatus ProcessSolidPrimitive(Bentley.GeometryNET.SolidPrimitive primitive)
            {
            return BentleyStatus.Error;
            }

        /*---------------------------------------------------------------------------------**//**
         * Process a surface.  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual BentleyStatus ProcessSurface(Bentley.GeometryNET.MSBsplineSurface surface)
            {
            return BentleyStatus.Error;
            }

        /*---------------------------------------------------------------------------------**//**
         * Process a solid kernel body.  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual BentleyStatus ProcessBody(SolidKernelEntity entity)
            {
            return BentleyStatus.Error;
            }

        /*---------------------------------------------------------------------------------**//**
         * Process the facets of a polyface mesh or surface or solid.  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual BentleyStatus ProcessFacets(Bentley.GeometryNET.PolyfaceHeader meshData, [MarshalAs(UnmanagedType.U1)] bool filled)
            {
            return BentleyStatus.Error;
            }

        /*---------------------------------------------------------------------------------**//**
         * Get facet options.  Default does nothing.
         +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual Bentley.GeometryNET.FacetOptions GetFacetOptions()
            {
            // A null result leaves the choice of facet options to the native side.
            return null;
            }
        }

    }
