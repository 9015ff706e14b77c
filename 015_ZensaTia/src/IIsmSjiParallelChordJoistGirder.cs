using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// The SJI Parallel Chord Joist and Joist Girder classification.
    ///
    ///   The SJI (Steel Joist Institute) defines parallel chord Steel Joists and Joist Girders in the Standard Specification for K Series and Standard Specification for LH-DLH Series.
    ///
    ///   The name of a Steel Joist consists of the Depth of the Joist and the total calculated Factored Point Load of all materials and a Bearing type.
    /// Example: 18K1
    /// An optional Spaces identification is possible and two ' inside the name identify a Joist Girder.
    /// Example: 18K1201
    /// Example: 14LH2016
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("20430B0B-F52F-4EDD-9C23-6DF56270C3F7")]
    public interface IIsmSjiParallelChordJoistGirder : IIsmParametricSteelJoist
    {
        /// <summary>
        /// Gets the depth of the section.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble Depth { get; }

        /// <summary>
        /// Gets the optional Spaces identification that identifies a unique combination of Depth and PointLoad properties. Usually the Spaces value is an integer representing the number of quarter inches of back to back spacing of the chords.
        /// </summary>
        /// <remarks>
        /// Unit: Number
        /// </remarks>
        INullableInt Spaces { get; }

        /// <summary>
        /// Gets the total calculated factored point load.
        /// </summary>
        /// <remarks>
        /// Unit: 5000 N
        /// </remarks>
        INullableDouble PointLoad { get; }

        /// <summary>
        /// Gets the LRFD or ASD loading type.
        /// </summary>
        INullableIsmLimitState LoadKind { get; }

        /// <summary>
        /// Optional bearing type of the joist; null when none is given. It is one of the parts of
        /// the SJI name described above.
        /// </summary>
        INullableIsmSteelJoistBearing Bearing { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder GetInterface();

        /// <summary>
        /// Builds the standard SJI name from this joist's properties and returns whether that
        /// succeeded.
        /// </summary>
        bool SetStandardSjiName();

        /// <summary>
        /// Sets the ShadowId to the matching shadow object with the same used Section kind, name and parameter for this object. It uses the given tolerances for geometry matching.
        /// </summary>
        /// <param name='depthTolerance'>
        /// The depth tolerance to use matching geometry objects to their shadow.
        /// </param>
        /// <param name='loadTolerance'>
        /// The load tolerance to use matching geometry objects to their shadow.
        /// </param>
        /// <returns>
        /// True if a ShadowId could be found and set, or false otherwise.
        /// </returns>
        bool CopyShadowId(double depthTolerance, double loadTolerance);

        #endregion Methods
    }
}
