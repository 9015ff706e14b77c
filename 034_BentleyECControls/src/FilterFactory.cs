using System;
using System.Text;
using System.Collections;
using System.Resources;
using System.Reflection;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Holds the shared, ready-made filters and the helpers that build, parse, search and
    /// de-duplicate dialog filter lists; it has no instances.
    /// </summary>
    public class FilterFactory
        {
        /// <summary>
        /// The separator used both to join filters in CreateFilterString and to split them in
        /// GetFilterItemsFromString, so a label or extension list containing it cannot be read back
        /// correctly.
        /// </summary>
        internal const string FILTER_TOKEN = "|";

        /// <summary>
        /// Prevents instantiating objects from this class.
        /// </summary>
        private FilterFactory () {}

        #region Statics
        /// <summary>
        /// Static field initializers run in textual order, so this must stay above every filter
        /// that reads from it, or those filters would be built while it is still null.
        /// </summary>
        private static ResourceManager s_resources = new ResourceManager("FilterStrings",
            Assembly.GetExecutingAssembly());

        // Standard filters
        /// <summary>
        /// Filter for All Files in the current MicroStation design file (*.*)
        /// </summary>
        public static readonly FilterItem ALL_FILES =
            new FilterItem(s_resources.GetString("ALL_FILES"), "*.*");
        /// <summary>
        /// Filter for VersaCAD Drawing files (*.2d)
        /// </summary>
        public static readonly FilterItem VERSACAD_DRAWING_FILES =
            new FilterItem(s_resources.GetString("VERSACAD_DRAWING_FILES"), "*.2d");
        /// <summary>
        /// Filter for Microsoft Image Composer files (*.a)
        /// </summary>
        public static readonly FilterItem IMG_FILES =
            new FilterItem(s_resources.GetString("IMG_FILES"), "*.a");
        /// <summary>
        /// Filter for Animator Settings files (*.asf)
        /// </summary>
        public static readonly FilterItem ANIMATOR_SETTINGS_FILES =
            new FilterItem(s_resources.GetString("ANIMATOR_SETTINGS_FILES"), "*.asf");
        /// <summary>
        /// Filter for Basic Macro files (*.bas)
        /// </summary>
        public static readonly FilterItem BASIC_MACRO_FILES =
            new FilterItem(s_resources.GetString("BASIC_MACRO_FILES"), "*.bas");
        /// <summary>
        /// Filter for MicroStation CAD files (*.dgn, *.dwg, *.dxf)
        /// </summary>
        public static readonly FilterItem CAD_FILES =
            new FilterItem(s_resources.GetString("CAD_FILES"), "*.dgn;*.dwg;*.dxf");
        /// <summary>
        /// Filter for MicroStation V7 Design files (*.dgn)
        /// </summary>
        public static readonly FilterItem USTATION_V7_DESIGN_FILES =
            new FilterItem(s_resources.GetString("USTATION_V7_DESIGN_FILES"), "*.dgn");
        /// <summary>
        /// Filter for MicroStation Design files (*.dgn)
        /// </summary>
        public static readonly FilterItem USTATION_DESIGN_FILES =
            new FilterItem(s_resources.GetString("USTATION_DESIGN_FILES"), "*.dgn");
        /// <summary>
        /// Filter for Cell Library files (*.cel)
        /// </summary>
        public static readonly FilterItem USTATION_CELL_LIBRARIES =
            new FilterItem(s_resources.GetString("USTATION_CELL_LIBRARIES"), "*.cel");
        /// <summary>
        /// Filter for MicroStation Library files (*.dgnlib)
        /// </summary>
        public static readonly FilterItem USTATION_LIBRARY_FILES =
            new FilterItem(s_resources.GetString("USTATION_LIBRARY_FILES"), "*.dgnlib");
        /// <summary>
        /// Filter for Sheet files (*.s*)
        /// </summary>
        public static readonly FilterItem SHEET_FILES =
            new FilterItem(s_resources.GetString("SHEET_FILES"), "*.s*");
        /// <summary>
        /// Filter for Hidden Line files (*.h*)
        /// </summary>
        public static readonly FilterItem HIDDEN_LINE_FILES =
            new FilterItem(s_resources.GetString("HIDDEN_LINE_FILES"), "*.h*");
        /// <summary>
        /// Filter for AutoCAD Drawing files (*.dwg)
        /// </summary>
        public static readonly FilterItem AUTOCAD_DRAWING_FILES =
            new FilterItem(s_resources.GetString("AUTOCAD_DRAWING_FILES"), "*.dwg");
        /// <summary>
        /// Filter for Release 12 AutoCAD Drawing files (*.dwg)
        /// </summary>
        public static readonly FilterItem AUTOCAD_02_DRAWING_FILES =
            new FilterItem(s_resources.GetString("AUTOCAD_02_DRAWING_FILES"), "*.dwg");
        /// <summary>
        /// Filter for Release 14 AutoCAD Drawing files (*.dwg)
        /// </summary>
        public static readonly FilterItem AUTOCAD_04_DRAWING_FILES =
            new FilterItem(s_resources.GetString("AUTOCAD_04_DRAWING_FILES"), "*.dwg");
        /// <summary>
        /// Filter for Release 15 or 16 AutoCAD Drawing files (*.dwg)
        /// </summary>
        public static readonly FilterItem AUTOCAD_05_DRAWING_FILES =
            new FilterItem(s_resources.GetString("AUTOCAD_05_DRAWING_FILES"), "*.dwg");
        /// <summary>
        /// Filter for Release 2000 or 2000i AutoCAD Drawing files (*.dwg)
        /// </summary>
        public static readonly FilterItem AUTOCAD_07_DRAWING_FILES =
            new FilterItem(s_resources.GetString("AUTOCAD_07_DRAWING_FILES"), "*.dwg");
        /// <summary>
        /// Filter for ASCII AutoCAD Drawing Data files (*.dxf)
        /// </summary>
        public static readonly FilterItem AUTOCAD_ASCII_DXF_FILES =
            new FilterItem(s_resources.GetString("AUTOCAD_ASCII_DXF_FILES"), "*.dxf");
        /// <summary>
        /// Filter for Release 12 ASCII AutoCAD Drawing Data files (*.dxf)
        /// </summary>
        public static readonly FilterItem AUTOCAD_02_ASCII_DXF_FILES =
            new FilterItem(s_resources.GetString("AUTOCAD_02_ASCII_DXF_FILES"), "*.dxf");
        /// <summary>
        /// Filter for Release 14 ASCII AutoCAD Drawing Data files (*.dxf)
        /// </summary>
        public static readonly FilterItem AUTOCAD_04_ASCII_DXF_FILES =
            new FilterItem(s_resources.GetString("AUTOCAD_04_ASCII_DXF_FILES"), "*.dxf");
        /// <summary>
        /// Filter for Release 15 or 16 ASCII AutoCAD Drawing Data files (*.dxf)
        /// </summary>
        public static readonly FilterItem AUTOCAD_05_ASCII_DXF_FILES =
            new FilterItem(s_resources.GetString("AUTOCAD_05_ASCII_DXF_FILES"), "*.dxf");
        /// <summary>
        /// Filter for Release 2000 or 2000i ASCII AutoCAD Drawing Data files (*.dxf)
        /// </summary>
        public static readonly FilterItem AUTOCAD_07_ASCII_DXF_FILES =
            new FilterItem(s_resources.GetString("AUTOCAD_07_ASCII_DXF_FILES"), "*.dxf");
        /// <summary>
        /// Filter for Computer Graphics Metafiles (*.cgm)
        /// </summary>
        public static readonly FilterItem CGM_FILES =
            new FilterItem(s_resources.GetString("CGM_FILES"), "*.cgm");
        /// <summary>
        /// Filter for Redline files (*.rdl)
        /// </summary>
        public static readonly FilterItem REDLINE_FILES =
            new FilterItem(s_resources.GetString("REDLINE_FILES"), "*.rdl");
        /// <summary>
        /// Filter for Adobe Acrobat files (*.pdf)
        /// </summary>
        public static readonly FilterItem PDF_FILES =
            new FilterItem(s_resources.GetString("PDF_FILES"), "*.pdf");
        /// <summary>
        /// Filter for Raster Laster files (*.bil)
        /// </summary>
        public static readonly FilterItem BIL_FILES =
            new FilterItem(s_resources.GetString("BIL_FILES"), "*.bil");
        /// <summary>
        /// Filter for USGS DEM Released Level 3 (RL3) format files (*.c29;*.t29;)
        /// </summary>
        public static readonly FilterItem C29_FILES =
            new FilterItem(s_resources.GetString("C29_FILES"), "*.c29;*.t29");
        /// <summary>
        /// Filter for USGS DEM Released Level 4 (RL4) format files (*.c30)
        /// </summary>
        public static readonly FilterItem C30_FILES =
            new FilterItem(s_resources.GetString("C30_FILES"), "*.c30");
        /// <summary>
        /// Filter for USGS DEM Released Level 6 (RL6) format files (*.c31)
        /// </summary>
        public static readonly FilterItem C31_FILES =
            new FilterItem(s_resources.GetString("C31_FILES"), "*.c31");
        /// <summary>
        /// Filter for CALS Raster files (*.cal;*.cals;*.ct1)
        /// </summary>
        public static readonly FilterItem CALS_FILES =
            new FilterItem(s_resources.GetString("CALS_FILES"), "*.cal;*.cals;*.ct1");
        /// <summary>
        /// Filter for CCITT Group 4 files (*.cit)
        /// </summary>
        public static readonly FilterItem CIT_FILES =
            new FilterItem(s_resources.GetString("CIT_FILES"), "*.cit");
        /// <summary>
        /// Filter for Leica Geosystems ERDAS Image files (*.cot)
        /// </summary>
        public static readonly FilterItem COT_FILES =
            new FilterItem(s_resources.GetString("COT_FILES"), "*.cot");
        /// <summary>
        /// Filter for ARC/INFO CLASSGRID, GRID, LATTICE or TIN files (*.crl;*.tpe;*.lsr)
        /// </summary>
        public static readonly FilterItem CRL_FILES =
            new FilterItem(s_resources.GetString("CRL_FILES"), "*.crl;*.tpe;*.lsr");
        /// <summary>
        /// Filter for Compuserve GIF files (*.gif)
        /// </summary>
        public static readonly FilterItem COMPUSERVE_GIF_FILES =
            new FilterItem(s_resources.GetString("COMPUSERVE_GIF_FILES"), "*.gif");
        /// <summary>
        /// Filter for USGS Digital Orthophoto Files (*.doq)
        /// </summary>
        public static readonly FilterItem DIGITAL_ORTHOPHOTO_FILE_FORMAT_FILES =
            new FilterItem(s_resources.GetString("DIGITAL_ORTHOPHOTO_FILE_FORMAT_FILES"), "*.doq");
        /// <summary>
        /// Filter for ERMapper BIL files (*.ecw)
        /// </summary>
        public static readonly FilterItem ERMAPPER_FILES =
            new FilterItem(s_resources.GetString("BIL_FILES"), "*.ecw");
        /// <summary>
        /// Filter for ERDAS IMAGINE files (*.img)
        /// </summary>
        public static readonly FilterItem ERDAS_IMG_FILES =
            new FilterItem(s_resources.GetString("ERDAS_IMG_FILES"), "*.img");
        /// <summary>
        /// Filter for Autodesk Animator Flick files (*.fli;*.flc)
        /// </summary>
        public static readonly FilterItem FLI_FILES =
            new FilterItem(s_resources.GetString("FLI_FILES"), "*.fli;*.flc");
        /// <summary>
        /// Filter for Georeferenced TIFF files (*.tif;*.tiff)
        /// </summary>
        public static readonly FilterItem GEOREFERENCED_TIFF_FILES =
            new FilterItem(s_resources.GetString("GEOREFERENCED_TIFF_FILES"), "*.tif;*.tiff");
        /// <summary>
        /// Filter for NIMA DTED/NITF Elevation, CIB, and CADRG formats files (*.hmr)
        /// </summary>
        public static readonly FilterItem HMR_FILES =
            new FilterItem(s_resources.GetString("HMR_FILES"), "*.hmr");
        /// <summary>
        /// Filter for SPOT Image PAN image files (*.p)
        /// </summary>
        public static readonly FilterItem IMGP_FILES =
            new FilterItem(s_resources.GetString("IMGP_FILES"), "*.p");
        /// <summary>
        /// Filter for Intergraph TIFF files (*.tif;*.tiff)
        /// </summary>
        public static readonly FilterItem INGR_TIFF_FILES =
            new FilterItem(s_resources.GetString("INGR_TIFF_FILES"), "*.tif;*.tiff");
        /// <summary>
        /// Filter for Microsoft Internet TIFF files (*.iTIFF)
        /// </summary>
        public static readonly FilterItem INTERNET_TIFF_FILES =
            new FilterItem(s_resources.GetString("INTERNET_TIFF_FILES"), "*.iTIFF");
        /// <summary>
        /// Filter for Joint Photographic Experts' Group (JFIF) files (*.jpg;*.jpeg;*.jpe;*.jfif)
        /// </summary>
        public static readonly FilterItem JPEG_JFIF_FILES =
            new FilterItem(s_resources.GetString("JPEG_JFIF_FILES"), "*.jpg;*.jpeg;*.jpe;*.jfif");
        /// <summary>
        /// Filter for JPEG 2000 files (*.jp2;*.j2k;*.j2c;*.jpc;*.jpx;*.jpf)
        /// </summary>
        public static readonly FilterItem JPEG_2000_FILES =
            new FilterItem(s_resources.GetString("JPEG_2000_FILES"), "*.jp2;*.j2k;*.j2c;*.jpc;*.jpx;*.jpf");
        /// <summary>
        /// Filter for Lizardtech files (*.lrd)
        /// </summary>
        public static readonly FilterItem LRD_FILES =
            new FilterItem(s_resources.GetString("LRD_FILES"), "*.LRD");
        /// <summary>
        /// Filter for Lizardtech MPF files (*.mpf)
        /// </summary>
        public static readonly FilterItem MPF_FILES =
            new FilterItem(s_resources.GetString("MPF_FILES"), "*.MPF");
        /// <summary>
        /// Filter for LizardTech MrSID Express files (*.sid)
        /// </summary>
        public static readonly FilterItem MRSID_FILES =
            new FilterItem(s_resources.GetString("MRSID_FILES"), "*.sid");
        /// <summary>
        /// Filter for ZSoft Corporation PCX files (*.pcx)
        /// </summary>
        public static readonly FilterItem PCX_FILES =
            new FilterItem(s_resources.GetString("PCX_FILES"), "*.pcx");
        /// <summary>
        /// Filter for Portable Network Graphics files (*.png)
        /// </summary>
        public static readonly FilterItem PNG_FILES =
            new FilterItem(s_resources.GetString("PNG_FILES"), "*.png");
        /// <summary>
        /// Filter for Silicon Graphics Compressed files (*.rgb)
        /// </summary>
        public static readonly FilterItem RGB_COMPRESSED_FILES =
            new FilterItem(s_resources.GetString("RGB_COMPRESSED_FILES"), "*.rgb");
        /// <summary>
        /// Filter for Silicon Graphics Corporation files (*.rgb)
        /// </summary>
        public static readonly FilterItem RGB_FILES =
            new FilterItem(s_resources.GetString("RGB_FILES"), "*.rgb");
        /// <summary>
        /// Filter for SGI Icebox compressed RLC files (*.rlc)
        /// </summary>
        public static readonly FilterItem RLC_FILES =
            new FilterItem(s_resources.GetString("RLC_FILES"), "*.rlc");
        /// <summary>
        /// Filter for Autodesk Run-Length Encoding (RLE) files (*.rle)
        /// </summary>
        public static readonly FilterItem RLE_FILES =
            new FilterItem(s_resources.GetString("RLE_FILES"), "*.rle");
        /// <summary>
        /// Filter for SPOT Digital Image Map files (DIM) (*.dim)
        /// </summary>
        public static readonly FilterItem SPOT_DIGITAL_IMAGE_MAP_FILES =
            new FilterItem(s_resources.GetString("SPOT_DIGITAL_IMAGE_MAP_FILES"), "*.dim");
        /// <summary>
        /// Filter for Satellite Pour l'Observation de la Terre (SPOT) Cap Image files (*.fil)
        /// </summary>
        public static readonly FilterItem SPOT_CAP_IMAGE_FILES =
            new FilterItem(s_resources.GetString("SPOT_CAP_IMAGE_FILES"), "*.fil");
        /// <summary>
        /// Filter for Sun Raster files in SunOS format files (*.rs;*.ras)
        /// </summary>
        public static readonly FilterItem SUN_RASTER_FILES =
            new FilterItem(s_resources.GetString("SUN_RASTER_FILES"), "*.rs;*.ras");
        /// <summary>
        /// Filter for USGS Digital Elevation Model (DEM) Spatial Data Transfer Standard (SDTS) files (*.tg4)
        /// </summary>
        public static readonly FilterItem TG4_FILES =
            new FilterItem(s_resources.GetString("TG4_FILES"), "*.tg4");
        /// <summary>
        /// Filter for Aldus TIFF files (*.tif;*.tiff)
        /// </summary>
        public static readonly FilterItem TIFF_FILES =
            new FilterItem(s_resources.GetString("TIFF_FILES"), "*.tif;*.tiff");
        /// <summary>
        /// Filter for Truevision TARGA files (*.tga)
        /// </summary>
        public static readonly FilterItem TARGA_FILES =
            new FilterItem(s_resources.GetString("TARGA_FILES"), "*.tga");
        /// <summary>
        /// Filter for Microsoft Windows Bitmap files (*.bmp;*.dib)
        /// </summary>
        public static readonly FilterItem WINDOWS_BMP_FILES =
            new FilterItem(s_resources.GetString("WINDOWS_BMP_FILES"), "*.bmp;*.dib");
        #endregion Statics

        #region Methods
        /// <summary>
        /// Joins every FilterItem in the sequence with FILTER_TOKEN, writing each item's ToString
        /// as is. A null sequence, or one with no FilterItem in it, yields the ALL_FILES filter, so
        /// the result is never empty.
        /// </summary>
        public static string CreateFilterString (IEnumerable enumerable)
            {
            if (enumerable == null)
                return ALL_FILES.ToString();

            StringBuilder sb = new StringBuilder();
            bool wroteOne = false;

            FilterItem filter = null;
            foreach (object o in enumerable)
                {
                // Entries that are not FilterItem are skipped without error and leave no empty
                // slot between separators.
                filter = o as FilterItem;
                if (filter != null)
                    {
                    // The separator goes only between items, never before the first or after the
                    // last.
                    if (wroteOne)
                        sb.Append(FILTER_TOKEN);

                    sb.Append(o.ToString());
                    wroteOne = true;
                    }
                }

            if (sb.Length == 0)
                return FilterFactory.ALL_FILES.ToString();

            return sb.ToString();
            }

        /// <summary>
        /// Returns a 1-based position suited to a dialog's FilterIndex, or 0 when nothing matches.
        /// An exact extension-list match wins even if it comes after a partial match; otherwise the
        /// first list that contains the extension is used.
        /// </summary>
        public static int FindFilterIndexByExt(IEnumerable items, string extension)
            {
            if (items == null)
                throw new System.ArgumentNullException("items");
            // Whitespace-only input is rejected as well, with the same exception as null.
            if (extension == null || extension.Trim() == string.Empty)
                throw new System.ArgumentNullException("extension");

            // Normalizes to the "*.ext" form used by the filters, for example "dgn" and ".dgn"
            // both become "*.dgn". Input already starting with "*." is left as is.
            if (!extension.StartsWith("*."))
                {
                if (extension.StartsWith("."))
                    extension = "*" + extension;
                else
                    extension = "*." + extension;
                }

            int index = 0;
            int containedIndex = 0;

            FilterItem filter;
            foreach (object o in items)
                {
                // Counted before the type check, so entries that are not FilterItem still take up
                // a position and the result stays 1-based.
                index++;
                filter = o as FilterItem;
                if (filter != null)
                    {
                    if (filter.ExtensionList == extension)
                        {
                        return index;
                        }
                    else if (containedIndex <= 0 && filter.ExtensionList.IndexOf(extension) > -1)
                        {
                        containedIndex = index;
                        }
                    }
                }

            return containedIndex;
            }

        /// <summary>
        /// Keeps the first filter for each label and removes the later ones, comparing only the
        /// text before the first "(". For example "CAD Files (*.dgn)" and "CAD Files (*.dwg)" share
        /// the key "CAD Files " with its trailing space, so only the first stays. The comparison is
        /// case-sensitive.
        /// </summary>
        public static void RemoveDuplicatesByLabel(IList mainList)
            {
            if (mainList == null)
                return;

            FilterItem filter;
            Hashtable hash = new Hashtable();
            ArrayList market;
            for (int i = 0; i < mainList.Count; ++i)
                {
                filter = mainList[i] as FilterItem;
                if (filter != null)
                    {
                    string label = "";
                    try
                        {
                        // With no "(", IndexOf returns -1 and Substring throws; the catch then
                        // uses the whole label as the key.
                        label = filter.Label.Substring(0, filter.Label.IndexOf("("));
                        }
                    catch (Exception)
                        {
                        label = filter.Label;
                        }

                    // Each key maps to the list positions that carry it, in ascending order, so
                    // the entry at index 0 of that list is the one kept.
                    market = hash[label] as ArrayList;
                    if (market == null)
                        {
                        market = new ArrayList();
                        hash[label] = market;
                        }
                    market.Add(i);
                    }
                }

            ArrayList toRemove = new ArrayList();
            foreach (ArrayList kill in hash.Values)
                {
                if (kill.Count > 1)
                    {
                    // Starts at 1 so the first occurrence of each key survives.
                    for (int i = 1; i < kill.Count; ++i)
                        toRemove.Add(kill[i]);
                    }
                }

            // Hashtable enumeration order is arbitrary, so the indices are sorted and then removed
            // from highest to lowest. Removing a later index first keeps the earlier indices
            // valid.
            toRemove.Sort();
            for (int i = toRemove.Count - 1; i >= 0; --i)
                mainList.RemoveAt((int)toRemove[i]);
            }

        /// <summary>
        /// Same as RemoveDuplicatesByLabel, but the key is the exact extension-list string. For
        /// example TIFF_FILES, INGR_TIFF_FILES and GEOREFERENCED_TIFF_FILES all use "*.tif;*.tiff",
        /// so only the first of them would stay. "*.dgn" and "*.DGN" count as different keys.
        /// </summary>
        public static void RemoveDuplicates(IList mainList)
            {
            if (mainList == null)
                return;

            FilterItem filter;
            Hashtable hash = new Hashtable();
            ArrayList market;
            for (int i = 0; i < mainList.Count; ++i)
                {
                filter = mainList[i] as FilterItem;
                if (filter != null)
                    {
                    market = hash[filter.ExtensionList] as ArrayList;
                    if (market == null)
                        {
                        market = new ArrayList();
                        hash[filter.ExtensionList] = market;
                        }
                    market.Add(i);
                    }
                }

            ArrayList toRemove = new ArrayList();
            foreach (ArrayList kill in hash.Values)
                {
                if (kill.Count > 1)
                    {
                    for (int i = 1; i < kill.Count; ++i)
                        toRemove.Add(kill[i]);
                    }
                }

            // Sorted and removed from highest to lowest for the same reason as in
            // RemoveDuplicatesByLabel.
            toRemove.Sort();
            for (int i = toRemove.Count - 1; i >= 0; --i)
                mainList.RemoveAt((int)toRemove[i]);
            }

        /// <summary>
        /// Parses a string made of alternating label and extension parts. For example "A|*.a|B|*.b"
        /// splits into 4 parts and gives 2 items. Null or empty input gives an empty list, not
        /// ALL_FILES.
        /// </summary>
        public static ArrayList GetFilterItemsFromString (string filterString)
            {
            ArrayList result = new ArrayList();

            if (filterString == null || filterString == string.Empty)
                return result;

            string[] split = filterString.Split(FILTER_TOKEN.ToCharArray());

            // An odd number of parts means a label without an extension list, and that is
            // rejected. Empty parts from doubled separators still count.
            if ((split.Length % 2) > 0)
                throw new ArgumentException();

            for (int i = 0; i < split.Length; i += 2)
                result.Add(new FilterItem(split[i].Trim(), split[i + 1].Trim()));

            return result;
            }

        /// <summary>
        /// Expects comma-separated pairs with the extension first and the label second. A trailing
        /// extension that has no label is dropped. The argument must not be null.
        /// </summary>
        public static ArrayList GetFilterItemsFromUstnResourceFilter (string ustnResource)
            {
            ArrayList result = new ArrayList();

            string[] split = ustnResource.Split(",".ToCharArray());

            IEnumerator enumerator = split.GetEnumerator();

            while (enumerator.MoveNext())
                {
                string extension = enumerator.Current.ToString();

                if (enumerator.MoveNext())
                    {
                    string label = enumerator.Current.ToString();

                    int startPos = label.IndexOf("(");
                    int endPos = label.IndexOf(")");

                    // Cuts the text following the first "(" up to and including the first ")".
                    // This happens only when a "(" exists and the two positions differ.
                    if ((startPos != endPos) && (startPos >= 0))
                        label = label.Remove(startPos + 1, (endPos - startPos));

                    // Tildes are removed. Square brackets become parentheses only after the
                    // parenthesis cut, so bracketed text survives into the final label.
                    label = label.Replace("~", "");
                    label = label.Replace("[", "(");
                    label = label.Replace("]", ")");

                    // The item is built as label first and extension second, the reverse of the
                    // order read from the resource.
                    result.Add(new FilterItem(label, extension));
                    }
                }

            return result;
            }
        #endregion Methods
        }
    }
