/*
 * Projection variant and attachment target; the attachment enum uses -1 for None so that Material
 * can be 0.
 */
using System.ComponentModel.DataAnnotations;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
{
    public enum ProjectionVariant : int
    {

        None = 0,
        CylindricalCapped = 1
    }

    public enum ProjectionAttachmentType : int
    {
        None = -1,
        Material = 0,
        Group = 1,
        Element = 2
    }
}
