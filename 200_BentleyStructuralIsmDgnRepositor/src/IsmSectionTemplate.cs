/*
 * Builds section template cells in a DGN file from an EC instance, passing the shared cell name
 * back by ref and returning whether creation succeeded.
 */
using System;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.ECObjects.Instance;
using DgnFile = Bentley.DgnPlatformNET.DgnFile;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    internal class IsmSectionTemplate
    {
        #region Public Methods

        /// <summary>
        /// cellName is assigned before creation runs, so the caller receives it even when Create
        /// returns false.
        /// </summary>
        public static bool Create(ref string cellName, DgnFile dgnFile, IECInstance instance)
        {
            cellName = ConstantSectionTemplate.FormatSharedCellName(instance);

            return ConstantSectionTemplate.Create(dgnFile, instance);
        }

        public static bool CreateSteelJoist(ref string cellName, DgnFile dgnFile, IECInstance instance, double spanLength)
        {
            // NOTE:  Send span length in mm because hash codes don't work for non-whole numbers.
            uint mmSpanLength = Convert.ToUInt32((Math.Round(spanLength * 1000)));

            // A span of 12.3456 becomes 12346 mm, and that same value feeds both the name and the
            // template so they match.
            cellName = SteelJoistTemplate.FormatSharedCellName(instance, mmSpanLength);

            return SteelJoistTemplate.Create(dgnFile, instance, mmSpanLength);
        }

        #endregion
    }
}
