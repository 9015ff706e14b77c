/*
 * Carries one usage record as public mutable fields; unset Guids stay Guid.Empty and unset strings
 * stay null.
 */
using System;

namespace Bentley.Licensing.LicenseManagement
{
    public class UsagePostEvent
    {
        public Guid UsageId;
        public Guid ImsId;
        public int ProductId;
        public string FeatureString;
        public string ProductVersion;
        public Guid ProjectId;
        public string UsageType;
    }
}
