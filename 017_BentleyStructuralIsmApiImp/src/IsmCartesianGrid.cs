using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Geometry;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
  /// <summary>
  /// Concrete sub-class built upon the API to implement globally accessible structural data.
  /// </summary>
  public class IsmCartesianGrid : IsmGrid, Api_3_0.IIsmCartesianGrid, Api_4_0.IIsmCartesianGrid, Api_5_0.IIsmCartesianGrid
  {
    #region Internal members

    #region Class and type (static) members

    //----------------------------------------------------------------------------
    //Class and type (static) members
    //----------------------------------------------------------------------------
    protected static IsmPropertyHolderInfo s_propertyHolderInfo;

    /// <summary>
    ///   Class constructor
    /// </summary>
    static IsmCartesianGrid()
    {
      // Registers metadata for this grid type once per process. It adds no properties of its own
      // beyond those IsmGrid defines.
      s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.CartesianGrid, "IsmCartesianGrid");
      InitializePropertyHolderInfo(s_propertyHolderInfo);
    }

    //--------------------------------------------------------------------------
    /// <summary>
    ///   Static class initializer -- call once at session startup.  Extra
    ///   calls after the first have no effect.
    /// </summary>
    //--------------------------------------------------------------------------
    public static new void InitializeClass()
    {
    }

    //--------------------------------------------------------------------------
    /// <summary>
    ///   Initialize the IsmPropertyHolderInfo for this class.
    /// </summary>
    //--------------------------------------------------------------------------
    protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
    {
      // Only the IsmGrid properties are registered. The override still exists so the info carries
      // the cartesian grid object type.
      IsmGrid.InitializePropertyHolderInfo(info);
    }
    #endregion

    /// <summary>
    /// Initial constructor made from EC instance -- this is the private constructor used when
    /// constructing objects from returned results in the EC instance query system.
    /// </summary>
    public IsmCartesianGrid(IECInstance ecInstance, IsmModel ismModel)
        : base(ecInstance, ismModel)
    {
    }

    //---------------------------------------------------------------------------------------
    /// <summary>
    ///   Return the <see cref="IsmPropertyHolderInfo"/> for this type of object.
    /// </summary>
    //---------------------------------------------------------------------------------------
    protected override IsmPropertyHolderInfo PropertyHolderInfo()
    {
      // Returns this class's info rather than the base grid's, so the object reports itself as a
      // cartesian grid.
      return s_propertyHolderInfo;
    }

    #endregion

    #region Standards checker support

    /// <seealso cref="Bentley.Structural.Ism.Api_3_0.IIsmObject.StandardsCheck"/>
    public override void StandardsCheck(IsmStandardsCheckResults checkResults)
    {
      base.StandardsCheck(checkResults);
    }
    #endregion

    #region Typed property interface
    #endregion

    #region Operations

    //---------------------------------------------------------------------------------------
    /// <summary>
    ///   Add the R Grid line
    /// </summary>
    //---------------------------------------------------------------------------------------
    public IsmCartesianGridLine AddRGridLine(string id)
    {
      // A null id is replaced by a generated one. A non-null id is used as given, and nothing here
      // checks it for duplicates.
      id = id ?? IsmIdGenerator.GenerateRegularId();

      // The sub-object values must be ordered as id, owning grid, line kind. The kind alone
      // decides whether the new line is an R or an S line.
      var values = new object[] {id, this, IsmGridLineKind.RGridLine};
      // The cast relies on AddSubObject returning an IsmCartesianGridLine for this object type.
      IsmCartesianGridLine ismGridLine = (IsmCartesianGridLine)Model.AddSubObject(IsmObjectType.CartesianGridLine, values);

      return ismGridLine;
    }

    //---------------------------------------------------------------------------------------
    /// <summary>
    ///   Add the S Grid line
    /// </summary>
    //---------------------------------------------------------------------------------------
    public IsmCartesianGridLine AddSGridLine(string id)
    {
      id = id ?? IsmIdGenerator.GenerateRegularId();

      var values = new object[] {id, this, IsmGridLineKind.SGridLine};
      IsmCartesianGridLine ismGridLine = (IsmCartesianGridLine) Model.AddSubObject(IsmObjectType.CartesianGridLine, values);

      return ismGridLine;
    }
    
    /// <summary>
    /// CopyGridLineShadowIds from another model of the same fed id.
    /// </summary>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public bool CopyGridLineShadowIds(double tolerance)
    {
      // The &= does not short-circuit, so every line is still attempted after a failure. The
      // result is true only if every copy succeeded, and true for a grid with no lines.
      bool success = true;

      // The foreach casts each entry to IsmCartesianGridLine, so a line of any other type throws
      // InvalidCastException.
      foreach (IsmCartesianGridLine gridLine in GridLines)
      {
        success &= gridLine.CopyShadowId(tolerance);
      }

      return success;
    }
    #endregion

    #region Calculated (readonly) properties

    //------------------------------------------------------------------------------------
    /// <summary>
    /// Is this an orthogonal grid. True if both the R-Axis and the S-axis are perpendicular to one
    /// another.
    /// </summary>
    //------------------------------------------------------------------------------------
    public bool IsOrthogonal
    {
      get
      {
        IsmPoint3D RAxis    = this.RAxis;
        IsmPoint3D SAxis    = this.SAxis;
        // With either axis missing, both IsOrthogonal and IsSkew return false. The two properties
        // are exact opposites only when both axes are set.
        if (RAxis == null || SAxis == null)
          return false;

        // Uses the loose vector tolerance, so axes only nearly at right angles still count as
        // orthogonal.
        return RAxis.IsPerpendicular(SAxis, IsmTolerances.LooseVectorTolerance);
      }
    }

    //------------------------------------------------------------------------------------
    /// <summary>
    /// Returns true if this grid is skewed.  Returns false if this grid is orthogonal.
    /// </summary>
    //------------------------------------------------------------------------------------
    public bool IsSkew
    {
      get
      {
        IsmPoint3D RAxis    = this.RAxis;
        IsmPoint3D SAxis    = this.SAxis;

        if (RAxis == null || SAxis == null)
          return false;

        // Uses the same tolerance as IsOrthogonal, so with both axes set exactly one of the two is
        // true.
        return !RAxis.IsPerpendicular(SAxis, IsmTolerances.LooseVectorTolerance);
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get -- returns the maximum R Grid coordinate found for any R Grid line.  Note:  This
    /// only considers R Grid lines which are exactly parallel to the R Axis.  Returns null
    /// if there are no matching grid lines.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public double? MaximumRGridCoordinate
    {
      get
      {
        // Takes the largest "Coordinate" among R lines and returns null when there are none. For R
        // lines at 0, 6.0 and 12.5 the result is 12.5.
        List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.RGridLine);
        return MaximumPropertyValue(gridLines, "Coordinate");
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get -- returns the maximum S Grid coordinate found for any S Grid line.  Note:  This
    /// only considers S Grid lines which are exactly parallel to the S Axis.  Returns null
    /// if there are no matching grid lines.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public double? MaximumSGridCoordinate
    {
      get
      {
        // Works like MaximumRGridCoordinate but over S lines. It returns null when the grid has no
        // S lines.
        List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.SGridLine);
        return MaximumPropertyValue(gridLines, "Coordinate");
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get -- returns the minimum R Grid coordinate found for any R Grid line.  Note:  This
    /// only considers R Grid lines which are exactly parallel to the R Axis.  Returns null
    /// if there are no matching grid lines.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public double? MinimumRGridCoordinate
    {
      get
      {
        // Takes the smallest "Coordinate" among R lines and returns null when there are none. For
        // R lines at 0, 6.0 and 12.5 the result is 0.
        List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.RGridLine);
        return MinimumPropertyValue(gridLines, "Coordinate");
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get -- returns the minimum S Grid coordinate found for any S Grid line.  Note:  This
    /// only considers S Grid lines which are exactly parallel to the S Axis.  Returns null
    /// if there are no matching grid lines.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public double? MinimumSGridCoordinate
    {
      get
      {
        // Works like MinimumRGridCoordinate but over S lines. It returns null when the grid has no
        // S lines.
        List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.SGridLine);
        return MinimumPropertyValue(gridLines, "Coordinate");
      }
    }

    //------------------------------------------------------------------------------------
    /// <summary>
    ///   Return the list of R grid lines, in no particular order.  Returns an empty
    ///   list if there are no R grid lines.
    /// </summary>
    //------------------------------------------------------------------------------------
    public List<IsmCartesianGridLine> RGridLines
    {
      get
      {
        List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.RGridLine);
        // Only converts the element type. The order is whatever GridLinesOfType returned.
        return IsmUtilities.CastList<IsmGridLine, IsmCartesianGridLine>(gridLines);
      }
    }

    //------------------------------------------------------------------------------------
    /// <summary>
    /// Return the list of R grid lines, in order of their coordinates, least to greatest.
    /// </summary>
    //------------------------------------------------------------------------------------
    public List<IsmCartesianGridLine> RGridLinesInOrder
    {
      get
      {
        List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.RGridLine);
        // The sort runs before the cast so the returned list keeps the order. For R coordinates
        // 12.5, 0 and 6 the result is 0, 6, 12.5.
        SortInPropertyValueOrder(gridLines, "Coordinate");
        return IsmUtilities.CastList<IsmGridLine, IsmCartesianGridLine>(gridLines);
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    ///   Return the list of S grid lines, in no particular order.  Returns an empty
    ///   list if there are no S grid lines.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public List<IsmCartesianGridLine> SGridLines
    {
      get
      {
        List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.SGridLine);
        return IsmUtilities.CastList<IsmGridLine, IsmCartesianGridLine>(gridLines);
      }
    }

    //------------------------------------------------------------------------------------
    /// <summary>
    /// Return the list of S grid lines, in order of their coordinates, least to greatest.
    /// </summary>
    //------------------------------------------------------------------------------------
    public List<IsmCartesianGridLine> SGridLinesInOrder
    {
      get
      {
        List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.SGridLine);
        // Same ordering as RGridLinesInOrder, applied to S lines by their "Coordinate" value.
        SortInPropertyValueOrder(gridLines, "Coordinate");
        return IsmUtilities.CastList<IsmGridLine, IsmCartesianGridLine>(gridLines);
      }
    }
    #endregion

    #region Versioned interface wrappers

    /// <summary>
    /// The versioned wrappers only forward to the members above. The list getters convert to each
    /// version's interface list through SC.Cast3/Cast4/Cast5.
    /// </summary>
    Api_3_0.IIsmCartesianGridLine Api_3_0.IIsmCartesianGrid.AddRGridLine(string id) {return AddRGridLine(id);}
    Api_3_0.IIsmCartesianGridLine Api_3_0.IIsmCartesianGrid.AddSGridLine(string id) {return AddSGridLine(id);}
    bool Api_3_0.IIsmCartesianGrid.CopyGridLineShadowIds(double tolerance) {return CopyGridLineShadowIds(tolerance);}
    bool Api_3_0.IIsmCartesianGrid.IsOrthogonal { get {return IsOrthogonal;} }
    bool Api_3_0.IIsmCartesianGrid.IsSkew { get {return IsSkew;} }
    double? Api_3_0.IIsmCartesianGrid.MaximumRGridCoordinate { get {return MaximumRGridCoordinate;} }
    double? Api_3_0.IIsmCartesianGrid.MaximumSGridCoordinate { get {return MaximumSGridCoordinate;} }
    double? Api_3_0.IIsmCartesianGrid.MinimumRGridCoordinate { get {return MinimumRGridCoordinate;} }
    double? Api_3_0.IIsmCartesianGrid.MinimumSGridCoordinate { get {return MinimumSGridCoordinate;} }
    System.Collections.Generic.IList<Api_3_0.IIsmCartesianGridLine> Api_3_0.IIsmCartesianGrid.RGridLines { get {return SC.Cast3(RGridLines);} }
    System.Collections.Generic.IList<Api_3_0.IIsmCartesianGridLine> Api_3_0.IIsmCartesianGrid.RGridLinesInOrder { get {return SC.Cast3(RGridLinesInOrder);} }
    System.Collections.Generic.IList<Api_3_0.IIsmCartesianGridLine> Api_3_0.IIsmCartesianGrid.SGridLines { get {return SC.Cast3(SGridLines);} }
    System.Collections.Generic.IList<Api_3_0.IIsmCartesianGridLine> Api_3_0.IIsmCartesianGrid.SGridLinesInOrder { get {return SC.Cast3(SGridLinesInOrder);} }

    Api_4_0.IIsmCartesianGridLine Api_4_0.IIsmCartesianGrid.AddRGridLine(string id) {return AddRGridLine(id);}
    Api_4_0.IIsmCartesianGridLine Api_4_0.IIsmCartesianGrid.AddSGridLine(string id) {return AddSGridLine(id);}
    bool Api_4_0.IIsmCartesianGrid.CopyGridLineShadowIds(double tolerance) {return CopyGridLineShadowIds(tolerance);}
    bool Api_4_0.IIsmCartesianGrid.IsOrthogonal { get {return IsOrthogonal;} }
    bool Api_4_0.IIsmCartesianGrid.IsSkew { get {return IsSkew;} }
    double? Api_4_0.IIsmCartesianGrid.MaximumRGridCoordinate { get {return MaximumRGridCoordinate;} }
    double? Api_4_0.IIsmCartesianGrid.MaximumSGridCoordinate { get {return MaximumSGridCoordinate;} }
    double? Api_4_0.IIsmCartesianGrid.MinimumRGridCoordinate { get {return MinimumRGridCoordinate;} }
    double? Api_4_0.IIsmCartesianGrid.MinimumSGridCoordinate { get {return MinimumSGridCoordinate;} }
    System.Collections.Generic.IList<Api_4_0.IIsmCartesianGridLine> Api_4_0.IIsmCartesianGrid.RGridLines { get {return SC.Cast4(RGridLines);} }
    System.Collections.Generic.IList<Api_4_0.IIsmCartesianGridLine> Api_4_0.IIsmCartesianGrid.RGridLinesInOrder { get {return SC.Cast4(RGridLinesInOrder);} }
    System.Collections.Generic.IList<Api_4_0.IIsmCartesianGridLine> Api_4_0.IIsmCartesianGrid.SGridLines { get {return SC.Cast4(SGridLines);} }
    System.Collections.Generic.IList<Api_4_0.IIsmCartesianGridLine> Api_4_0.IIsmCartesianGrid.SGridLinesInOrder { get {return SC.Cast4(SGridLinesInOrder);} }

    Api_5_0.IIsmCartesianGridLine Api_5_0.IIsmCartesianGrid.AddRGridLine(string id) {return AddRGridLine(id);}
    Api_5_0.IIsmCartesianGridLine Api_5_0.IIsmCartesianGrid.AddSGridLine(string id) {return AddSGridLine(id);}
    bool Api_5_0.IIsmCartesianGrid.CopyGridLineShadowIds(double tolerance) {return CopyGridLineShadowIds(tolerance);}
    bool Api_5_0.IIsmCartesianGrid.IsOrthogonal { get {return IsOrthogonal;} }
    bool Api_5_0.IIsmCartesianGrid.IsSkew { get {return IsSkew;} }
    double? Api_5_0.IIsmCartesianGrid.MaximumRGridCoordinate { get {return MaximumRGridCoordinate;} }
    double? Api_5_0.IIsmCartesianGrid.MaximumSGridCoordinate { get {return MaximumSGridCoordinate;} }
    double? Api_5_0.IIsmCartesianGrid.MinimumRGridCoordinate { get {return MinimumRGridCoordinate;} }
    double? Api_5_0.IIsmCartesianGrid.MinimumSGridCoordinate { get {return MinimumSGridCoordinate;} }
    System.Collections.Generic.IList<Api_5_0.IIsmCartesianGridLine> Api_5_0.IIsmCartesianGrid.RGridLines { get {return SC.Cast5(RGridLines);} }
    System.Collections.Generic.IList<Api_5_0.IIsmCartesianGridLine> Api_5_0.IIsmCartesianGrid.RGridLinesInOrder { get {return SC.Cast5(RGridLinesInOrder);} }
    System.Collections.Generic.IList<Api_5_0.IIsmCartesianGridLine> Api_5_0.IIsmCartesianGrid.SGridLines { get {return SC.Cast5(SGridLines);} }
    System.Collections.Generic.IList<Api_5_0.IIsmCartesianGridLine> Api_5_0.IIsmCartesianGrid.SGridLinesInOrder { get {return SC.Cast5(SGridLinesInOrder);} }
    #endregion
  }
}
