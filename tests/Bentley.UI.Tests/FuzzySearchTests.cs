/*
 * Drives the fuzzy search filter directly through a subclass that exposes its protected accept
 * predicate, with minimal item and provider types behind it. The engine should set each item's
 * Score to the smallest edit distance across its fields and accept the close items. The
 * Jaro-Winkler algorithm should give a small distance for a swapped letter pair and accept it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Bentley.UI.Search;
using Xunit;

namespace Bentley.UI.Tests
{
    public class FuzzySearchTests
    {
        class Item : ISearchItem
        {
            public Item(params string[] data) { SearchData = data; }
            public IEnumerable<string> SearchData { get; private set; }
            public double Score { get; set; }
        }

        class Provider : ISearchDataProvider
        {
            public IEnumerable SearchCollection { get { return new List<Item>(); } }
            public ICollectionView FilteredCollection { get; set; }
            public string SearchString { get; set; }
        }

        // The filter the engine installs on the view (the WPF view itself is not available under Mono).
        class Engine : FuzzySearchEngine
        {
            /// <summary>
            /// Builds the engine with a delegate that ORs two flags and with Levenshtein distance
            /// as its algorithm.
            /// </summary>
            public Engine(ISearchDataProvider provider) : base(provider, (a, b) => a || b, new LevenshteinAlgorithm()) { }
            public bool Accepts(object item) { return AcceptPredicate(item); }
        }

        [Fact]
        public void FilterKeepsCloseItemsScoredByTheirBestField()
        {
            var engine = new Engine(new Provider { SearchString = "bolt" });
            // Worked scores: "bolt" matches exact's second field, so its best is 0 even though its
            // first field is far off. "bold" is one substitution from "bolt", so it scores 1.
            Item exact = new Item("Hex bolt M12", "bolt"), close = new Item("bold"), far = new Item("washer");

            Assert.True(engine.Accepts(exact));
            Assert.True(engine.Accepts(close));
            Assert.False(engine.Accepts(far));
            Assert.Equal(0.0, exact.Score);
            Assert.Equal(1.0, close.Score);
            Assert.Equal(6.0, far.Score);
            // An item with no fields has no best distance, and the filter is expected to throw
            // rather than score it.
            Assert.Throws<InvalidOperationException>(() => engine.Accepts(new Item()));
        }
    
        [Fact]
        public void JaroWinklerScoresADistanceOnEveryPath()
        {
            var jw = new JaroWinklerAlgorithm();
            double near = jw.ComputeDistance("MARTHA", "MARHTA");
            Assert.InRange(near, 0.03, 0.05);
            Assert.True(jw.ComputeAcceptance(near, "MARTHA", "MARHTA"));
            // nothing in common is the largest distance, not a perfect match
            Assert.False(jw.ComputeAcceptance(jw.ComputeDistance("bolt", "washer"), "bolt", "washer"));
        }
    }
}
