/*
 * Decides which IFC entities are imported and as which ISM object. The first lookup builds a list
 * of entries from the settings lines, and only if none of them yields an entry, from a built-in
 * default table. Each entry pairs an IFC schema class with an ImportAs kind and an integer
 * object-use parameter. FindItem returns the first entry whose class the entity's class Is, so
 * entry order decides between base and derived classes. GetImporter switches on the kind to build
 * the matching importer and passes it the use value. Unknown class names, kinds and uses are
 * logged and replaced by defaults.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO
{
    internal class ImportMapping
    {
        private ImportSession _session;
        private List<ClassMapItem> _classMap = new List<ClassMapItem>();
        /// <summary>
        /// Any of these splits a settings line, and empty tokens are dropped, so "IfcBeam,
        /// CurveMember" and "IfcBeam;CurveMember" both give two tokens; a dot also splits, so class
        /// names cannot contain one.
        /// </summary>
        private readonly char[] MAP_LINE_SEPARATORS = new char[] { ';', ',', '.', ':', ' ', '\t' };

        public ImportMapping (ImportSession session)
        {
            _session = session;
        }

        /// <summary>
        /// True for any matching entry, including one with ImportAs.Null, for which GetImporter
        /// still returns null.
        /// </summary>
        public bool IsToImport (IECInstance ifcEntity)
        {
            ClassMapItem classMapItem = this.FindItem (ifcEntity);
            return (classMapItem != null);
        }

        public ImpAsIsmObject GetImporter (IECInstance ifcEntity)
        {
            ClassMapItem classMapItem = this.FindItem (ifcEntity);
            if (classMapItem == null)
                return null;

            switch (classMapItem.importAs)
            {
                // Null marks an entity that matches the map but is deliberately ignored.
                case ImportAs.Null:
                    return null;
                case ImportAs.CurveMember:
                    return new ImpAsCurveMember (_session, ifcEntity, classMapItem.objectUseParam);
                case ImportAs.SurfaceMember:
                    return new ImpAsSurfaceMember (_session, ifcEntity, classMapItem.objectUseParam);
                case ImportAs.Wall:
                    return new ImpAsWall (_session, ifcEntity, classMapItem.objectUseParam);
                case ImportAs.Proxy:
                    return new ImpAsProxy (_session, ifcEntity, classMapItem.objectUseParam);
                case ImportAs.CurveMemberBrace:
                    return new ImpAsCurveMemberBrace (_session, ifcEntity, classMapItem.objectUseParam);
                case ImportAs.Grid:
                    return new ImpAsGrid (_session, ifcEntity, classMapItem.objectUseParam);
                default:
                    // Each member of ImportAs declared below has its own case, so this branch runs
                    // only for a value outside them.
                    _session.AddLogMessage (null, Resources.Log_NotImpl, classMapItem.importAs.ToString());
                    break;
            }
            return null;
        }

        private ClassMapItem FindItem (IECInstance ifcObject)
        {
            // Lazy loading: if neither settings nor defaults produce an entry (for example, every
            // class name is unknown to the schema), the list stays empty and loading, with its log
            // messages, repeats on every call.
            if (_classMap.Count == 0)
            {
                this.LoadMapping();
            }
            IECClass ifcClass = ifcObject.ClassDefinition;
            // First match wins: an entry for a base class placed before one for its subclass
            // captures the subclass too.
            foreach (ClassMapItem item in _classMap)
            {
                if (ItemSuitable (item, ifcClass))
                    return item;
            }
            return null;
        }

        private bool ItemSuitable (ClassMapItem item, IECClass ifcClass)
        {
            // IfcObName also matches its derived classes:
            if (!ifcClass.Is (item.ifcClass))
                return false;
            return true;
        }

        private void LoadMapping()
        {
            this.LoadFromSettings();

            // Settings replace the defaults entirely; the two sets are never merged.
            if (_classMap.Count > 0)
                return;

            this.UseDefaultMapping();
        }

        private void UseDefaultMapping()
        {
            // Default set of IFC elements that are mapped to ISM types.
            //
            //          The "IFC class" name                    "importAs" value    "IfcDefinedType" value (optional in ECObjectModel)
            //          ------------------------------------------------------------------------------------------------------------
            this.AddClassMapItem ("IfcWall", ImportAs.Wall, 600);
            this.AddClassMapItem ("IfcBeam", ImportAs.CurveMember, 100);
            this.AddClassMapItem ("IfcColumn", ImportAs.CurveMember, 200);
            this.AddClassMapItem ("IfcPile", ImportAs.CurveMember, 500);
            this.AddClassMapItem ("IfcMember", ImportAs.CurveMemberBrace, 0);
            this.AddClassMapItem ("IfcFooting", ImportAs.SurfaceMember, 200);
            this.AddClassMapItem ("IfcSlab", ImportAs.SurfaceMember, 400);
            this.AddClassMapItem ("IfcDiscreteAccessory", ImportAs.SurfaceMember, 0);
            this.AddClassMapItem ("IfcGrid", ImportAs.Grid, 0);
        }

        private void LoadFromSettings()
        {
            // Each string of the ImportMapping2 setting is one map line, in the order that later
            // decides the first match.
            foreach (string mapLine in Bentley.Structural.Ism.IfcIO.Settings.Default.ImportMapping2)
            {
                AddClassMapItem (mapLine);
            }
        }

        private void AddClassMapItem (string mapLine)
        {
            // For example, "IfcColumn,CurveMember,200" gives three tokens: the class name, kind
            // CurveMember, and use "200", which is checked by UseFromStringImportAsCurve.
            // "IfcPlate" alone gives kind Null and use 0, so such entities match but are ignored.
            // Tokens after the third are not used.
            string[] tokens = mapLine.Split (MAP_LINE_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 0)
                return;
            string ifcClass = tokens[0].Trim();
            ImportAs importAs = ImportAs.Null;
            if (tokens.Length > 1)
                importAs = ImportAsFromString (tokens[1].Trim());
            string useStr = null;
            if (tokens.Length > 2)
                useStr = tokens[2].Trim();
            int use = UseFromString (importAs, useStr);
            this.AddClassMapItem (ifcClass, importAs, use);
        }

        private void AddClassMapItem (string ifcClassName, ImportAs importAs, int use)
        {
            // The name is resolved against the session's IFC schema; an entry is stored only with
            // a resolved class, so ifcClass in the map is never null.
            IECClass ifcClass = _session.IfcModel.Schema.GetClass (ifcClassName);
            if (ifcClass == null)
            {
                // It isn't an error to have different set of classes in the app.settigs.
                // PT #319: Comment warning for IFC4:
                if (_session.IfcModel.Schema.Name == "IFC2x3")
                    _session.AddLogMessage (null, Resources.Log_MapErrIfcClass, ifcClassName);
                return;
            }

            ClassMapItem item = new ClassMapItem();
            item.ifcClass = ifcClass;
            item.importAs = importAs;
            item.objectUseParam  = use;

            // Add it.
            _classMap.Add (item);
        }

        private ImportAs ImportAsFromString (string str)
        {
            if (str == null) return ImportAs.Null;
            // Exact, case-sensitive comparison with the enum names; any other text is logged and
            // becomes Null, which makes the entity ignored.
            if (str == ImportAs.Null.ToString()) return ImportAs.Null;
            if (str == ImportAs.CurveMember.ToString()) return ImportAs.CurveMember;
            if (str == ImportAs.SurfaceMember.ToString()) return ImportAs.SurfaceMember;
            if (str == ImportAs.Wall.ToString()) return ImportAs.Wall;
            if (str == ImportAs.Proxy.ToString()) return ImportAs.Proxy;
            if (str == ImportAs.CurveMemberBrace.ToString()) return ImportAs.CurveMemberBrace;
            if (str == ImportAs.Grid.ToString()) return ImportAs.Grid;

            this._session.AddLogMessage (null, Resources.Log_MapErrImportAs, str);
            return ImportAs.Null;
        }

        // Value of "useStr" string is converted to int. The conversion of "useStr" depends on
        // the value of importAs - "useStr" compared with ISM object use below:
        private int UseFromString (ImportAs importAs, string str)
        {
            // A missing use token defaults to fromModel for curve kinds, to fromModel for
            // SurfaceMember and to wall for Wall; Proxy and Grid ignore the token.
            switch (importAs)
            {
                case ImportAs.Null:
                    return 0;
                case ImportAs.CurveMember:
                    return this.UseFromStringImportAsCurve (str);
                case ImportAs.SurfaceMember:
                    return this.UseFromStringImportAsSurface (str, (int)IsmSurfaceMemberUse.fromModel);
                case ImportAs.Wall:
                    return this.UseFromStringImportAsSurface (str, (int)IsmSurfaceMemberUse.wall);
                case ImportAs.Proxy:
                    return (int)IsmSurfaceMemberUse.fromModel;
                case ImportAs.CurveMemberBrace:
                    return this.UseFromStringImportAsCurve (str);
                case ImportAs.Grid:
                    return (int)IsmSurfaceMemberUse.fromModel;
                default:
                    return (int)IsmSurfaceMemberUse.fromModel;
            }
        }

        /// <summary>
        /// The token is compared with the decimal number of each enum value, so settings must give
        /// numbers: "beam" or "0100" match nothing, are logged and become fromModel.
        /// </summary>
        private int UseFromStringImportAsCurve (string str)
        {
            if (str == null) return (int)IsmCurveMemberUse.fromModel;
            if (str == ((int)IsmCurveMemberUse.fromModel).ToString()) return (int)IsmCurveMemberUse.fromModel;
            if (str == ((int)IsmCurveMemberUse.beam).ToString()) return (int)IsmCurveMemberUse.beam;
            if (str == ((int)IsmCurveMemberUse.column).ToString()) return (int)IsmCurveMemberUse.column;
            if (str == ((int)IsmCurveMemberUse.pier).ToString()) return (int)IsmCurveMemberUse.pier;
            if (str == ((int)IsmCurveMemberUse.pile).ToString()) return (int)IsmCurveMemberUse.pile;
            if (str == ((int)IsmCurveMemberUse.bracing).ToString()) return (int)IsmCurveMemberUse.bracing;
            if (str == ((int)IsmCurveMemberUse.truss).ToString()) return (int)IsmCurveMemberUse.truss;
            if (str == ((int)IsmCurveMemberUse.spring).ToString()) return (int)IsmCurveMemberUse.spring;

            this._session.AddLogMessage (null, Resources.Log_MapErrUse, "IsmCurveMemberUse", str);
            return (int)IsmCurveMemberUse.fromModel;
        }

        /// <summary>
        /// defUse is returned both for a missing token and after logging an unrecognised one, so
        /// Wall entries keep wall in both cases.
        /// </summary>
        private int UseFromStringImportAsSurface (string str, int defUse)
        {
            if (str == null) return defUse;
            if (str == ((int)IsmSurfaceMemberUse.fromModel).ToString()) return (int)IsmSurfaceMemberUse.fromModel;
            if (str == ((int)IsmSurfaceMemberUse.footing).ToString()) return (int)IsmSurfaceMemberUse.footing;
            if (str == ((int)IsmSurfaceMemberUse.floor).ToString()) return (int)IsmSurfaceMemberUse.floor;
            if (str == ((int)IsmSurfaceMemberUse.plank).ToString()) return (int)IsmSurfaceMemberUse.plank;
            if (str == ((int)IsmSurfaceMemberUse.grid).ToString()) return (int)IsmSurfaceMemberUse.grid;
            if (str == ((int)IsmSurfaceMemberUse.deck).ToString()) return (int)IsmSurfaceMemberUse.deck;
            if (str == ((int)IsmSurfaceMemberUse.wall).ToString()) return (int)IsmSurfaceMemberUse.wall;

            this._session.AddLogMessage (null, Resources.Log_MapErrUse, "IsmSurfaceMemberUse", str);
            return defUse;
        }

        // IFC item that can be mapped to an ISM type, see the default set in this.UseDefaultMapping():
        private class ClassMapItem
        {
            /// <summary>
            /// Matched with Is, so the entry also covers every class derived from this one.
            /// </summary>
            public IECClass ifcClass;

            // How to import IFC item - ImportAs.Null in the result means to ignore the entity:
            public ImportAs importAs;                       

            // The "objectUse" parameter in ISM api methods to create the objects:
            public int objectUseParam;
                                    
            public ClassMapItem() { }
        }

        // The importAs value, (ISM object type):
        private enum ImportAs
        {
            Null,
            CurveMember,
            SurfaceMember,
            Wall,
            Proxy,
            CurveMemberBrace,
            Grid
        }
    }
}
