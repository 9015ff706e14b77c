/*
 * Exposes three nullable properties of an IIsmLoadCase (AnalysisKind, IncludesSelfWeightLoads and
 * LoadCause) through nullable-value interfaces, with one wrapper class each. Each wrapper stores
 * only the load case reference and forwards every call to it, so reads always reflect the load
 * case's current state. Value throws when the property is null, assigning Value stores it, and
 * Clear sets it back to null. All three wrappers are writable.
 */
using System;

using CI_0 = WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Converts AnalysisKind by a cast between the API's IsmAnalysisKind and the local
    /// IsmAnalysisKind on both read and write.
    /// </summary>
    internal class CIIsmLoadCase_AnalysisKind : INullableIsmAnalysisKind
        {
        /// <summary>
        /// Must be non-null, because each member dereferences it.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmLoadCase mOriginal;

        public CIIsmLoadCase_AnalysisKind (Bentley.Structural.Ism.Api_5_0.IIsmLoadCase Original)
            {
            mOriginal = Original;
            }

        public IsmAnalysisKind Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).AnalysisKind)
                    return (IsmAnalysisKind)((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).AnalysisKind;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).AnalysisKind = (Bentley.Structural.Ism.Api_5_0.IsmAnalysisKind)value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).AnalysisKind); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).AnalysisKind = null;
            }
        }

    /// <summary>
    /// Wraps IncludesSelfWeightLoads as a nullable bool with three states: true, false, or unset.
    /// </summary>
    internal class CIIsmLoadCase_IncludesSelfWeightLoads : CI_0.INullableBool
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLoadCase mOriginal;

        public CIIsmLoadCase_IncludesSelfWeightLoads (Bentley.Structural.Ism.Api_5_0.IIsmLoadCase Original)
            {
            mOriginal = Original;
            }

        public bool Value
            {
            get 
                {
                // A stored false is a value and is returned. Only null leads to the throw, so
                // false and unset are not the same.
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).IncludesSelfWeightLoads)
                    return (bool)((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).IncludesSelfWeightLoads;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).IncludesSelfWeightLoads = value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).IncludesSelfWeightLoads); }
            }
        /// <summary>
        /// Returns the flag to the unset state, after which HasValue is false.
        /// </summary>
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).IncludesSelfWeightLoads = null;
            }
        }

    /// <summary>
    /// Converts LoadCause by a cast between the API's IsmLoadCause and the local IsmLoadCause, with
    /// the same null rules as the other wrappers.
    /// </summary>
    internal class CIIsmLoadCase_LoadCause : INullableIsmLoadCause
        {
        Bentley.Structural.Ism.Api_5_0.IIsmLoadCase mOriginal;

        public CIIsmLoadCase_LoadCause (Bentley.Structural.Ism.Api_5_0.IIsmLoadCase Original)
            {
            mOriginal = Original;
            }

        public IsmLoadCause Value
            {
            get 
                {
                if (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).LoadCause)
                    return (IsmLoadCause)((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).LoadCause;
                throw new System.Exception ("Doesn't have value");
                }
            set
                {
                ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).LoadCause = (Bentley.Structural.Ism.Api_5_0.IsmLoadCause)value;
                return;
                }
            }
        public bool HasValue
            {
            get { return (null != ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).LoadCause); }
            }
        public void Clear ()
            {
            ((Bentley.Structural.Ism.Api_5_0.IIsmLoadCase)mOriginal).LoadCause = null;
            }
        }

    }
