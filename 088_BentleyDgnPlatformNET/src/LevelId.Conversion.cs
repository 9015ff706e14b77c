// Members of Bentley.DgnPlatformNET that the ISM engine (020, its level display) calls in another version's form.
namespace Bentley.DgnPlatformNET
    {
    public partial struct LevelId
        {
        /// <summary>The level's number in its file.</summary>
        public static explicit operator uint (LevelId levelId) { return levelId.m_levelId; }
        }
    }
