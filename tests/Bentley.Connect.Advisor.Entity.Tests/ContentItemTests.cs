using System;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Xunit;

namespace Bentley.Connect.Advisor.Entity.Tests
{
    /// <summary>
    /// Content items as the advisor shows them: the course levels and date formats come from the SmartAdvisor
    /// string tables (093).
    /// </summary>
    public class ContentItemTests
    {
        [Fact]
        public void A_course_item_shows_its_level_and_date()
        {
            var item = new SharepointItem { CourseLevel = "Intermediate" };
            var post = new YammerItem { Title = "Tip", Description = "", LastUpdatedDate = "Mon, 02 Mar 2026 14:05:00 (UTC)" };

            Assert.Equal(2, item.CourseLevelInt);
            Assert.Equal("Mar 02, 2026", post.LastUpdatedDate);
            Assert.Equal("Mar 02, 2026", Newtonsoft.Json.JsonConvert.DeserializeObject<YammerItem>(Newtonsoft.Json.JsonConvert.SerializeObject(post)).LastUpdatedDate);
        }

        [Fact]
        public void An_unknown_course_level_counts_as_none()
        {
            Assert.Equal(0, new SharepointItem { CourseLevel = "Expert" }.CourseLevelInt);
            Assert.Equal(3, new SharepointItem { CourseLevel = "Advanced" }.CourseLevelInt);
        }

        [Fact]
        public void Script_is_taken_out_of_html_even_when_it_came_encoded()
        {
            var item = new SharepointItem();

            string plain = item.GetSafeHtmlString("<b>Tip</b><script>alert(1)</script>");
            string encoded = item.GetSafeHtmlString("&lt;p&gt;Read&lt;/p&gt;&lt;script&gt;alert(1)&lt;/script&gt;");

            Assert.Equal("<b>Tip</b>", plain);
            Assert.Equal("<p>Read</p>", encoded);
        }

        [Fact]
        public void Service_dates_and_scores_read_the_same_in_a_german_culture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var course = Newtonsoft.Json.JsonConvert.DeserializeObject<LearnModel.LearnItem>("{\"LastUpdatedDate\":\"12/31/2020 10:00:00\"}");
                var post = new RSSItem(new CommunitiesRawItem { SearchFields = new[] { new SearchField { Name = "score", Value = "1.5" } } });

                Assert.Equal("Dec 31, 2020", course.LastUpdatedDate);
                Assert.Equal(1.5, post.Relevance);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void A_long_description_is_cut_after_a_whole_word()
        {
            Assert.Equal("Hello...", StringHelper.GetRestrictedString("<p>Hello</p> world again", 5));
            Assert.Equal("Intro...", StringHelper.GetRestrictedTitle("Introduction", 5));
            Assert.Equal(string.Empty, StringHelper.GetRestrictedString(null, 5));
        }
    }
}
