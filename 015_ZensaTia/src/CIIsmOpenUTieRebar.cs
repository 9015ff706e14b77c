/*
 * Provides read-only nullable views of five IIsmOpenUTieRebar properties (ActualSpacing,
 * AutoBarCount, AutoDetailedLength, AutoGroupBarWeight and AutoLayoutLength), each reached through
 * the IIsmPerpendicularRebar interface. Each class holds only the tie rebar reference and reads
 * the property fresh on every call. HasValue tests for null, and Value returns the converted value
 * or throws when it is null. Both assigning Value and calling Clear throw, so none of these
 * wrappers ever writes to the rebar.
 */
using System;

using CI_0 = WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Double wrapper for ActualSpacing. It has no path that stores a value.
    /// </summary>
    internal class CIIsmOpenUTieRebar_ActualSpacing : CI_0.INullableDouble
        {
        /// <summary>
        /// Must be non-null, because every member reads through it.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;

        public CIIsmOpenUTieRebar_ActualSpacing (Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                // With ActualSpacing at 0.15, Value returns 0.15. When it is null, the getter
                // throws instead.
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).ActualSpacing)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).ActualSpacing;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                // Throws for any assigned value and stores nothing.
                throw new System.Exception ("It's readonly");
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).ActualSpacing); }
            }
        public void Clear ()
            {
            // Even clearing to null is refused, so the property keeps whatever the rebar holds.
            throw new System.Exception ("It's readonly");
            }
        }

    /// <summary>
    /// Int wrapper for AutoBarCount. Here it is read through IIsmPerpendicularRebar, whereas the
    /// layer parallel rebar's version reads it through IIsmParallelRebar.
    /// </summary>
    internal class CIIsmOpenUTieRebar_AutoBarCount : CI_0.INullableInt
        {
        Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;

        public CIIsmOpenUTieRebar_AutoBarCount (Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
            {
            mOriginal = Original;
            }

        public int Value
            {
            get 
                {
                // The cast unwraps the count only after the null test, so a count of 0 is returned
                // as 0.
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoBarCount)
                    return (int)((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoBarCount;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                throw new System.Exception ("It's readonly");
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoBarCount); }
            }
        public void Clear ()
            {
            throw new System.Exception ("It's readonly");
            }
        }

    /// <summary>
    /// Read-only double wrapper for AutoDetailedLength, with the same throw-on-write rules.
    /// </summary>
    internal class CIIsmOpenUTieRebar_AutoDetailedLength : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;

        public CIIsmOpenUTieRebar_AutoDetailedLength (Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoDetailedLength)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoDetailedLength;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                throw new System.Exception ("It's readonly");
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoDetailedLength); }
            }
        public void Clear ()
            {
            throw new System.Exception ("It's readonly");
            }
        }

    /// <summary>
    /// Read-only double wrapper for AutoGroupBarWeight. Callers check HasValue before reading to
    /// avoid the plain System.Exception.
    /// </summary>
    internal class CIIsmOpenUTieRebar_AutoGroupBarWeight : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;

        public CIIsmOpenUTieRebar_AutoGroupBarWeight (Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoGroupBarWeight)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoGroupBarWeight;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                throw new System.Exception ("It's readonly");
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoGroupBarWeight); }
            }
        public void Clear ()
            {
            throw new System.Exception ("It's readonly");
            }
        }

    /// <summary>
    /// Read-only double wrapper for AutoLayoutLength, the last of the five get-only views.
    /// </summary>
    internal class CIIsmOpenUTieRebar_AutoLayoutLength : CI_0.INullableDouble
        {
        Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;

        public CIIsmOpenUTieRebar_AutoLayoutLength (Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
            {
            mOriginal = Original;
            }

        public double Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoLayoutLength)
                    return (double)((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoLayoutLength;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                throw new System.Exception ("It's readonly");
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).AutoLayoutLength); }
            }
        public void Clear ()
            {
            // Throws, like every Clear in this file.
            throw new System.Exception ("It's readonly");
            }
        }

    }
