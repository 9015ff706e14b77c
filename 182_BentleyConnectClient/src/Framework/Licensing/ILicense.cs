using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.Framework.Licensing
{
    public interface ILicense : IDisposable
    {
        #region Properties

        /// <summary>
        /// True if the license is a desktop license
        /// </summary>
        bool IsDesktopLicenseStarted { get; }

        /// <summary>
        /// Organization id from the license client, or 0 when it cannot be read.
        /// </summary>
        int Organization { get; }

        #endregion

        #region Methods

        #region Operations

        /// <summary>
        /// Operation to start a basic license
        /// </summary>
        void StartLicense();

        /// <summary>
        /// Operation to stop a basic license
        /// </summary>
        void StopLicense();

        /// <summary>
        /// Operation to start SELECT license heartbeats
        /// </summary>
        void Run();

        /// <summary>
        /// Operation to restart a desktop license
        /// </summary>
        void RestartDesktopLicense(List<LicenseAttribute> attributes);

        /// <summary>
        /// Operation to stop a currently running desktop license
        /// </summary>
        void StopDesktopLicense();

        /// <summary>
        /// Records one use of a feature against this license's current usage.
        /// </summary>
        void MarkFeature(Guid featureId);

        /// <summary>
        /// Does nothing in ClassicLicense.
        /// </summary>
        void AlertConnectionClientAvailable(Guid userId);
        /// <summary>
        /// Returns the new usage id; Guid.Empty if no id was assigned.
        /// </summary>
        Guid StartAdditionalLicense(int productId, string version);
        /// <summary>
        /// Records a feature against the given usage rather than this license's own.
        /// </summary>
        void MarkFeature(Guid usageId, Guid featureId);
        #endregion
        #endregion
    }
}
