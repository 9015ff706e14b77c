using System;
using Xunit;
using Features = Bentley.Structural.Ism.SynchronizerSupport.IsmLicensingManager.IsmFeatures;

namespace Bentley.Structural.Ism.SynchronizerSupport.Tests
{
    public class IsmLicensingManagerTests
    {
        /// <summary>
        /// The licence is started once, through the licence server's client, which refuses here: no usage session,
        /// so no feature is marked used; marking before the start, or an API version without a feature, is an error.
        /// </summary>
        [Fact]
        public void RefusedLicence_MarksNoFeature_AndMisuseIsAnError()
        {
            Exception early = Assert.Throws<Exception>(() => IsmLicensingManager.MarkFeature(Features.CreateIfc));
            Assert.Equal("An internal error occurred. MarkFeature called before Initialize", early.Message);

            IsmLicensingManager.Initialize();

            Assert.False(IsmLicensingManager.MarkFeature(Features.CreateIfc));
            Assert.False(IsmLicensingManager.MarkApiVersionFeature(5));
            Assert.False(IsmLicensingManager.MarkFeature(Features.Undefined));
            Exception unknown = Assert.Throws<Exception>(() => IsmLicensingManager.MarkApiVersionFeature(6));
            Assert.Equal("An internal error occurred. Unexpected ISM version", unknown.Message);
        }
    }
}
