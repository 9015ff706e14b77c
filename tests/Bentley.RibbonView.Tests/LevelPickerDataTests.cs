using Xunit;

namespace Bentley.RibbonView.Tests
    {
    /// <summary>
    /// The level picker's data: the host's view and level events refresh the level display, whether or not a picker
    /// has read the levels yet.
    /// </summary>
    public class LevelPickerDataTests
        {
        [Fact]
        public void The_level_display_is_refreshed_before_the_levels_were_ever_read ()
            {
            var levels = new LevelPickerData ();

            levels.RefreshLevelDisplay ();

            Assert.Empty (levels.DgnLevels);
            }
        }
    }
