namespace Renbevia.DotNetDSI
{
  /// <summary>
  /// The warning code support by the DSI driver.
  /// </summary>
  public enum WarningCode
  {
    /// <summary>
    /// The codes have gaps: 2, 10 and 11 are not assigned. They are not contiguous, so they cannot
    /// be used as array indexes.
    /// </summary>
    GENERAL_WARNING = 0,
    CURSOR_OPER_CONFLICT = 1,
    NULL_VAL_ELIM_IN_SET_FUNC = 3,
    STR_RIGHT_TRUNC_WARNING = 4,
    PRIVILEGE_NOT_REVOKED = 5,
    PRIVILEGE_NOT_GRANTED = 6,
    INVALID_CONN_STR_ATTR = 7,
    ERR_IN_ROW = 8,
    OPT_VAL_CHANGED = 9,
    FRACTIONAL_TRUNC = 12,
  }
}
