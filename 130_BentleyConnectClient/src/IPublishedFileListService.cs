/*
 * Supplies published-file records and raises an event whenever that list changes, so consumers can
 * reload.
 */
using System;
using System.Collections.Generic;

using Bentley.Connect.Client.CloudLib.Model;

namespace Bentley.Connect.Client
{
    public interface IPublishedFileListService
    {
        event EventHandler<System.EventArgs> FileListUpdated;

        IEnumerable<PersonalPublishingFileInfo> GetPublishedFiles();
    }
}
