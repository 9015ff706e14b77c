using System;
using Bentley.Connect.Client.PrefSyncAPI.Models;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    //DB Tables
    enum DBTable { ProfileRegistrationApps, ProfileRegistrationFiles, ProfileJobsQueue };

    //Define all fields as enum for quick reference
    enum PrefAppField { UserID, PrefID, ProductID, ProductVersion, LastSynchronized, Status, ProjectID, LocalFolderPath };
    /// <summary>
    /// Order must follow the column order of the files table.
    /// </summary>
    enum PrefFileField { PrefID, FileID, ETag, RelFilePath };
    /// <summary>
    /// Order must follow the column order of the jobs table.
    /// </summary>
    enum PrefJobsField { UserID, ProductID, ProductVersion, SyncJobAction, JobTimeStamp, ProjectID, FilePaths };

    //Enum for Select Criteria
    enum SelectionCriteria { PrefID, UserID, ProjectID, FileID, Etag, RelFilePath, LastSynchronized, LocalFolderPath, 
        /// <summary>
        /// Combined members name the columns matched together in one query, such as ProductID with
        /// ProductVersion and UserID.
        /// </summary>
        ProductIDProductVersion, ProductIDProductVersionUserID, ProductIDProductVersionUserIDProjectID, JobTimeStamp, 
        Status, All };

    //Enum for SyncJobAction field
    public enum SyncJobAction { PUSH, PULL, SYNC };
}
