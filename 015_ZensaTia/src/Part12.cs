/*
 * Exposes five nullable measurements and the deck kind of an ISM parametric steel deck as
 * read-only WellaNor and ZensaTia nullable values. Each wrapper keeps the deck object and reads
 * the property through the IIsmSteelDeck interface. HasValue reports whether the property is set,
 * and Value either returns it or throws when it is null. Writing Value or calling Clear on any of
 * these wrappers throws, so they can only observe the deck; changes have to be made on the deck
 * itself.
 */
namespace ZensaTia
{
    /// <summary>
    /// Wraps the coverage width. The getter reads the property twice, once for the null test and
    /// once for the value, and both reads go to the live deck object rather than to a cached copy.
    /// </summary>
    internal class CIIsmParametricSteelDeck_CoverageWidth : WellaNor.INullableDouble
    {
        /// <summary>
        /// Deck supplied at construction; every member dereferences it, so it must not be null.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck mOriginal;
        public CIIsmParametricSteelDeck_CoverageWidth(Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).CoverageWidth != null)
                {
                    // The explicit double cast leaves the stored number unchanged, so a stored 0.6
                    // comes back as 0.6. Zero is a real value here, distinct from no value.
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).CoverageWidth.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                // Throwing instead of ignoring the write means a caller that assumes the property
                // is writable finds out at once instead of silently losing the value.
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                // Only the null test decides presence, so a stored 0 counts as present.
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).CoverageWidth != null;
            }
        }
        public void Clear()
        {
            // Clear is refused the same way as the setter, so HasValue can never be turned false
            // through this wrapper.
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Returns the deck kind enum. Unlike the double wrappers, it implements a ZensaTia interface,
    /// but it follows the same read-only contract.
    /// </summary>
    internal class CIIsmParametricSteelDeck_DeckKind : ZensaTia.INullableIsmSteelDeckKind
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck mOriginal;
        public CIIsmParametricSteelDeck_DeckKind(Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck Original)
        {
            mOriginal = Original;
        }
        public global::Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).DeckKind != null)
                {
                    return (global::Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind)((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).DeckKind.Value;
                }
                // Callers that may meet a deck without a kind must check HasValue first, because
                // reading an unset kind always ends here.
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).DeckKind != null;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Depth wrapper; it behaves like the coverage width wrapper apart from the property it reads.
    /// </summary>
    internal class CIIsmParametricSteelDeck_Depth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck mOriginal;
        public CIIsmParametricSteelDeck_Depth(Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).Depth != null)
                {
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).Depth.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).Depth != null;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Overlap width wrapper with the same get-or-throw and read-only rules.
    /// </summary>
    internal class CIIsmParametricSteelDeck_OverlapWidth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck mOriginal;
        public CIIsmParametricSteelDeck_OverlapWidth(Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).OverlapWidth != null)
                {
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).OverlapWidth.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).OverlapWidth != null;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Sheet width wrapper; on a deck with no sheet width, Value throws while HasValue is false.
    /// </summary>
    internal class CIIsmParametricSteelDeck_SheetWidth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck mOriginal;
        public CIIsmParametricSteelDeck_SheetWidth(Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).SheetWidth != null)
                {
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).SheetWidth.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).SheetWidth != null;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }

    /// <summary>
    /// Thickness wrapper, the last of the read-only deck measurements.
    /// </summary>
    internal class CIIsmParametricSteelDeck_Thickness : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck mOriginal;
        public CIIsmParametricSteelDeck_Thickness(Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).Thickness != null)
                {
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).Thickness.Value;
                }
                throw new System.Exception("Doesn't have value");
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).Thickness != null;
            }
        }
        public void Clear()
        {
            // Like every Clear in this group, this throws even when the thickness is already null.
            throw new System.Exception("It's readonly");
        }
    }

}
