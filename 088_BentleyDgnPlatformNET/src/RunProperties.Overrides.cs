/*
 * Exposes, on the managed RunProperties wrapper, 32 read-only override flags and 32 clear methods,
 * one clear method per flag, each of which casts the inherited m_native pointer to the native
 * RunProperties type and hands it to a single Module1 routine. Nothing is cached here; every query
 * and every clear goes straight to the native object, so a flag reflects native state at the
 * moment it is read. Two helpers give other wrapper code the raw native pointer, and two methods
 * turn native results back into managed DgnTextStyleApplyable and DgnModel objects through
 * Convert. The wrapper has to be built around a valid native peer before any member here is used,
 * since no member checks m_native before using it.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// a container for text formatting related properties
    /// </summary>
    public partial class RunProperties : RunPropertiesBase
    {
        /// <summary>
        /// Returns the inherited m_native pointer reinterpreted as the native RunProperties type.
        /// The cast performs no check, so the result is only as valid as the peer handed to the
        /// constructor.
        /// </summary>
        public unsafe Bentley.DgnPlatform.RunProperties* GetNativeP()
        {
            return (Bentley.DgnPlatform.RunProperties*)this.m_native;
        }

        /// <summary>
        /// Static counterpart of GetNativeP for callers that may hold a null wrapper. With managed
        /// null and allowNull true it returns a null pointer. With managed null and allowNull
        /// false, reading managed.m_native throws NullReferenceException, so the flag decides
        /// whether a missing wrapper is accepted or surfaces as an error. The MarshalAs attribute
        /// requests one-byte boolean marshalling for allowNull.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.RunProperties*  GetNativeRunPropertiesP(Bentley.DgnPlatformNET.RunProperties managed, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool allowNull)
        {
            if (null == managed && allowNull)
                return null;
            // Reached for every non-null wrapper whatever allowNull says; the flag only changes
            // behaviour when managed is null.
            return (Bentley.DgnPlatform.RunProperties*) managed.m_native;

        }
        /// <summary>
        /// Wraps an existing native peer. The pointer is upcast to the native RunPropertiesBase
        /// type so the base constructor can store it as m_native, and container is forwarded
        /// unchanged to the base; this constructor does nothing else with either argument.
        /// </summary>
        internal unsafe RunProperties(Bentley.DgnPlatform.RunProperties* peer, object container)
            : base((Bentley.DgnPlatform.RunPropertiesBase*)peer, container)
        {
        }

        /// <summary>
        /// Every flag property from here down follows this shape: a getter only, which casts
        /// m_native and returns the bool from one Module1 routine. Because there is no caching, two
        /// reads can differ if the native object changes in between.
        /// </summary>
        public unsafe bool IsFontOverridden
        {
            // U1 marshals the returned bool as a single byte; every flag getter in this class
            // carries the same attribute.
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lud((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        /// <summary>
        /// The big font has its own flag, read through a routine separate from the one used for the
        /// font flag, and its own clear method further down.
        /// </summary>
        public unsafe bool IsBigFontOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.luc((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        /// <summary>
        /// IsHasColorOverridden and IsColorOverridden are separate flags read through different
        /// routines, so one can be set without the other; each is paired with its own clear method.
        /// </summary>
        public unsafe bool IsHasColorOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lub((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsColorOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lua((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        /// <summary>
        /// Bold and italic are separate flags, and the custom slant angle below is a third flag of
        /// its own, so checking one of the three says nothing about the other two.
        /// </summary>
        public unsafe bool IsBoldOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltz((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsItalicOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lty((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsCustomSlantAngleOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltx((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        /// <summary>
        /// The underline group begins here: whether text is underlined, whether an underline style
        /// is used, and the underline offset, colour, line style and weight each have an individual
        /// flag.
        /// </summary>
        public unsafe bool IsUnderlinedOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltw((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsShouldUseUnderlineStyleOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltv((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsUnderlineOffsetOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltu((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsUnderlineColorOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltt((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsUnderlineLineStyleOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lts((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsUnderlineWeightOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltr((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        /// <summary>
        /// The overline flags mirror the underline flags above one for one, in the same order:
        /// on/off, style use, offset, colour, line style and weight.
        /// </summary>
        public unsafe bool IsOverlinedOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltq((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsShouldUseOverlineStyleOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltp((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsOverlineOffsetOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lto((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsOverlineColorOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltn((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsOverlineLineStyleOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltm((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsOverlineWeightOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltl((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        /// <summary>
        /// Character spacing is split into a type flag and a value flag, each read through its own
        /// routine, so a caller that cares about spacing as a whole has to check both.
        /// </summary>
        public unsafe bool IsCharacterSpacingTypeOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltk((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsCharacterSpacingValueOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltj((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        /// <summary>
        /// The background group covers whether a background is used, the fill colour, and the
        /// border colour, line style, weight and padding, each with its own flag and its own clear
        /// method.
        /// </summary>
        public unsafe bool IsShouldUseBackgroundOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lti((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsBackgroundFillColorOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lth((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsBackgroundBorderColorOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltg((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsBackgroundBorderLineStyleOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltf((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsBackgroundBorderWeightOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lte((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsBackgroundBorderPaddingOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltd((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        /// <summary>
        /// Run offset, subscript and superscript are three independent flags here, each backed by a
        /// separate routine.
        /// </summary>
        public unsafe bool IsRunOffsetOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltc((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsSubScriptOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.ltb((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsSuperScriptOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lta((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        /// <summary>
        /// Width and height are tracked by separate flags, so either can be overridden without the
        /// other.
        /// </summary>
        public unsafe bool IsWidthOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lsz((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        public unsafe bool IsHeightOverridden
        {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return Module1.lsy((Bentley.DgnPlatform.RunProperties*)m_native)
                    ;
            }
        }
        /// <summary>
        /// Passes the cast native pointer to Module1.lsx and reinterprets the returned pointer as
        /// the native IDgnTextStyleApplyable interface. It then hands that pointer, together with
        /// this wrapper as the second argument, to Convert.IDgnTextStyleApplyableToManaged. Neither
        /// pointer cast is checked.
        /// </summary>
        public unsafe DgnTextStyleApplyable AsDgnTextStyleApplyable()
        {
            return Convert.IDgnTextStyleApplyableToManaged((Bentley.DgnPlatform.IDgnTextStyleApplyable*)Module1.lsx((Bentley.DgnPlatform.RunProperties*)m_native),
                this);
        }
        /// <summary>
        /// Follows the same pattern for a native DgnModel pointer obtained from Module1.lsu. Only
        /// that pointer goes to Convert.DgnModelToManaged; this wrapper is not passed along.
        /// </summary>
        public unsafe DgnModel GetDgnModel()
        {
            return Convert.DgnModelToManaged((Bentley.DgnPlatform.DgnModel*)Module1.lsu((Bentley.DgnPlatform.RunProperties*)m_native)
                );
        }
        /// <summary>
        /// Every Clear method from here down takes no arguments and returns nothing: it casts
        /// m_native and calls one Module1 routine. Because no result comes back, the only way to
        /// check the effect is to read native state again, for example through the matching flag
        /// property.
        /// </summary>
        public unsafe void ClearFontOverride()
        {
            Module1.lst((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        /// <summary>
        /// Clears the big font separately from the font cleared above; each has its own routine.
        /// </summary>
        public unsafe void ClearBigFontOverride()
        {
            Module1.lss((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        /// <summary>
        /// HasColor and Color are cleared by separate calls, matching their separate flags, so
        /// clearing one leaves the other call still to be made if both are wanted.
        /// </summary>
        public unsafe void ClearHasColorOverride()
        {
            Module1.lsr((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearColorOverride()
        {
            Module1.lsq((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        /// <summary>
        /// The clear methods for bold, italic, underlined, overlined, subscript and superscript put
        /// Is in their names, while their flag properties put it at the front (IsBoldOverridden,
        /// ClearIsBoldOverride), so the pairs cannot be matched by plain text substitution.
        /// </summary>
        public unsafe void ClearIsBoldOverride()
        {
            Module1.lsp((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearIsItalicOverride()
        {
            Module1.lso((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        /// <summary>
        /// The custom slant angle has its own clear method; clearing italic above does not call the
        /// slant routine.
        /// </summary>
        public unsafe void ClearCustomSlantAngleOverride()
        {
            Module1.lsn((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        /// <summary>
        /// Underline clears follow the same order as the underline flags: on/off, style use,
        /// offset, colour, line style, weight, one routine each.
        /// </summary>
        public unsafe void ClearIsUnderlinedOverride()
        {
            Module1.lsm((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearShouldUseUnderlineStyleOverride()
        {
            Module1.lsl((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearUnderlineOffsetOverride()
        {
            Module1.lsk((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearUnderlineColorOverride()
        {
            Module1.lsj((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearUnderlineLineStyleOverride()
        {
            Module1.lsi((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearUnderlineWeightOverride()
        {
            Module1.lsh((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        /// <summary>
        /// Overline clears mirror the underline clears one for one, each calling its own routine.
        /// </summary>
        public unsafe void ClearIsOverlinedOverride()
        {
            Module1.lsg((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearShouldUseOverlineStyleOverride()
        {
            Module1.lsf((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearOverlineOffsetOverride()
        {
            Module1.lse((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearOverlineColorOverride()
        {
            Module1.lsd((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearOverlineLineStyleOverride()
        {
            Module1.lsc((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearOverlineWeightOverride()
        {
            Module1.lsb((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        /// <summary>
        /// Spacing type and spacing value are cleared by separate calls, so resetting spacing fully
        /// takes both.
        /// </summary>
        public unsafe void ClearCharacterSpacingTypeOverride()
        {
            Module1.lsa((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearCharacterSpacingValueOverride()
        {
            Module1.lrz((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        /// <summary>
        /// The background clears cover background use, fill colour and the four border settings,
        /// one call per setting.
        /// </summary>
        public unsafe void ClearShouldUseBackgroundOverride()
        {
            Module1.lry((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearBackgroundFillColorOverride()
        {
            Module1.lrx((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearBackgroundBorderColorOverride()
        {
            Module1.lrw((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearBackgroundBorderLineStyleOverride()
        {
            Module1.lrv((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearBackgroundBorderWeightOverride()
        {
            Module1.lru((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearBackgroundBorderPaddingOverride()
        {
            Module1.lrt((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        /// <summary>
        /// Run offset, subscript and superscript each need their own clear call; none of these
        /// methods calls more than one routine.
        /// </summary>
        public unsafe void ClearRunOffsetOverride()
        {
            Module1.lrs((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearIsSubScriptOverride()
        {
            Module1.lrr((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearIsSuperScriptOverride()
        {
            Module1.lrq((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        /// <summary>
        /// Width and height are the last pair and are cleared separately, like every other setting
        /// in this class.
        /// </summary>
        public unsafe void ClearWidthOverride()
        {
            Module1.lrp((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }
        public unsafe void ClearHeightOverride()
        {
            Module1.lro((Bentley.DgnPlatform.RunProperties*)m_native)
                ;
        }

    }

}
