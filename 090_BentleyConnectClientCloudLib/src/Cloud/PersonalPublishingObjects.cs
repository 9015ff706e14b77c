/*
 * Property bags for collection-shaped payloads: a container exposes Collection, which carries
 * Version, Href, Items, Template and, for two of them, Error. PersonalPublishingErrorDTO's
 * collection carries a detailed Error, while the file collection carries the memberless
 * EmptyError. Items in the file, invitee and consumer collections each hold an Href and an array
 * of PersonalPublishingPropertyDTO name/value pairs. The invitee and consumer collections use
 * PersonalPublishingTemplateDTO for Template, not the local Template type.
 */
#define LOGGING_VS

using System;

#region Using directives

#endregion Using directives
namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// Has no members; used as the Template type by ErrorCollection and
    /// PersonalPublishingFileCollection.
    /// </summary>
    internal class Template
    {
    };

    /// <summary>
    /// Title, Code and Message are all plain strings, so any numeric code stays text.
    /// </summary>
    internal class Error
    {
        public string Title { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
    };

    internal class ErrorCollection
    {
        public string Version { get; set; }
        public string Href { get; set; }
        public Template Template { get; set; }
        public Error Error { get; set; }
    };

    internal class PersonalPublishingErrorDTO
    {
        public ErrorCollection Collection { get; set; }
    };

    internal class PersonalPublishingFileItem
    {
        public string Href { get; set; }
        public PersonalPublishingPropertyDTO[] Data { get; set; }
    };

    /// <summary>
    /// Has no members, unlike Error; PersonalPublishingFileCollection uses it so its Error slot
    /// holds no details.
    /// </summary>
    internal class EmptyError
    {
    };

    internal class PersonalPublishingFileCollection
    {
        public string Version { get; set; }
        public string Href { get; set; }
        public PersonalPublishingFileItem[] Items { get; set; }
        public Template Template { get; set; }
        public EmptyError Error { get; set; }
    };

    internal class PersonalPublishingFileCollectionDTO
    {
        public PersonalPublishingFileCollection Collection { get; set; }
    };

    internal class InviteeDTO
    {
        public string Href { get; set; }

        public PersonalPublishingPropertyDTO[] Data { get; set; }
    };

    internal class PublishedFilesInviteeCollectionDTO
    {
        public string Version { get; set; }
        public string Href { get; set; }
        public InviteeDTO[] Items { get; set; }
        public PersonalPublishingTemplateDTO Template { get; set; }
    };

    internal class PublishedFilesInviteeContainerDTO
    {
        public PublishedFilesInviteeCollectionDTO Collection { get; set; }
    };

    /// <summary>
    /// Single-field body naming the invited user by email.
    /// </summary>
    internal class PublishedFileInvitationRequest
    {
        public string InvitedUserEmail { get; set; }
    };

    internal class ConsumerDTO
    {
        public string Href { get; set; }

        public PersonalPublishingPropertyDTO[] Data { get; set; }
    };

    internal class PublishedFilesConsumerCollectionDTO
    {
        public string Version { get; set; }
        public string Href { get; set; }
        public ConsumerDTO[] Items { get; set; }
        public PersonalPublishingTemplateDTO Template { get; set; }
    };

    internal class PublishedFilesConsumerContainerDTO
    {
        public PublishedFilesConsumerCollectionDTO Collection { get; set; }
    };
}
