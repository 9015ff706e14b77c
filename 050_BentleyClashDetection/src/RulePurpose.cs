/*
 * Lists four rule purposes: unknown, suppression before or after detection, and filter setup.
 */
namespace Bentley.ClashDetection {
  public enum RulePurpose {
    Unknown = 0x00,
    SuppressBeforeDetection = 0x01,
    SuppressAfterDetection  = 0x02,
    SetupFiltersBeforeDetection = 0x03,
  }
}
