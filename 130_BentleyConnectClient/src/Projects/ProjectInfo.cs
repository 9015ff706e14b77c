/*
 * View model for one project row: it holds project fields as plain auto-properties plus four flags
 * whose setters raise PropertyChanged through MvvmLight's ViewModelBase, so bound views update.
 * The copying constructor fills it from an IWSGProjectInfo, turns null strings into empty ones,
 * and logs any failure instead of throwing.
 */
using System;

using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Cloud.Interface;

using Bentley.Connect.Client.Framework;
using GalaSoft.MvvmLight;
using Common.Logging;

namespace Bentley.Connect.Client.Projects
{
    // Binds to a Project ListView control

    public class ProjectInfo : ViewModelBase, IWSGProjectInfo
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ProjectInfo));

        // private variables and defaults

        private bool m_isFavorite = false;
        private bool m_isMRU = false;
        private bool m_hasInvitedMe = false;
        private bool m_showDetails = false;

        // public properties

        public string Name { get; set; }
        /// <summary>
        /// These auto-properties, like Name, raise no change notification, so values set after
        /// binding do not reach the view.
        /// </summary>
        public string Id { get; set; }
        public string Description { get; set; }
        public string Active { get; set; }
        public string AssetType { get; set; }
        public string Industry { get; set; }
        public string LastModified { get; set; }
        public string Location { get; set; }
        public string Number { get; set; }
        public string RegisteredDate { get; set; }
        public string Status { get; set; }
        public bool eBBacked { get; set; }
        public int AssetTypeId { get; set; }
        public int IndustryId { get; set; }
        /// <summary>
        /// The copying constructor does not set this, Longitude, LocationIsUsingLatLong,
        /// CountryCode, RegisteredDate or eBBacked, so they keep their defaults unless assigned
        /// elsewhere.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool LocationIsUsingLatLong { get; set; }
        public string CountryCode { get; set; }

        public bool IsFavorite
        {
            get
            {
                return m_isFavorite;
            }
            set
            {
                // Notifies only on a real change, so setting the same value twice raises at most
                // one event.
                if(m_isFavorite != value)
                {
                    m_isFavorite = value;
                    // add 'IsFavorite' property to PropertyChanged event
                    RaisePropertyChanged("IsFavorite");
                }
            }
        }

        public bool IsMRU
        {
            get
            {
                return m_isMRU;
            }
            set
            {
                // Uses the same change-only notification as IsFavorite.
                if(m_isMRU != value)
                {
                    m_isMRU = value;
                    // add 'IsMRU' property to PropertyChanged event
                    RaisePropertyChanged("IsMRU");
                }
            }
        }

        public bool HasInvitedMe
        {
            get
            {
                return m_hasInvitedMe;
            }
            set
            {
                if(m_hasInvitedMe != value)
                {
                    m_hasInvitedMe = value;
                    // add 'HasInvitedMe' property to PropertyChanged event
                    RaisePropertyChanged("HasInvitedMe");
                }
            }
        }

        public bool ShowDetails
        {
            get
            {
                return m_showDetails;
            }
            set
            {
                // Unlike the other flags, ShowDetails raises PropertyChanged on every set, even
                // when the value is unchanged.
                m_showDetails = value;
                // add 'ShowDetails' property to PropertyChanged event
                RaisePropertyChanged("ShowDetails");
            }
        }

        /// <summary>
        /// Leaves every field at its default, including null strings.
        /// </summary>
        public ProjectInfo()
        {}

        public ProjectInfo(IWSGProjectInfo iProjectInfo)
        {
            // need the info object to not be null
            try
            {
                // A null iProjectInfo throws on this first read, and the catch logs it and leaves
                // the defaults. Active is copied without the empty-string fallback, so it can be
                // null.
                Active = iProjectInfo.Active;
                AssetTypeId = iProjectInfo.AssetTypeId;
                AssetType = iProjectInfo.AssetType ?? "";
                Description = iProjectInfo.Description ?? "";
                // A missing Id is logged but still copied, so Id can be null on the result.
                if (iProjectInfo.Id == null)
                {
                    var errorMessage = $"No ID available in Project name={iProjectInfo.Name ?? ""}  number={iProjectInfo.Number ?? ""}";
                    s_logger.Error(errorMessage);
                }
                Id = iProjectInfo.Id;
                IndustryId = iProjectInfo.IndustryId;
                Industry = iProjectInfo.Industry ?? "";
                LastModified = iProjectInfo.LastModified ?? "";
                Location = iProjectInfo.Location ?? "";
                Name = iProjectInfo.Name ?? "";
                Number = iProjectInfo.Number ?? "";
                Status = iProjectInfo.Status ?? "";

                // These go through the notifying setters, but since the defaults are false, only
                // true values raise events here.
                IsFavorite = iProjectInfo.IsFavorite;
                IsMRU = iProjectInfo.IsMRU;
                HasInvitedMe = iProjectInfo.HasInvitedMe;
            }
            catch (Exception ex)
            {
                // An exception part way through keeps the fields already set and leaves the rest
                // at their defaults.
                s_logger.Error("Type conversion error : ProjectInfo(IProjectInfo)", ex);
            }
        }
    }
}
