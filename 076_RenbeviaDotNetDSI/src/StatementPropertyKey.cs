/*
 * Numbers the statement property keys: the settings take 0 to 4, and their limit keys start at
 * 100.
 */
using System;

namespace Renbevia.DotNetDSI
{
  /// <summary>
  /// Enum containing statement property keys.
  /// </summary>
  public enum StatementPropertyKey
  {
    DSI_STMT_ALL = 0,
    DSI_STMT_MAX_LENGTH = 1,
    DSI_STMT_MAX_ROWS = 2,
    DSI_STMT_QUERY_TIMEOUT = 3,
    DSI_STMT_ADVANCED_CURSOR_TYPES = 4,
    DSI_STMT_MAX_LENGTH_MAX_LIMIT = 100,
    /// <summary>
    /// Unnumbered members count on from 100, so this one is 101 and the last is 105.
    /// </summary>
    DSI_STMT_MAX_LENGTH_MIN_LIMIT,
    DSI_STMT_MAX_ROWS_MAX_LIMIT,
    DSI_STMT_MAX_ROWS_MIN_LIMIT,
    DSI_STMT_QUERY_TIMEOUT_MAX_LIMIT,
    DSI_STMT_QUERY_TIMEOUT_MIN_LIMIT
  }
}
