/*
 * Run ignores both ids and returns true without doing any work.
 */
using Bentley.Licensing.LicenseManagement.Interfaces;
using System;

namespace Bentley.Licensing.LicenseManagement.Handlers
{
    public class StartServerHeartbeatHandler
    {
        public bool Run(Guid clientApiId, Guid usageId)
        {
            return true;
        }
    }
}
