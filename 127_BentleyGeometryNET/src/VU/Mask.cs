/*
 * Wraps a 32-bit flag word carried by graph nodes and predefines named single-bit and combined
 * masks. BitString renders the low 2, 16 or 32 bits as text, taking the character for each bit
 * from OnChar when set and OffChar when clear.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Bentley.GeometryNET.VU
    {
    /// <summary>Bit mask of flags carried by graph nodes.</summary>
    public struct Mask
        {
        /// <summary>
        /// Raw flag bits, which MateMaskTester and NodeMaskTester pass to native calls.
        /// </summary>
        internal uint mask;

        /// <summary>
        /// Both tables hold 32 characters, one per bit position, indexed by BitString.
        /// </summary>
        private static readonly string OnChar = "BXeSVKRGUVDfhvs ****************";
        private static readonly string OffChar = "____....____....____....____....";

        public static readonly Mask BOUNDARY_EDGE = new Mask (1u);
        public static readonly Mask EXTERIOR_EDGE = new Mask (2u);
        /// <summary>
        /// INPUT_A_EDGE and RULE_EDGE share the value 64, and INPUT_B_EDGE and GRID_EDGE share 128,
        /// so a bit test cannot tell either pair apart.
        /// </summary>
        public static readonly Mask INPUT_A_EDGE = new Mask (64u);
        public static readonly Mask INPUT_B_EDGE = new Mask (128u);
        public static readonly Mask NULL_EDGE = new Mask (4u);
        public static readonly Mask SEAM_EDGE = new Mask (8u);
        public static readonly Mask AT_VERTEX = new Mask (16u);
        public static readonly Mask KNOT_EDGE = new Mask (32u);
        public static readonly Mask RULE_EDGE = new Mask (64u);
        public static readonly Mask GRID_EDGE = new Mask (128u);
        public static readonly Mask U_SLICE = new Mask (256u);
        public static readonly Mask V_SLICE = new Mask (512u);
        public static readonly Mask DISCONTINUITY_EDGE = new Mask (1024u);
        public static readonly Mask NULL_FACE = new Mask (2048u);
        public static readonly Mask SILHOUETTE_EDGE = new Mask (4096u);
        public static readonly Mask SILHOUETTE_VERTEX = new Mask (8192u);
        public static readonly Mask SECTION_EDGE = new Mask (16384u);
        /// <summary>
        /// Evaluates to 3311 (bits 0, 1, 2, 3, 5, 6, 7, 10, 11), leaving out AT_VERTEX, U_SLICE and
        /// V_SLICE.
        /// </summary>
        public static readonly Mask ALL_FIXED_EDGES_MASK = new Mask (NULL_FACE.mask | DISCONTINUITY_EDGE.mask | GRID_EDGE.mask | RULE_EDGE.mask | KNOT_EDGE.mask | SEAM_EDGE.mask | NULL_EDGE.mask | EXTERIOR_EDGE.mask | BOUNDARY_EDGE.mask);
        public static readonly Mask ALL = new Mask (uint.MaxValue);
        public static readonly Mask NONE = new Mask (0u);

        public Mask (uint value)
            {
            mask = value;
            }

        /// <summary>True if any bit is set.</summary>
        public bool AsBool
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return mask != 0u; }
            }

        /// <summary>Describe the mask bits as a string, one character per bit.</summary>
        public string BitString (Mask.BlockSelect selector)
            {
            // BXOnly gives 2 bits, Fixed gives 16, and ALL or any other value gives 32. For
            // example, mask 5 with BXOnly yields OnChar[0] followed by OffChar[1].
            int bitCount = 32;
            if (selector == Mask.BlockSelect.BXOnly)
                bitCount = 2;
            else if (selector == Mask.BlockSelect.Fixed)
                bitCount = 16;

            StringBuilder builder = new StringBuilder ();
            for (int bit = 0; bit < bitCount; bit++)
                {
                // Bit 31 is checked through the int sign bit, since 1 << 31 is int.MinValue.
                if (((int) mask & (1 << bit)) != 0)
                    builder.Append (OnChar[bit]);
                else
                    builder.Append (OffChar[bit]);
                }
            return builder.ToString ();
            }

        /// <summary>Selects which bits BitString describes.</summary>
        public enum BlockSelect : int
            {
            ALL = 0,
            BXOnly = 1,
            Fixed = 2,
            }
        }
    }
