/*
 * Rule-set purposes as bit values; All is Template | Instance, 0x03.
 */
namespace Bentley.ClashDetection {
  public enum RuleSetPurpose {
    Unknown  = 0x00,
    Template = 0x01,
    Instance = 0x02,
    All = Template | Instance
  }
}
