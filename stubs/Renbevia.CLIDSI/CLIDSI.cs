// Stand-in for the native side of the DSI bridge (049), which lies outside the program: the driver vendor's native
// C++ wrapper objects (Renbevia.CLIDSI) the bridge is handed pointers to, the native DSI enums it answers with
// (Renbevia.DSI), the ODBC host's connection-setting maps (std::map, decompiled as std.bo/std.bn) and window handle
// (HWND__). The wrappers are opaque here: the bridge only passes them by pointer.
namespace Renbevia.CLIDSI
{
    public partial struct CLIDSIConnection { }
    public partial struct CLIDSIResult { }
    public partial struct CLIDSIExtResultSet { }
    public partial struct CLIDSIMetadataSource { }
    public partial struct CLIDSIColumns { }
    public partial struct CLIDSIColumn { }
}

namespace Renbevia.DSI
{
    public partial struct DSILog { }

    public enum PromptType { PROMPT_NONE, PROMPT_REQUIRED, PROMPT_COMPLETE }

    public enum ResultType { RESULT_SET, ROW_COUNT }

    public enum DSIColumnSearchable { DSI_UNSEARCHABLE, DSI_SEARCHABLE_LIKE_ONLY, DSI_SEARCHABLE_ALL_EXCEPT_LIKE, DSI_SEARCHABLE }

    public enum DSIColumnUpdatable { DSI_READONLY, DSI_WRITE, DSI_READWRITE_UNKNOWN }

    public enum DSINullable { DSI_NO_NULLS, DSI_NULLABLE, DSI_NULLABLE_UNKNOWN }
}

namespace std
{
    public partial struct bo { }
    public partial struct bn { }
}

public partial struct HWND__ { }
