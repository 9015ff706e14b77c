/*
 * Defines the ErrorCode values that classify failures reported through DSIException, which stores
 * one ErrorCode together with a native error code and a row and column number. Each member has an
 * explicit integer value, running from 15 to 103 in steps of one. DSIException writes its
 * ErrorCode into its serialization data and reads it back by type, so a serialized exception
 * depends on these numbers staying the same.
 */
using System;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// Type of error that has occurred.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Values are set explicitly, so reordering members does not change them. Two members
        /// sharing a number would compile, but the codes could no longer be told apart once stored
        /// in an exception.
        /// </summary>
        DIAG_WRONG_NUM_PARAMS = 15,
        DIAG_WRONG_COUNT_FIELD = 16,
        DIAG_PREPD_STMT_NOT_CURSOR_SPEC = 17,
        DIAG_RESTRICTED_DATA_TYPE_ATTR_VIOLATION = 18,
        DIAG_INVALID_DSCPTR_INDEX = 19,
        DIAG_INVALID_DFLT_PARAM = 20,
        DIAG_CLIENT_CANT_CONNECT = 21,
        DIAG_CONN_NAME_IN_USE = 22,
        DIAG_CONN_DOES_NOT_EXIST = 23,
        DIAG_SERVER_REJECTED_CONN = 24,
        DIAG_CONN_FAILURE_IN_TRANSACTION = 25,
        DIAG_COMM_LINK_FAILURE = 26,
        DIAG_CARDINALITY_VIOLATION_MORE_THAN_ONE_ROW = 27,
        DIAG_INSERT_VAL_LIST_COL_LIST_MISMATCH = 28,
        DIAG_DEGREE_DERIVED_TABLE_COL_LIST_MISMATCH = 29,
        DIAG_STR_RIGHT_TRUNC_ERR = 30,
        DIAG_INDICATOR_VAR_NOT_SUPPLIED = 31,
        DIAG_NUM_VAL_OUT_OF_RANGE = 32,
        DIAG_INVALID_DATETIME_FMAT = 33,
        DIAG_DATETIME_OVERFLOW = 34,
        DIAG_DIV_BY_ZERO = 35,
        DIAG_INTERVAL_OVERFLOW = 36,
        DIAG_INVALID_CHAR_VAL_FOR_CAST = 37,
        DIAG_INVALID_ESC_CHAR = 38,
        DIAG_INVALID_ESC_SQNCE = 39,
        DIAG_STR_LEN_MISMATCH = 40,
        DIAG_INTEG_CONSTRAINT_VIOLATION = 41,
        DIAG_INVALID_CURSOR_STATE = 42,
        DIAG_INVALID_TRANSACTION_STATE = 43,
        DIAG_TRANSACTION_STATE_UNKNOWN = 44,
        DIAG_TRANSACTION_STILL_ACTIVE = 45,
        DIAG_TRANSACTION_ROLLED_BACK = 46,
        DIAG_INVALID_AUTH_SPEC = 47,
        DIAG_INVALID_CURSOR_NAME = 48,
        DIAG_DUPLICATE_CURSOR_NAME = 49,
        DIAG_INVALID_CATALOG_NAME = 50,
        DIAG_INVALID_SCHEMA_NAME = 51,
        DIAG_TRANSACTION_SERIALIZATION_FAILURE = 52,
        DIAG_TRANSACTION_INTEG_CONSTRAINT_VIOLATION = 53,
        DIAG_STMT_COMPLETION_UNKNOWN = 54,
        DIAG_SYNTAX_ERR_OR_ACCESS_VIOLATION = 55,
        DIAG_BASE_TABLE_OR_VIEW_EXISTS = 56,
        DIAG_BASE_TABLE_OR_VIEW_MISSING = 57,
        DIAG_INDEX_EXISTS = 58,
        DIAG_INDEX_MISSING = 59,
        DIAG_COLUMN_EXISTS = 60,
        DIAG_COLUMN_MISSING = 61,
        DIAG_WITH_CHECK_OPTION_VIOLATION = 62,
        DIAG_GENERAL_ERROR = 63,
        DIAG_MEM_ALLOC_ERR = 64,
        DIAG_INVALID_APP_BUFFER_TYPE = 65,
        DIAG_INVALID_SQL_DATA_TYPE = 66,
        DIAG_STMT_NOT_PREPARED = 67,
        /// <summary>
        /// OperationCanceledException raises this code and pairs it with the message and native
        /// code that ExceptionBuilder.ExtractMessage takes from the OPERATION_CANCELED resource.
        /// </summary>
        DIAG_OPER_CANCELED = 68,
        DIAG_INVALID_NULL_PTR = 69,
        DIAG_FUNC_SQNCE_ERR = 70,
        DIAG_ATTR_CANT_BE_SET = 71,
        DIAG_INVALID_TRANSACTION_OPCODE = 72,
        DIAG_MEM_MGMT_ERR = 73,
        DIAG_TOO_MANY_HANDLES = 74,
        DIAG_NO_CURSOR_NAME = 75,
        DIAG_CANT_MODIFY_ROW_DSCPTR = 76,
        DIAG_INVALID_USE_AUTO_DSCPTR_HANDLE = 77,
        DIAG_SERVER_DECLINED_CANCEL = 78,
        DIAG_NON_CHAR_NON_BINARY_SENT_IN_PIECES = 79,
        DIAG_NULL_CONCAT = 80,
        DIAG_INCONSISTENT_DSCPTR_INFO = 81,
        DIAG_INVALID_ATTR_VAL = 82,
        DIAG_INVALID_STR_OR_BUFFER_LENGTH = 83,
        DIAG_INVALID_DSCPTR_FIELD_IDENT = 84,
        DIAG_INVALID_ATTR_OPT_IDENT = 85,
        DIAG_FUNC_TYPE_OUT_OF_RANGE = 86,
        DIAG_INVALID_INFO_TYPE = 87,
        DIAG_COL_TYPE_OUT_OF_RANGE = 88,
        DIAG_SCOPE_TYPE_OUT_OF_RANGE = 89,
        DIAG_NULLABLE_TYPE_OUT_OF_RANGE = 90,
        DIAG_UNIQUENESS_OPT_OUT_OF_RANGE = 91,
        DIAG_ACCURACY_OPT_OUT_OF_RANGE = 92,
        DIAG_INVALID_RETRIEVAL_CODE = 93,
        DIAG_INVALID_PRECISION_OR_SCALE = 94,
        DIAG_INVALID_PARAM_TYPE = 95,
        DIAG_FETCH_TYPE_OUT_OF_RANGE = 96,
        DIAG_ROW_VAL_OUT_OF_RANGE = 97,
        DIAG_INVALID_CURSOR_POS = 98,
        DIAG_INVALID_DRVR_COMPLETION = 99,
        DIAG_INVALID_BOOKMARK_VALUE = 100,
        DIAG_OPTL_FEAT_NOT_IMPLD = 101,
        DIAG_TIMEOUT_EXPIRED = 102, // Set when SQL_ATTR_QUERY_TIMEOUT is set and exceeded during SQLExecDirect or SQLExecute.
        /// <summary>
        /// Last member, written without a trailing comma: a new code added after it needs a comma
        /// here and its own explicit number, such as 104, to keep the sequence unbroken.
        /// </summary>
        DIAG_CONN_TIMEOUT_EXPIRED = 103
    }
}
