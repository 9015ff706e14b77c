// The members of DetailingSymbolStyle and its enumerator that their properties call: each setting is read from and
// written to the native style (an entry of the design file's "DetailingSymbolStyle" table, saved by Write).
using System;
using System.Collections.Generic;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
    {
    public partial class DetailingSymbolStyle
        {
        internal unsafe DetailingSymbolStyle (Bentley.DgnPlatform.DetailingSymbolStyle* native) { m_native = native; }

        ~DetailingSymbolStyle () { Dispose (false); }

        unsafe string GetCellNameProperty (DetailSymbolStyleCellNameProperty p)
            {
            char* s = Bentley.DgnPlatform.DetailingSymbolStyle.GetCellNameProperty (m_native, p);
            return null == s ? null : new string (s);
            }
        unsafe void SetCellNameProperty (DetailSymbolStyleCellNameProperty p, string value)
            {
            fixed (char* s = value)
                Bentley.DgnPlatform.DetailingSymbolStyle.SetCellNameProperty (m_native, p, s);
            }
        unsafe uint GetDetailSymbolStyleColor (DetailSymbolStyleColorProperty p) { return Bentley.DgnPlatform.DetailingSymbolStyle.GetColorProperty (m_native, p); }
        unsafe void SetDetailSymbolStyleColor (DetailSymbolStyleColorProperty p, uint value) { Bentley.DgnPlatform.DetailingSymbolStyle.SetColorProperty (m_native, p, value); }
        unsafe int GetLineStyleProperty (DetailSymbolStyleLineStyleProperty p) { return Bentley.DgnPlatform.DetailingSymbolStyle.GetLineStyleProperty (m_native, p); }
        unsafe void SetLineStyleProperty (DetailSymbolStyleLineStyleProperty p, int value) { Bentley.DgnPlatform.DetailingSymbolStyle.SetLineStyleProperty (m_native, p, value); }
        unsafe int GetWeightProperty (DetailSymbolStyleWeightProperty p) { return Bentley.DgnPlatform.DetailingSymbolStyle.GetWeightProperty (m_native, p); }
        unsafe void SetWeightProperty (DetailSymbolStyleWeightProperty p, int value) { Bentley.DgnPlatform.DetailingSymbolStyle.SetWeightProperty (m_native, p, value); }
        unsafe LevelId GetLevelProperty (DetailSymbolStyleLevelProperty p) { return new LevelId (Bentley.DgnPlatform.DetailingSymbolStyle.GetLevelProperty (m_native, p)); }
        unsafe void SetLevelProperty (DetailSymbolStyleLevelProperty p, LevelId value) { Bentley.DgnPlatform.DetailingSymbolStyle.SetLevelProperty (m_native, p, value.m_levelId); }

        unsafe bool GetDrawingBoundaryDisplayAnnotation () { return Bentley.DgnPlatform.DetailingSymbolStyle.GetFlag (m_native, "DrawingBoundary.DisplayAnnotation"); }
        unsafe bool GetDrawingBoundaryDisplayBoundary () { return Bentley.DgnPlatform.DetailingSymbolStyle.GetFlag (m_native, "DrawingBoundary.DisplayBoundary"); }
        unsafe double GetDrawingBoundaryUnderlineLength () { return Bentley.DgnPlatform.DetailingSymbolStyle.GetDouble (m_native, "DrawingBoundary.UnderlineLength"); }
        unsafe double GetDrawingBoundaryUnderlineMargin () { return Bentley.DgnPlatform.DetailingSymbolStyle.GetDouble (m_native, "DrawingBoundary.UnderlineMargin"); }
        unsafe bool GetDrawingBoundaryBubbleSideType () { return Bentley.DgnPlatform.DetailingSymbolStyle.GetFlag (m_native, "DrawingBoundary.BubbleSideLeft"); }

        /// <summary>The style's name.</summary>
        public unsafe string Name { get { char* s = Bentley.DgnPlatform.DetailingSymbolStyle.GetName (m_native); return null == s ? null : new string (s); } }

        unsafe void FreeNativeObject ()
            {
            Bentley.DgnPlatform.DetailingSymbolStyle.Free (m_native);
            m_native = null;
            FreeMarshaller ();
            }
        unsafe void FreeMarshaller () { m_marshaller = null; }
        }

    public partial class DetailingSymbolStyleEnumerator
        {
        List<string> m_names;
        int m_index = -1;

        unsafe bool MoveNextInternal ()
            {
            if (null == m_names)
                {
                m_names = Bentley.DgnPlatform.DetailingSymbolStyle.Names (null == m_designFile ? null : m_designFile.GetDgnFileP ());
                m_index = -1;
                }
            return ++m_index < m_names.Count;
            }

        unsafe DetailingSymbolStyle GetMember ()
            {
            if (null == m_names || m_index < 0 || m_index >= m_names.Count)
                return null;
            fixed (char* name = m_names[m_index])
                return new DetailingSymbolStyle (Bentley.DgnPlatform.DetailingSymbolStyle.Open (m_designFile.GetDgnFileP (), name));
            }

        void FreeImpl () { m_names = null; m_index = -1; }
        }
    }
