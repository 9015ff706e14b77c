using Bentley.Geometry.Common;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System.Collections.Generic;
using belleno.ie;
using wrapper;
using System;

namespace geometry
{
	/// <summary>
	/// A label is a particular point feature whose purpose is to convey text information.
	/// </summary>
	public sealed class Label : Item, geometry.ieimport.IImportItem, geometry.ieexport.IExportItem
	{
		/// <summary>ECClass's Name</summary>
		private const string field = "PointEntity3d";
		/// <summary>Feature's Name</summary>
		private const string feature = "Label";
		/// <summary>
		/// Each style field here is written to the geometry as extended data in exportItem and read
		/// back under the same key in toLabel(ISingleLineText).
		/// </summary>
		private WPoint3d origin_;
		private string text_;
		private string font_;
		private double characterXSize_;
		private double characterYSize_;
		private int insertionPoint_;
		private double rotationAngle_;
		private bool bold_;
		private bool italic_;
		private bool underline_;
		private bool drawBox_;
		private bool opaque_;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="name">Item name</param>
		/// <param name="origin">Origin</param>
		public Label(string name, WPoint3d origin) : base(field, name, name, feature)
		{
			// Text and font start null, so canImport and canExport stay false until both are set.
			// The bool flags keep their default of false.
			origin_ = origin;
			text_ = null;
			font_ = null;
			characterXSize_ = 0;
			characterYSize_ = 0;
			insertionPoint_ = 0;
			rotationAngle_ = 0;
		}

		/// <summary>
		/// constructor
		/// </summary>
		public Label() : this(null, null)
		{
		}

		/// <summary>Origin</summary>
		public WPoint3d Origin { get { return origin_; } set { origin_ = value; } }

		/// <summary>Text</summary>
		public string Text { get { return text_; } set { text_ = value; } }

		/// <summary>Font (Arial, etc.)</summary>
		public string Font { get { return font_; } set { font_ = value; } }

		/// <summary>Character horizontal size</summary>
		public double CharacterXSize { get { return characterXSize_; } set { characterXSize_ = value; } }

		/// <summary>Character vertical size</summary>
		public double CharacterYSize { get { return characterYSize_; } set { characterYSize_ = value; } }

		/// <summary>Insertion point (top left, top center, etc.)</summary>
		public int InsertionPoint { get { return insertionPoint_; } set { insertionPoint_ = value; } }

		/// <summary>Rotation angle in degrees</summary>
		public double RotationAngle { get { return rotationAngle_; } set { rotationAngle_ = value; } }

		/// <summary>Is it bold?</summary>
		public bool Bold { get { return bold_; } set { bold_ = value; } }

		/// <summary>Is it italic?</summary>
		public bool Italic { get { return italic_; } set { italic_ = value; } }

		/// <summary>Is it underlined?</summary>
		public bool Underline { get { return underline_; } set { underline_ = value; } }

		/// <summary>Draw a box around the border?</summary>
		public bool DrawBox { get { return drawBox_; } set { drawBox_ = value; } }

		/// <summary>Box opaqueness?</summary>
		public bool Opaque { get { return opaque_; } set { opaque_ = value; } }

		/// <summary>
		/// convert ISingleLineText to Label
		/// </summary>
		/// <param name="txt">ISingleLineText</param>
		/// <returns>Label</returns>
		public static Label toLabel(ISingleLineText txt)
		{
			// A null text geometry gives a null label, and GetElement passes that null on as its
			// result.
			if (txt == null) return null;

			IPlacement p = null;
			string text = null, font = null;
			double cx, cy;
			int ip;

			txt.GetSingleLineText(out p, out text, out font, out cx, out cy, out ip);

			Label label = new Label();

			Bentley.Geometry.DTransform3d frame;
			p.GetNormalizedFrame(out frame);
			var t2 = frame.Translation;
			var t1 = Item.MetricToUor(t2);

			label.origin_ = WPoint3d.toPoint(t1);
			label.text_ = text;
			label.font_ = font;
			label.characterXSize_ = cx;
			label.characterYSize_ = cy;
			label.insertionPoint_ = ip;
			// These keys must match the ones exportItem writes, or the values are dropped on a
			// round trip.
			label.rotationAngle_ = symb.ExtendedData.getDouble(txt, "rotation_angle", 0);
			label.bold_ = symb.ExtendedData.getBool(txt, "bold", false);
			label.italic_ = symb.ExtendedData.getBool(txt, "italic", false);
			label.underline_ = symb.ExtendedData.getBool(txt, "underline", false);
			label.drawBox_ = symb.ExtendedData.getBool(txt, "drawbox", false);
			label.opaque_ = symb.ExtendedData.getBool(txt, "opaque", false);

			return label;
		}

		/// <summary>
		/// convert LabelDomainObject to Label
		/// </summary>
		/// <param name="l">LabelDomainObject</param>
		/// <returns>converted Label</returns>
		unsafe public static Label toLabel(DexTextLabel* l)
		{
			// This overload does not check for null, so the caller must pass a valid pointer.
			Label label = new Label();

			label.text_ = l->GetText().toGCString();
			label.font_ = l->GetFont().toGCString();
			label.origin_ = WPoint3d.toPoint(l->GetOrigin());
			label.characterXSize_ = l->GetCharXSize();
			label.characterYSize_ = l->GetCharYSize();
			// The native insertion point is cast to int to match the field and the value later
			// handed to NewSingleLineText.
			label.insertionPoint_ = (int)l->GetInsertionPoint();
			label.rotationAngle_ = l->GetRotationAngle();
			label.bold_ = l->GetBoldFlag();
			label.italic_ = l->GetItalicFlag();
			label.underline_ = l->GetUnderlineFlag();
			label.drawBox_ = l->GetShowAsBox();
			label.opaque_ = l->GetOpacity();
			// Labels carry point symbology, built from the label object itself.
			label.Symbology = new symb.PointSymb(l);

			return label;
		}

		/// <summary>
		/// Label itemize imported from dgn file,this method should give the flag which show is it has enough data for import
		/// </summary>
		/// <returns>result</returns>
		public bool canImport()
		{
			// Text, font and origin must all be non-null. Zero character sizes do not block
			// import.
			return text_ != null && font_ != null && origin_ != null;
		}

		/// <summary>
		/// Label itemize import from dgn file,this method should extract attribute value which is used for insert report database
		/// </summary>
		/// <param name="names">names</param>
		public void setNames(Names names)
		{
			this.Names = names;

			// A blank or whitespace-only name gets a generated name, and a blank feature name
			// falls back to "Label".
			if (string.IsNullOrWhiteSpace(Name)) Name = icm.Util.CreateName(feature);
			if (string.IsNullOrWhiteSpace(FeatureName)) FeatureName = feature;
		}

		/// <summary>
		/// Label itemize imported from dgn file,this method should extract some additional description for the element's nature
		/// </summary>
		/// <param name="notes">notes</param>
		public void setNotes(string notes)
		{
			Notes = notes;
		}

		/// <summary>
		/// Label itemize exported to dgn file, this method should give the flag which show is it merit to be exported
		/// </summary>
		/// <returns>result</returns>
		public bool canExport()
		{
			// Export uses the same completeness rule as import.
			return canImport();
		}

		/// <summary>
		/// level name
		/// </summary>
		/// <returns>level name</returns>
		public string levelName()
		{
			// This returns null instead of throwing when there is no symbology or no level.
			return Symbology != null && Symbology.Level != null ? Symbology.Level.Name : null;
		}

		/// <summary>
		/// export symbology
		/// </summary>
		/// <param name="geom">geometry</param>
		public void exportSymbology(IGeometry geom)
		{
			// Item-level symbology is applied first, so where the two overlap, the values from
			// Symbology are written last.
			this.InstanceSymbology(geom);

			if (geom != null && Symbology != null)
			{
				Symbology.instance(geom);
			}
		}

		/// <summary>
		/// make ECClass
		/// </summary>
		/// <param name="schema">ECClass schema</param>
		/// <returns>ECClass</returns>
		public IECClass ecClass(IECSchema schema)
		{
			return ieCclass(schema);
		}

		/// <summary>
		/// Label itemize exported to dgn file, this method should implement the process flow that insert element which create from ins argument to element list, should care about data completeness for Label itemize,
		/// </summary>
		/// <param name="schema">ecschema</param>
		/// <param name="levelid">domain object id</param>
		/// <returns>result</returns>
		public List<IECInstance> exportItem(IECSchema schema, int levelid)
		{
			try
			{
				// The caller's level id replaces the stored one. The cast to uint turns a negative
				// id into a large unsigned value, for example -1 becomes 4294967295.
				if (Symbology != null && Symbology.Level != null) Symbology.Level.Id = (uint)levelid;

				// The schema must contain the class named by FieldName, or the lookup fails and
				// the catch returns null.
				var cls = schema[this.FieldName];
				var ins = cls.CreateInstance() as IECInstance;

				Instance(ins);

				WPoint3d t = origin_;
				Bentley.Geometry.DPoint3d pt = t;

				Bentley.Geometry.Common.PlacementZX p1 = new Bentley.Geometry.Common.PlacementZX(pt);

				// If the class has no geometry-typed "Geometry" property, geoValue is null. The
				// next assignment then throws and the catch returns null.
				var geoValue = ins["Geometry"] as IECGeometryValue;

				int v9 = insertionPoint_;
				var v10 = characterYSize_;
				var v11 = characterXSize_;
				var v12 = font_;
				var v13 = text_;

				// The arguments go in the order placement, text, font, x size, y size, insertion
				// point, which mirrors the out parameters of GetSingleLineText.
				geoValue.GeometryValue = Bentley.Geometry.Common.Factory.DefaultFactory.NewSingleLineText(p1, v13, v12, v11, v10, v9);

				var v4 = rotationAngle_;

				geoValue.GeometryValue.ExtendedDataValueSetter.Add("rotation_angle", v4);

				var v5 = bold_;

				geoValue.GeometryValue.ExtendedDataValueSetter.Add("bold", v5);

				var v6 = italic_;

				geoValue.GeometryValue.ExtendedDataValueSetter.Add("italic", v6);

				var v7 = underline_;

				geoValue.GeometryValue.ExtendedDataValueSetter.Add("underline", v7);

				var v8 = drawBox_;

				geoValue.GeometryValue.ExtendedDataValueSetter.Add("drawbox", v8);

				var v2 = opaque_;

				geoValue.GeometryValue.ExtendedDataValueSetter.Add("opaque", v2);

				// Symbology is written onto the geometry, so it must come after NewSingleLineText
				// has created that geometry.
				this.exportSymbology(geoValue.GeometryValue);

				// The sync-id relationship instance is returned together with the label instance.
				IECRelationshipInstance relInstanceForSyncId = GeometryAlgo.AddECRelationInstance(SyncId, cls, ins, schema);
				List<IECInstance> instances = GeometryAlgo.CreateInstances(ins, relInstanceForSyncId);
				return instances;
			}
			catch (Exception ex)
			{
				// Any failure is logged and reported as null, so callers must check the result.
				icm.Log.Error(string.Format("Error while Export line! [{0}]", ex.ToString()));
			}
			return null;
		}
	}
}
