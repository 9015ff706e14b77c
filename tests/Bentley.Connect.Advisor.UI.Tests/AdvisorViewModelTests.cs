using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Advisor.Business.RelevanceCalculation;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.ViewModels;
using Xunit;
using Resources = Bentley.Connect.SmartAdvisor.UI.Properties.Resources;

namespace Bentley.Connect.Advisor.UI.Tests
{
    /// <summary>
    /// The advisor UI's logic that runs without WPF (which Mono lacks): the relevance manager's rows over the search
    /// weights, the feed reader that the advisor view model fills from each channel's cache, and the knowledge map editor's
    /// form check.
    /// </summary>
    public class AdvisorViewModelTests
    {
        [Fact]
        public void RelevanceManagerShowsEachWeightByNameWithItsDefaultAndZeroWhenItHasNone()
        {
            Relevance.relevanceDict = new Dictionary<string, double> { { "Chm_title_exact_match_multiply_factor", 5 }, { "Yammer_Description", 2 }, { "Unlisted_weight", 4 } };
            Relevance.relevanceDefaultDict = new Dictionary<string, double> { { "Chm_title_exact_match_multiply_factor", 3 }, { "Yammer_Description", 1 } };

            var rows = new RelevanceManagerViewModel().RelevanceWeights;

            Assert.Equal(new[] { "CHM Title Exact Match Multiply Factor", "Yammer Description", "" }, rows.Select(w => w.Name));
            Assert.Equal(new double[] { 5, 2, 4 }, rows.Select(w => w.Value));
            Assert.Equal(new double[] { 3, 1, 0 }, rows.Select(w => w.DefaultValue));
        }

        [Fact]
        public void FeedReaderFilesItemsUnderTheirCategoriesAndSkipsMissingItems()
        {
            var tips = new RSSItem { Title = "Tips", Categories = new List<string> { "Tips", "Modeling" } };
            var untagged = new RSSItem { Title = "Untagged", Categories = new List<string>() };
            var reader = new CAFeedReader();

            reader.LoadCommonUrlDirectly(new List<CommonItem> { tips, null, untagged }, reader.RegionCommonItems, reader.CategoryCommonItems,
                reader.LanguageCommonItems, new Dictionary<string, List<CommonItem>>(), reader.CourseLevelCommonItems, reader.ItemsCategory, reader.CommonItemList);
            reader.LoadCommonUrlDirectly(null, reader.CommonItemList);

            Assert.Equal(new[] { tips }, reader.CategoryCommonItems["Tips"]);
            Assert.Equal(new[] { tips }, reader.CategoryCommonItems["Modeling"]);
            Assert.Equal(new[] { untagged }, reader.CategoryCommonItems[Resources.NoTag]);
            Assert.Equal(new[] { tips, untagged }, reader.RegionCommonItems[Resources.NoRegion]);
            Assert.Equal(new[] { tips, untagged }, reader.CommonItemList.Distinct());
        }

        // Saving a map checks the form first (the save handlers themselves need WPF's MessageBox, which Mono lacks).
        [Fact]
        public void AKnowledgeMapWithNoReleaseLabelIsNotSavedAndAsksForOne()
        {
            ResourceProvider.Initialize();
            var viewModel = new EditKnowledgeMapViewModel(1) { SelectedProduct = new Product { ProductID = 1 }, SelectedLevel = "Beginner",
                SelectedGeneration = "V8i", SeqNo = "1", Title = "Map", Tags = "Intro", Description = "First steps" };
            viewModel.Dispose();

            Assert.False(viewModel.ValidateViewModelProperties());
            Assert.Equal("Please Select Release Label.", viewModel.ErrorMessage);
        }
    }
}
