/*
 * Holds catalog configuration: the data version, directories and definition file names for each
 * catalog area, and the cultures on offer, each of which may be marked as the default. The
 * constructor sets only CatalogType, to Standard. Every other field stays null until a caller
 * assigns it.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    public class ScoreCulture
    {
        /// <summary>
        /// A culture starts out as not the default until a caller sets Default.
        /// </summary>
        public ScoreCulture () { Default = false; }
        public string Name;
        public bool Default;
        public string Alias;
    }

    public class ScoreConfigData
    {
        public ScoreConfigData ()
        {
            CatalogType = ScoreCatalogType.Standard;
        }

        public string Version;
        public string DataDir;
        public string HelpPath;
        public ScoreCatalogType CatalogType;
        public string CustomCatalogName;
        /// <summary>
        /// Keyed by string and left null by the constructor, so it must be assigned before cultures
        /// are added or looked up.
        /// </summary>
        public Dictionary<string, ScoreCulture> AvailableCultures;
        public string UnitSystemFile;
        public string LocalConventionFile;
        public string DbconnectionFile;
        public string TablePropertyTypesFile;
        public string MaterialTemplateDir;
        public string MaterialtemplateDefFile;
        public string MaterialTypeDefFile;
        public string SectionTemplateDir;
        public string SectionTemplateFile;
        public string SectionTypeFile;
        public string ShapeDir;
        public string ShapeFile;

        //Metal Decks
        public string DeckTemplateDir;
        public string DeckTemplateFile;
        public string DeckTypeFile;
        public string DeckShapeDir;
        public string DeckShapeFile;

        //Joist
        public string JoistTemplateDir;
        public string JoistTemplateFile;
        public string JoistTypeFile;
        public string JoistShapeDir;
        public string JoistShapeFile;

        //Antenna
        public string AntennaTemplateDir;
        public string AntennatemplateDefFile;
        public string AntennaTypeDefFile;

        //PipeSupport
        public string PipeSupportTemplateDir;
        public string PipeSupportTemplateFile;
        public string PipeSupportTypeFile;
        public string PipeSupportMasterDir;
        public string PipeSupportMasterFile;
    }
}
