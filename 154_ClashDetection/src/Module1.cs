/*
 * Static helpers for the clash detection UI, with no shared state and no required call order. They
 * pick an image index for a criteria type and validation state, build a 16-point polygon scaled to
 * an icon size, map criteria types to keyin words, test an element descriptor's element type, and
 * create a localized label and a padded separator.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Bentley.ClashDetection;
using Bentley.Ustn;

internal unsafe partial class Module1 : Bentley.Ustn.ClashDetectionNativeModule
{
    internal static int getImageIndex(CriteriaType type, CriteriaValidation validation)
    {
        // Each type has its own run of indices: Level is 0–2 and Reference is 3–5. NamedGroup has
        // only 6 for Valid and 7 for Error, so NamedGroup with Warning falls through to -1, as
        // does any unlisted type.
        switch (type)
        {
            case CriteriaType.Level:
                switch (validation)
                {
                    case CriteriaValidation.Valid:
                        return 0;
                    case CriteriaValidation.Warning:
                        return 1;
                    case CriteriaValidation.Error:
                        return 2;
                }
                break;
            case CriteriaType.Reference:
                switch (validation)
                {
                    case CriteriaValidation.Valid:
                        return 3;
                    case CriteriaValidation.Warning:
                        return 4;
                    case CriteriaValidation.Error:
                        return 5;
                }
                break;
            case CriteriaType.NamedGroup:
                switch (validation)
                {
                    case CriteriaValidation.Valid:
                        return 6;
                    case CriteriaValidation.Error:
                        return 7;
                }
                break;
        }
        return -1;
    }

    internal static PointF[] generateClashPolygon(uint size)
    {
        // Subtracting one keeps every coordinate within 0..size-1. For example, size 33 gives
        // extent 32, unit 1, inner 2, shallow 6, deep 11 and half 16.
        size = size - 1u;
        float extent = (float)size;
        float unit = extent / 32f;
        float inner = unit * 2f;
        float shallow = unit * 6f;
        float deep = unit * 11f;
        float half = extent * 0.5f;

        // Even-indexed points sit 2 units in from the edge at the corners and edge midpoints.
        // Odd-indexed points are pulled inward to the 6/11 offsets, so the outline zigzags around
        // the square.
        PointF[] points = new PointF[16];
        points[0] = new PointF(inner, inner);
        points[1] = new PointF(deep, shallow);
        points[2] = new PointF(half, inner);
        points[3] = new PointF(extent - deep, shallow);
        points[4] = new PointF(extent - inner, inner);
        points[5] = new PointF(extent - shallow, deep);
        points[6] = new PointF(extent - inner, half);
        points[7] = new PointF(extent - shallow, extent - deep);
        points[8] = new PointF(extent - inner, extent - inner);
        points[9] = new PointF(extent - deep, extent - shallow);
        points[10] = new PointF(half, extent - inner);
        points[11] = new PointF(deep, extent - shallow);
        points[12] = new PointF(inner, extent - inner);
        points[13] = new PointF(shallow, extent - deep);
        points[14] = new PointF(inner, half);
        points[15] = new PointF(shallow, deep);
        return points;
    }

    internal static string getKeyinName(Criteria criteria)
    {
        // Any type other than the three listed gives an empty string.
        switch (criteria.Type)
        {
            case CriteriaType.Level:
                return "LEVEL";
            case CriteriaType.Reference:
                return "REFERENCE";
            case CriteriaType.NamedGroup:
                return "NAMEDGROUP";
            default:
                return string.Empty;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool isNamedGroupDescr([In] msElementDescr* descr)
    {
        // A null descriptor counts as not a named group rather than being dereferenced.
        if (descr == null)
        {
            return false;
        }
        // This reads a 16-bit value at byte offset 40 of the descriptor and accepts only the
        // values 110 and 111.
        ushort hdrElementType = *(ushort*)((byte*)descr + 40);
        int num;
        if (110 != hdrElementType && 111 != hdrElementType)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        bool isNamed = ((System.Byte)num) != 0;
        return isNamed;
    }

    internal static System.Windows.Forms.Label createLabel(string localizableKey)
    {
        // The label sizes to its text and stays left-aligned in its cell. The text comes from a
        // localized string lookup by key.
        System.Windows.Forms.Label labelControl = new System.Windows.Forms.Label
                                                    {
                                                        AutoSize = true,
                                                        Anchor = AnchorStyles.Left,
                                                        TextAlign = ContentAlignment.MiddleLeft,
                                                        Text = Bentley.ClashDetection.Utility.GetLocalizedString(localizableKey)
                                                    };
        return labelControl;
    }

    internal static unsafe System.Windows.Forms.Control createSeparator()
    {
        Separator separator = new Separator();
        // This adds 8 pixels of space above and below the separator and none at the sides.
        System.Windows.Forms.Padding p = new System.Windows.Forms.Padding(0, 8, 0, 8);
        separator.Margin = p;
        return separator;
    }
}
