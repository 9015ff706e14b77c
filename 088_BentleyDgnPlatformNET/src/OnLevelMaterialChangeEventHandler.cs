/*
 * Level material change callback; isLevelSymbology is marshalled to native code as one byte.
 */
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    public delegate void OnLevelMaterialChangeEventHandler(LevelId levelId, ElementId materialId, [MarshalAs (UnmanagedType.U1)] bool isLevelSymbology, DgnModelRef modelRef);
}
