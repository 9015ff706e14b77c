/*
 * Marks a field as Modified (1) or Unchanged (2); no member has value 0.
 */
namespace Bentley.EC.Controls {
    public enum EditStatus {
        Modified = 1,
        Unchanged = 2,
    }
}
