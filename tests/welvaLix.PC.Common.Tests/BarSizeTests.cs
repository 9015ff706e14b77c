/*
 * Builds a bar size dataset in memory and checks that a BarSize made from one row picks up the
 * equivalent and hook-length rows linked to its key. It also checks that a collection finds bars
 * by key. Lookups that miss throw ArgumentOutOfRangeException rather than returning null.
 */
using System;
using welvaLix.PC.Common.Barsize.DAL;
using BarSize = welvaLix.PC.Common.BarSize.BarSize;
using welvaLix.PC.Common.BarSize.Collections;
using Xunit;

namespace PCCommon.Tests
{
    public class BarSizeTests
    {
        // The rows BarSizeDB.Fill reads: two bars, one with a metric equivalent and two hooks.
        private static BarSizeDataSet Filled()
        {
            BarSizeDataSet ds = new BarSizeDataSet();
            ds.tasEnvBarSz.Rows.Add(5, "5", "#5", "R", "I", 1, 15.875, 15.9, 1.552);
            ds.tasEnvBarSz.Rows.Add(16, "16M", "16M", "R", "M", 1, 16.0, 16.0, 1.57);
            // This row links bar key 5 to bar key 16; bar 16 has no equivalent rows of its own.
            ds.tasEnvBarSzEqv.Rows.Add(5, 16, "16M", "M", "R");
            ds.tasEnvHookLgth.Rows.Add(5, 1, 2, "R", "I", 90, "90", 305, 254, 0, 0, 0, 0);
            ds.tasEnvHookLgth.Rows.Add(5, 1, 2, "R", "I", 180, "180", 203, 178, 0, 0, 0, 0);
            return ds;
        }

        [Fact]
        public void BarSize_from_a_row_carries_its_equivalents_and_hook_lengths()
        {
            BarSizeDataSet ds = Filled();
            BarSize bar = new BarSize(ds.tasEnvBarSz.FindByBarSzKey(5));

            Assert.Equal("#5", bar.BarSzDesc);
            Assert.Equal(1.552, bar.Wgt);
            // The lower-case codes still find the row stored as "M", "R".
            Assert.Equal(16, bar.EqvData.Find("m", "r").EqvBarSzKey);
            // For the 90 row, "L" gives the second length, 254; for the 180 row, "H" gives the
            // first, 203.
            Assert.Equal(254, bar.HookLgthData.HookLength(5, 2, 90, "L"));
            Assert.Equal(203, bar.HookLgthData.HookLength(5, 2, 180, "H"));
            Assert.Equal(180, bar.HookLgthData.Find(2, 180).HookDegKey);
            // No hook row has 3 in that position, so the lookup throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => { bar.HookLgthData.HookLength(5, 3, 90, "L"); });
            Assert.Throws<ArgumentOutOfRangeException>(() => { bar.EqvData.Find("I", "R"); });
            // A length is worked out from a weight: the row's own weight, 1.552, gives 1000.
            Assert.Equal(1000d, ds.tasEnvBarSz.FindByBarSzKey(5).CalculateLgth(1.552), 6);
        }

        [Fact]
        public void BarSizeCollection_finds_bars_by_key()
        {
            BarSizeDataSet ds = Filled();
            BarSizeCollection bars = new BarSizeCollection(ds.tasEnvBarSz.Select());

            Assert.Equal("16M", bars.IndexOfBarSizeKey(16).BarSzID);
            Assert.Empty(bars.IndexOfBarSizeKey(16).EqvData);
            // Key 7 is not in the table.
            Assert.Throws<ArgumentOutOfRangeException>(() => { bars.IndexOfBarSizeKey(7); });
        }
    }
}
