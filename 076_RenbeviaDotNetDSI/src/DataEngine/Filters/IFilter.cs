using Renbevia.DotNetDSI.DataEngine;

namespace Renbevia.DotNetDSI.DataEngine.Filters
{
  /// <summary>
  /// A catalog listing keeps a row only when Filter returns true for the value held in the Column
  /// tag of that row.
  /// </summary>
  public interface IFilter
  {
    /// <summary>
    /// Column used in filter predicate.
    /// </summary>
    MetadataSourceColumnTag Column { get; }
    
    /// <summary>
    /// Applies filter to given data and determines if the predicate
    /// returns true.
    /// </summary>
    bool Filter(object data);
  }
}
