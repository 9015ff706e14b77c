/*
 * Models a constant section assembled from IIsmBuiltUpSectionComponent entries. They are listed
 * both as stored and in index order, AddComponent returns a component to configure, and
 * RebuildShape takes no arguments.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("AACAF597-7972-42E5-8F83-672E6F55C668")]
    public interface IIsmBuiltUpSection : IIsmConstantSection
    {
        IList_IIsmBuiltUpSectionComponent_ Components { get; }
        IList_IIsmBuiltUpSectionComponent_ ComponentsInIndexOrder { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmBuiltUpSection GetInterface();
        IIsmBuiltUpSectionComponent AddComponent();
        void RebuildShape();
    }
}
