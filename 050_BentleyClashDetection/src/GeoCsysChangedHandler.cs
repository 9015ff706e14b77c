/*
 * Declares a parameterless callback type with no return value.
 */
namespace Bentley.ClashDetection {
  public delegate void GeoCsysChangedOrDeletedDelegate();
}
