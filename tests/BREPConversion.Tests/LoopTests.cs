/*
 * Checks how a loop turns one-based vertex numbers into a closed ring of coedges, read back
 * through the edge indices each coedge reports.
 */
using System.Linq;
using BREP_Conversion;
using Xunit;

namespace BREPConversion.Tests
{
    public class LoopTests
    {
        static LorviVia_BREP_Loop Triangle(bool forward)
        {
            var loop = new LorviVia_BREP_Loop(forward);
            loop.InitialiseVertexPointList();
            // One-based vertex numbers as a face file lists them.
            loop.AddVertexIndex(1);
            loop.AddVertexIndex(2);
            loop.AddVertexIndex(3);
            // Runs after all the adds; the expected rings show numbers 1, 2, 3 coming back
            // zero-based as 0, 1, 2, with the last edge closing onto the first vertex.
            loop.GenerateCoedges();
            return loop;
        }

        static string Ring(LorviVia_BREP_Loop loop)
        {
            return string.Join(" ", loop.CoEdges().Select(c => c.Edge().StartVertexIndex() + "-" + c.Edge().EndVertexIndex()));
        }

        [Fact]
        public void GenerateCoedgesClosesTheRingInVertexOrder()
        {
            var loop = Triangle(true);
            Assert.Equal("0-1 1-2 2-0", Ring(loop));
            Assert.All(loop.CoEdges(), c => Assert.True(c.IsForward()));
        }

        [Fact]
        public void ReversedLoopWalksTheVerticesBackwards()
        {
            var loop = Triangle(false);
            Assert.Equal("2-1 1-0 0-2", Ring(loop));
            // Reversal shows only in the edges' vertex order; the coedge flags stay forward.
            Assert.All(loop.CoEdges(), c => Assert.True(c.IsForward()));
        }
    }
}
