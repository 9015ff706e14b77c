// Members of the level API that the ICM tool (194) calls: level definitions seen from level handles, their
// colours and line styles by number. The stand-in's design file keeps no level handles (see LevelCache), so a
// handle that is not valid stands for no level.
using System;

namespace Bentley.DgnPlatformNET
    {
    public partial class LevelDefinitionHandle
        {
        /// <summary>The level definition of a level handle; none for a handle that is not valid.</summary>
        public static unsafe implicit operator LevelDefinitionHandle (LevelHandle level)
            {
            return null == level || !level.IsValid ? null : new LevelDefinitionHandle ((Bentley.DgnPlatform.LevelDefinitionHandle*)level.GetNativeP (), null);
            }

        /// <summary>The handle that edits this level.</summary>
        public unsafe LevelDefinitionEditHandle GetEditHandle () { return new LevelDefinitionEditHandle ((Bentley.DgnPlatform.LevelDefinitionEditHandle*)GetNativeP (), m_cache); }

        /// <summary>The level's own colour: the stand-in's levels carry none, so colour 0.</summary>
        public LevelDefinitionColor GetByLevelColor () { return new LevelDefinitionColor (0, null); }
        }

    public partial class LevelDefinitionEditHandle
        {
        /// <summary>The level definition that an edit handle edits; none for no handle.</summary>
        public static unsafe implicit operator LevelDefinitionEditHandle (EditLevelHandle level)
            {
            return null == level ? null : new LevelDefinitionEditHandle ((Bentley.DgnPlatform.LevelDefinitionEditHandle*)level.GetNativeP (), null);
            }
        }

    public partial class FileLevelCache
        {
        /// <summary>The file's default level, created under the default level's id.</summary>
        public LevelDefinitionEditHandle CreateDefaultLevel () { return CreateLevel ("Default", LevelId.Default); }
        }

    public partial class LevelDefinitionColor
        {
        /// <summary>A colour by its index in the file's colour map.</summary>
        public LevelDefinitionColor (uint color, DgnFile file) { m_native = BitConverter.GetBytes (color); }
        /// <summary>The colour index.</summary>
        public uint Code { get { return Color; } }
        }

    public partial class LevelDefinitionLineStyle
        {
        /// <summary>A line style by its number (0 to 7 are the standard styles).</summary>
        public LevelDefinitionLineStyle (int style, object lineStyleParams, DgnFile file) { m_native = BitConverter.GetBytes (style); }
        /// <summary>The line style number.</summary>
        public int Code { get { return null == m_native || m_native.Length < 4 ? 0 : BitConverter.ToInt32 (m_native, 0); } }
        }

    public unsafe partial class DgnColorMap
        {
        /// <summary>The red, green and blue of the map's colour at that index.</summary>
        public RgbColorDef GetColor (int index) { return GetColor ((uint)index); }
        /// <summary>The index of the map's colour closest to the given one.</summary>
        public uint FindClosestMatch (ref RgbColorDef colorDef) { return FindClosestMatch (colorDef, null); }
        }
    }
