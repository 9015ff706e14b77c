/*
 * Holds the three lengths of a wafered valve assembly: its overall length and the thicknesses of
 * its opening and closing flanges, all as public doubles. Values come from explicit arguments,
 * from a field-by-field copy of another instance, or stay at zero. Disposal follows the standard
 * pattern.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    ///  Contains the needed lengths for a wafered valve if the valve's length needs to be different
    ///  than it's opening and/or closing flanges.
    /// </summary>
    public class WaferedAssemblyLengths : IDisposable
    {
        #region [Public Fields]

        /// <summary>
        /// Overall assembly length, stored apart from the flange thicknesses so it may differ from
        /// them; no range is checked.
        /// </summary>
        public double AssemblyLength;
        public double OpeningFlangeThickness;
        public double ClosingFlangeThickness;

        #endregion

        #region [Public Construction, Operators and Finalizer]

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="waferedAssemblyLengths"></param>
        public WaferedAssemblyLengths(WaferedAssemblyLengths waferedAssemblyLengths)
        {
            // A null source throws NullReferenceException here, before any field is assigned.
            AssemblyLength = waferedAssemblyLengths.AssemblyLength;
            OpeningFlangeThickness = waferedAssemblyLengths.OpeningFlangeThickness;
            ClosingFlangeThickness = waferedAssemblyLengths.ClosingFlangeThickness;
        }

        public WaferedAssemblyLengths(double assemblyLength, double openingFlangeThickness, double closingFlangeThickness)
        {
            AssemblyLength = assemblyLength;
            OpeningFlangeThickness = openingFlangeThickness;
            ClosingFlangeThickness = closingFlangeThickness;
        }

        /// <summary>
        /// All three lengths keep their default of zero.
        /// </summary>
        public WaferedAssemblyLengths()
        {
        }
        
        #endregion
        
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void ben()
        {
        }

        #region IDisposable Members
        
        /// <summary>
        /// Called with true by Dispose(); overrides may release their own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) 
                return;
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this object once it has been disposed explicitly.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
