/*
 * Selects date, time or custom display; IDateTimeFieldDefinition exposes it alongside a
 * CustomFormat string.
 */
namespace Bentley.EC.Controls {
    public enum DateTimeFormat {
        Date = 0,
        Time = 1,
        Custom = 2,
    }
}
