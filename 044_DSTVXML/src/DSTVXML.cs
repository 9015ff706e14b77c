/*
 * Converts a steel piece, loaded from a DSTV file, from DSTV data or from a CAM file, into a
 * DSTV-style XML document, then reads and edits a small set of header values held in that XML.
 * LoadFile or LoadDstvData fill mPiece and mCAMFormat. CreateDSTVXML then builds mXML through the
 * Create*Node methods and the Add* helpers, which drop elements that carry no data. When the
 * original file is included, every source line is stored under OriginalFile, together with the
 * line positions of the values that can be edited. GetAllModifiableAttributes reads those
 * positions back. UpdateAllModifiableAttributes writes new values into the XML elements and into
 * the stored source lines.
 */
namespace DSTVXML
{
using AC.CamDstv;
using AC.DstvReader;
using AC.DSTV;
using TALLENEX.StruCam;
using TALLENEX.StruCam.FeatureDescriptions;
using TALLENEX.StruCam.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

/// <summary>
/// This was previous CONV_DSTVXML.vb. 
/// Converted to C# with five additional functions to allow look-up and update of data items.
/// </summary>
public class DSTVXML
{
    /// <summary>
    /// Set by LoadFile or LoadDstvData. Every Create*Node method reads it, so CreateDSTVXML needs
    /// one of those loads to have succeeded first.
    /// </summary>
    private TALLENEX.StruCam.Piece mPiece;
    /// <summary>
    /// CreateDSTVXML rebuilds this document, LoadXMLFile and LoadXML replace it, and
    /// UpdateAllModifiableAttributes swaps it for a new instance after each edit.
    /// </summary>
    private XmlDocument mXML;
    /// <summary>
    /// Decides how contours are built and how source lines are scanned. Its member name is also
    /// written as the element name of every stored source line and as the type attribute of
    /// OriginalFile.
    /// </summary>
    private CAMFormat mCAMFormat = CAMFormat.Unknown;
    /// <summary>
    /// Only set on the DSTV path. CreateContourNodes reads its parsed contours when the format is
    /// DSTV.
    /// </summary>
    private Reader mDstvReader;
    /// <summary>
    /// Only LoadFile sets this. CreateOriginalFileNode rereads the file from this path, so after
    /// LoadDstvData alone it is still empty, File.ReadAllLines throws, and CreateDSTVXML(true)
    /// returns false.
    /// </summary>
    private string mFileName = string.Empty;
    /// <summary>
    /// Holds the list last returned by GetAllModifiableAttributes. CreateOriginalFileNode only
    /// resets it.
    /// </summary>
    private List<StruMISAttribute> mModifiableAttributes = new List<StruMISAttribute>();
    /// <summary>
    /// A countersunk hole whose head diameter or depth is below this value counts as having no
    /// countersink data, so the diameter lookup in GetCounterSunkHoleProps is used instead.
    /// </summary>
    private const double TOLD1 = 0.1;
    /// <summary>
    /// Written as the angle of looked-up countersinks. CAM contour conversion also uses it as both
    /// the minimum and the maximum notch angle.
    /// </summary>
    private const double COUNTERSUNKANGLE = 90;
    /// <summary>
    /// Location given to the offload-code entry, which has no source line.
    /// UpdateAllModifiableAttributes skips line patching for that type, so this index is never used
    /// to look up a line.
    /// </summary>
    private const int AddedAttribute = -1;
    /// <summary>
    /// Static and shared by all instances. Each constructor sets '.' as the decimal separator and
    /// ',' as the group separator, so doubles are written the same under any culture; for example
    /// 12.5 is never written as "12,5".
    /// </summary>
    private static NumberFormatInfo englishNFI = new NumberFormatInfo();

    /// <summary>
    /// Selects which shape table DSTVReferenceCode uses. Hole and Text share one table, and Contour
    /// has its own.
    /// </summary>
    public enum ReferenceType
    {
        Hole = 0,
        Contour = 1,
        Text = 2
    }

    /// <summary>
    /// Member names are written into the XML and parsed back with Enum.Parse by LoadXMLFile and
    /// LoadXML. They are also used as the element names of stored source lines. Renaming a member
    /// therefore stops existing documents from loading.
    /// </summary>
    public enum CAMFormat
    {
        Unknown = 0,
        DSTV = 1,
        CAMv11 = 2,
        CAMv12 = 3
    }

    /// <summary>
    /// Three-step state used while scanning source lines for a signature. It is False until a
    /// marker line is seen and True for the one line after it. It becomes Complete once that line
    /// has been read, so later markers are ignored.
    /// </summary>
    public enum AttributeSearch
    {
        False = 0,
        True = 1,
        Complete = 2
    }

    public DSTVXML()
    {
        // Starts with an empty document, so XML is never null before a load.
        this.mXML = new XmlDocument();
        // These separators are written to the shared static instance on every construction. Each
        // instance writes the same values, so later instances change nothing.
        DSTVXML.englishNFI.NumberGroupSeparator = ",";
        DSTVXML.englishNFI.NumberDecimalSeparator = ".";
    }

    /// <summary>
    /// Gets the StruCAM Piece.
    /// </summary>
    public TALLENEX.StruCam.Piece Piece
    {
        get { return this.mPiece; }
    }

    public XmlDocument XML
    {
        get { return this.mXML; }
    }

    public CAMFormat OriginalCAMFormat
    {
        get { return this.mCAMFormat; }
    }

    /// <summary>
    /// Load File Into STACAM Piece
    /// </summary>
    /// <param name="fileName">Name And Path of Inport File</param>
    /// <returns>True if Success, otherwise faire</returns>
    public bool LoadFile(string fileName)
    {
        try
        {
            // The format is decided by a first pass over the file. It reads lines until one starts
            // with "ST" and trims to two characters: "ST  " marks DSTV, while " ST" and "STEEL" do
            // not. The loop condition stops at the first match. With no such line the file is
            // treated as a CAM file.
            CAMFormat format = CAMFormat.Unknown;

            using (StreamReader reader = new StreamReader(fileName))
            {
                string line = string.Empty;
                while ((line = reader.ReadLine()) != null && format == CAMFormat.Unknown)
                {
                    if (line.StartsWith("ST") && line.Trim().Length == 2)
                    {
                        format = CAMFormat.DSTV;
                    }
                }
            }

            if (format == CAMFormat.DSTV)
            {
                // The reader is kept in mDstvReader because contour generation later reads the
                // contours it parsed, not only the piece it produces.
                this.mDstvReader = new Reader();
                this.mDstvReader.Read(fileName);
                this.mPiece = this.mDstvReader.Process();

                this.mCAMFormat = CAMFormat.DSTV;
            }
            else
            {
                // Any file without the DSTV marker goes through the CAM reader, which fills a new
                // Piece in place.
                CamFileStruCad reader = new CamFileStruCad();
                this.mPiece = new TALLENEX.StruCam.Piece();

                reader.Load(fileName);
                reader.Process(this.mPiece);

                // A piece version of 30 is recorded as CAMv12. Any other version value is recorded
                // as CAMv11.
                if (this.mPiece.Version == 30)
                {
                    this.mCAMFormat = CAMFormat.CAMv12;
                }
                else
                {
                    this.mCAMFormat = CAMFormat.CAMv11;
                }
            }

            // The file name is stored only after parsing succeeded. On any exception the method
            // returns false, but mPiece, mDstvReader or mCAMFormat may already hold values from
            // the failed attempt.
            this.mFileName = fileName;
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Load dstv data in to StruCAM Piece.
    /// </summary>
    /// <param name="dstvData">Data is loaded in to a StruCAM Piece.</param>
    /// <returns></returns>
    public bool LoadDstvData(AC.DSTV.DstvData dstvData)
    {
        try
        {
            // The format is set before parsing, so it stays DSTV even when Process throws and
            // false is returned. mFileName is left as it was, which matters for
            // CreateOriginalFileNode.
            this.mCAMFormat = CAMFormat.DSTV;
            this.mDstvReader = new Reader(dstvData);
            this.mPiece = this.mDstvReader.Process();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Load DSTV XML file.
    /// </summary>
    /// <param name="fileName">File name and path - Complete.</param>
    /// <returns>True - Success, False - Fail.</returns>
    /// <remarks>
    /// Loading a DSTV XML file for the sole purpose of reading Attributes.
    /// StruCAM Piece will Not Be Converted.
    /// </remarks>
    public bool LoadXMLFile(string fileName)
    {
        try
        {
            // Load replaces the content of the existing document. mPiece is not touched, so after
            // this call only the attribute methods work on the loaded data; CreateDSTVXML would
            // still use the previous piece.
            this.mXML.Load(fileName);
            // The format comes from the type attribute of the single OriginalFile element. With no
            // such element it falls back to Unknown, and UpdateAllModifiableAttributes then
            // changes nothing. With more than one, SingleOrDefault throws and the method returns
            // false.
            this.mCAMFormat = XMLDocumentToXDocument(this.mXML)
                                   .Descendants("OriginalFile")
                                   .Select(e => (CAMFormat)Enum.Parse(typeof(CAMFormat), e.Attribute("type").Value))
                                   .SingleOrDefault();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Set DSTV XML file
    /// </summary>
    /// <param name="xml">XML file.</param>
    /// <returns>True - Success, False - Fail.</returns>
    /// <remarks>
    /// Enables updated assigned xml file 
    /// </remarks>
    public bool LoadXML(XmlDocument xml)
    {
        try
        {
            // Stores the caller's document object itself. Edits made by the caller and by this
            // class affect the same object until an update replaces mXML.
            this.mXML = xml;

            // Same format detection as LoadXMLFile. An unknown type name makes Enum.Parse throw,
            // and false is returned with mXML already replaced.
            this.mCAMFormat = XMLDocumentToXDocument(this.mXML)
                                   .Descendants("OriginalFile")
                                   .Select(e => (CAMFormat)Enum.Parse(typeof(CAMFormat), e.Attribute("type").Value))
                                   .SingleOrDefault();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Create DSTV XML
    /// </summary>
    /// <param name="includeOriginalFile">Include Original File with XML</param>
    /// <returns>Returns True if Success otherwise False</returns>
    public bool CreateDSTVXML(bool includeOriginalFile = true)
    {
        try
        {
            // Builds a fresh document on every call, discarding the previous one, so earlier edits
            // from UpdateAllModifiableAttributes are lost.
            this.mXML = new XmlDocument();

            this.mXML.AppendChild(this.mXML.CreateXmlDeclaration("1.0", "UTF-16", "no"));
            this.mXML.AppendChild(this.mXML.CreateComment("Converted on: " + System.DateTime.Now.ToString() + " By LORVIVIA DSTVXML Converter."));

            XmlNode ncdataNode;
            XmlNode workpieceNode;

            // With the original file, the root is NC-DATA wrapping workpiece. Without it,
            // workpiece itself is the root. Roots are added unchecked, because the data check
            // would reject a node that is still empty.
            if (includeOriginalFile)
            {
                ncdataNode = this.mXML.CreateElement("NC-DATA");
                this.AddElementToParent(this.mXML, ncdataNode, false);

                workpieceNode = this.CreateWorkpieceNode();
                this.AddElementToParent(ncdataNode, workpieceNode);
            }
            else
            {
                workpieceNode = this.CreateWorkpieceNode();
                ncdataNode = workpieceNode;

                this.AddElementToParent(this.mXML, ncdataNode, false);
            }

            // Children added with the check flag are dropped when they hold no attribute and no
            // child with data. For example, project is dropped when the contract is empty, because
            // every other project attribute is null.
            this.AddElementToParent(workpieceNode, this.CreateProjectNode());
            XmlNode profileOrPlateNode = this.CreateProfileOrPlateNode();
            this.AddElementToParent(workpieceNode, profileOrPlateNode);

            XmlNode globalNode = this.CreateGlobalNode();
            // global is attached unchecked while still empty, so that its children can be added
            // afterwards. It is removed at the end if none of them was kept.
            this.AddElementToParent(profileOrPlateNode, globalNode, false);

            // The surface treatment, tolerance, user profile and plane nodes carry only null
            // attributes or nothing, so the check drops them. The mitre node survives only when at
            // least one mitre angle is non-zero.
            this.AddElementToParent(globalNode, this.CreateSurfaceTreatmentNode());
            this.AddElementToParent(globalNode, this.CreateToleranceNode());
            this.AddElementToParent(globalNode, this.CreateMitresAndCutsNode());
            this.AddElementToParent(globalNode, this.CreateUserProfileNode());
            this.AddElementToParent(globalNode, this.CreatePlaneDefinitionNode());

            // Hole level nodes are checked. Contour nodes are added unchecked, so each ol keeps
            // its cojob even when the contour produced no points.
            this.AddElementsToParent(profileOrPlateNode, this.CreateHoleNodes());

            this.AddElementsToParent(profileOrPlateNode, this.CreateContourNodes(), false);

            // The bent-parts node is always empty. Because it is added with the check, it is
            // dropped.
            this.AddElementToParent(globalNode, this.CreateBendedPartsNode());
            this.AddElementsToParent(profileOrPlateNode, this.CreateCamberNodes());
            this.AddElementsToParent(profileOrPlateNode, this.CreateScribeNodes(), false);
            this.AddElementsToParent(profileOrPlateNode, this.CreateTextNodes());

            // OriginalFile is added last under workpiece and needs mFileName. A missing or
            // unreadable file throws, and the whole call returns false.
            if (includeOriginalFile)
            {
                this.AddElementToParent(workpieceNode, this.CreateOriginalFileNode(), false);
            }

            // For example, a piece with no mitres leaves global without children, so global is
            // taken out of the profile or plate node.
            if (globalNode.ChildNodes.Count == 0)
            {
                profileOrPlateNode.RemoveChild(globalNode);
            }

            return true;
        }
        catch (Exception)
        {
            // Any exception in any builder lands here. mXML then holds the partly built document.
            return false;
        }
    }

    private XmlNode CreateWorkpieceNode()
    {
        XmlNode workpiece = this.mXML.CreateElement("workpiece");
        // drawing, part-number and position are written even when empty, because
        // UpdateAllModifiableAttributes only sets attributes that already exist.
        // single-part-number and positioning hold a space, which counts as a value and so is
        // always written. Null order, material, count, weight or area values are omitted.
        this.AddAttributeToElement(workpiece, "order", this.mPiece.Contract);
        this.AddAttributeToElement(workpiece, "drawing", this.mPiece.DrawingIdentification, true);
        this.AddAttributeToElement(workpiece, "part-number", this.mPiece.PieceIdentification, true);
        this.AddAttributeToElement(workpiece, "position", this.mPiece.Mark, true);
        this.AddAttributeToElement(workpiece, "material", this.mPiece.Grade);
        this.AddAttributeToElement(workpiece, "count", this.mPiece.Quantity);
        this.AddAttributeToElement(workpiece, "weightpm", this.mPiece.Weight);
        this.AddAttributeToElement(workpiece, "surface", this.mPiece.Area);
        this.AddAttributeToElement(workpiece, "single-part-number", " ");
        this.AddAttributeToElement(workpiece, "positioning", " ");
        return workpiece;
    }

    private XmlNode CreateCreatorNode()
    {
        XmlNode creator = this.mXML.CreateElement("creator");

        this.AddAttributeToElement(creator, "system", "LORVIVIA DSTVXML Convertor");
        this.AddAttributeToElement(creator, "release", this.GetType().Assembly.GetName().Version.ToString());
        this.AddAttributeToElement(creator, "company", "LorviVia Software Ltd.");
        this.AddAttributeToElement(creator, "user", Environment.UserName);

        return creator;
    }

    private XmlNode CreateProjectNode()
    {
        // Only order can carry a value; the other attributes are null and are left out. The node
        // therefore survives the data check only when the contract is set, and ProcessOffloadPoint
        // can only write to a project that was kept.
        XmlNode project = this.mXML.CreateElement("project");

        this.AddAttributeToElement(project, "order", this.mPiece.Contract);
        this.AddAttributeToElement(project, "orderer", null);
        this.AddAttributeToElement(project, "object", null);
        this.AddAttributeToElement(project, "project-director", null);
        this.AddAttributeToElement(project, "start-date", null);
        this.AddAttributeToElement(project, "end-date", null);
        this.AddAttributeToElement(project, "plotted-by", null);
        this.AddAttributeToElement(project, "plotted-on", null);
        this.AddAttributeToElement(project, "audited-by", null);
        this.AddAttributeToElement(project, "audited-at", null);

        return project;
    }

    /// <summary>
    /// Creates a plate OR profile node for DSTV.
    /// </summary>
    /// <returns>DSTV XmlNode.</returns>
    private XmlNode CreateProfileOrPlateNode()
    {
        XmlNode profileOrPlate;
        string shape = string.Empty;
        // The shape is converted to its DSTV family code, which is written only on profiles.
        DstvUtility.ConvertToDSTVShapeCode(this.mPiece.Section.Shape, ref shape);

        if (this.mPiece.IsAPlate())
        {
            // For plates, the section depth is written as width and the web thickness as
            // thickness.
            profileOrPlate = this.mXML.CreateElement("plate");
            this.AddAttributeToElement(profileOrPlate, "name", this.mPiece.Section.StockSize);
            this.AddAttributeToElement(profileOrPlate, "length", this.mPiece.Length);
            this.AddAttributeToElement(profileOrPlate, "width", this.mPiece.Section.Depth);
            this.AddAttributeToElement(profileOrPlate, "thickness", this.mPiece.Section.WebThickness);
        }
        else
        {
            // Appending an attribute whose name already exists replaces the earlier one, so each
            // name appears once on the element.
            profileOrPlate = this.mXML.CreateElement("profile");
            this.AddAttributeToElement(profileOrPlate, "name", this.mPiece.Section.StockSize);
            this.AddAttributeToElement(profileOrPlate, "length", this.mPiece.Length);
            this.AddAttributeToElement(profileOrPlate, "family", shape);
            this.AddAttributeToElement(profileOrPlate, "length", this.mPiece.Length);

            // Choosing sawinglength: a stored saw length wins. Otherwise the extended length is
            // written only when it differs from the length; for example, Length 6000 with an
            // extended length of 6050 gives 6050. When the two are equal, the null value leaves
            // the attribute out.
            if(this.mPiece.SawLength != 0) // Extended Profiles
            {
                this.AddAttributeToElement(profileOrPlate, "sawinglength", this.mPiece.SawLength);
            }
            else if(this.mPiece.CalculateExtendedLengths() != this.mPiece.Length) // Cut Short Profiles
            {
                this.AddAttributeToElement(profileOrPlate, "sawinglength", this.mPiece.CalculateExtendedLengths());
            }
            else
            {
                // Plain Profiles
                this.AddAttributeToElement(profileOrPlate, "sawinglength", null);
            }

            // Section depth becomes height and section width becomes flange-height.
            this.AddAttributeToElement(profileOrPlate, "height", this.mPiece.Section.Depth);
            this.AddAttributeToElement(profileOrPlate, "flange-height", this.mPiece.Section.Width);
            this.AddAttributeToElement(profileOrPlate, "flange-thickness", this.mPiece.Section.FlangeThickness);
            this.AddAttributeToElement(profileOrPlate, "web-thickness", this.mPiece.Section.WebThickness);
            this.AddAttributeToElement(profileOrPlate, "radius", this.mPiece.Section.RootRadius);
        }

        return profileOrPlate;
    }

    private XmlNode CreateGlobalNode()
    {
        return this.mXML.CreateElement("global");
    }

    private XmlNode CreateSurfaceTreatmentNode()
    {
        XmlNode surfaceTreatment = this.mXML.CreateElement("st");

        XmlNode ptjob = this.mXML.CreateElement("ptjob");
        this.AddAttributeToElement(ptjob, "base", null);
        this.AddAttributeToElement(ptjob, "top", null);
        this.AddElementToParent(surfaceTreatment, ptjob);

        XmlNode dsjob = this.mXML.CreateElement("dsjob");
        this.AddAttributeToElement(dsjob, "type", null);
        this.AddElementToParent(surfaceTreatment, dsjob);

        XmlNode cijob = this.mXML.CreateElement("cijob");
        this.AddAttributeToElement(cijob, "type", null);
        this.AddElementToParent(surfaceTreatment, cijob);
        return surfaceTreatment;
    }

    private XmlNode CreateToleranceNode()
    {
        XmlNode tolarance = this.mXML.CreateElement("to");
        this.AddAttributeToElement(tolarance, "min", null);
        this.AddAttributeToElement(tolarance, "max", null);
        return tolarance;
    }

    private XmlNode CreateMitresAndCutsNode()
    {
        // Each non-zero mitre becomes a pljob holding a side and a mitre. The side end is l for
        // the lead end and r for the trailing end. The mitre carries its angle, with level b for
        // flange mitres and f for web mitres. That gives up to four pljob nodes; with none, mi
        // stays empty and is dropped.
        XmlNode mitresAndCuts = this.mXML.CreateElement("mi");

        // if leadMitreFlange != 0
        if (this.mPiece.GetWorldDstvLeadMitreFlange() != 0)
        {
            XmlNode pljob = this.mXML.CreateElement("pljob");
            XmlNode side = this.mXML.CreateElement("side");
            this.AddAttributeToElement(side, "end", "l");
            this.AddElementToParent(pljob, side);
            XmlNode mitre = this.mXML.CreateElement("mitre");
            this.AddAttributeToElement(mitre, "a", this.mPiece.GetWorldDstvLeadMitreFlange());
            this.AddAttributeToElement(mitre, "level", "b");
            this.AddElementToParent(pljob, mitre);
            this.AddElementToParent(mitresAndCuts, pljob);
        }

        // if leadMitreWeb != 0
        if (this.mPiece.GetWorldDstvLeadMitreWeb() != 0)
        {
            XmlNode pljob = this.mXML.CreateElement("pljob");
            XmlNode side = this.mXML.CreateElement("side");
            this.AddAttributeToElement(side, "end", "l");
            this.AddElementToParent(pljob, side);
            XmlNode mitre = this.mXML.CreateElement("mitre");
            this.AddAttributeToElement(mitre, "a", this.mPiece.GetWorldDstvLeadMitreWeb());
            this.AddAttributeToElement(mitre, "level", "f");
            this.AddElementToParent(pljob, mitre);
            this.AddElementToParent(mitresAndCuts, pljob);
        }

        // if trailingMitreFlange != 0
        if (this.mPiece.GetWorldDstvTrialMitreFlange() != 0)
        {
            XmlNode pljob = this.mXML.CreateElement("pljob");
            XmlNode side = this.mXML.CreateElement("side");
            this.AddAttributeToElement(side, "end", "r");
            this.AddElementToParent(pljob, side);
            XmlNode mitre = this.mXML.CreateElement("mitre");
            this.AddAttributeToElement(mitre, "a", this.mPiece.GetWorldDstvTrialMitreFlange());
            this.AddAttributeToElement(mitre, "level", "b");
            this.AddElementToParent(pljob, mitre);
            this.AddElementToParent(mitresAndCuts, pljob);
        }

        // if trailingMitreWeb != 0
        if (this.mPiece.GetWorldDstvTrialMitreWeb() != 0)
        {
            XmlNode pljob = this.mXML.CreateElement("pljob");
            XmlNode side = this.mXML.CreateElement("side");
            this.AddAttributeToElement(side, "end", "r");
            this.AddElementToParent(pljob, side);
            XmlNode mitre = this.mXML.CreateElement("mitre");
            this.AddAttributeToElement(mitre, "a", this.mPiece.GetWorldDstvTrialMitreWeb());
            this.AddAttributeToElement(mitre, "level", "f");
            this.AddElementToParent(pljob, mitre);
            this.AddElementToParent(mitresAndCuts, pljob);
        }

        return mitresAndCuts;
    }

    private XmlNode CreateUserProfileNode()
    {
        return this.mXML.CreateElement("pr");
    }

    private XmlNode CreatePlaneDefinitionNode()
    {
        return this.mXML.CreateElement("pl");
    }

    /// <summary>
    /// Create hole node for DSTV.
    /// </summary>
    /// <returns>XmlNode (DSTV).</returns>
    private List<XmlNode> CreateHoleNodes()
    {
        // One hl element per face is created on first use and then reused. Each hole appends to it
        // and adds it to the list again, so the list can repeat a node. When the caller appends a
        // repeated node, it is moved rather than copied. Each level therefore appears once, and
        // the levels are ordered by the last hole on each face.
        List<XmlNode> holeLevels = new List<XmlNode>();

        XmlNode oLevel = null;
        XmlNode vLevel = null;
        XmlNode uLevel = null;
        XmlNode hLevel = null;

        foreach (TALLENEX.StruCam.Hole hole in this.mPiece.HoleList)
        {
            // Virtual holes produce no job at all.
            if (!hole.IsVirtual)
            {
                XmlNode joblayerNode;
                XmlNode countersinkNode = null;

                // The order of these branches decides the job. Slots come first (ohjob, typed
                // square for the Rad14 tools), then Rad15 special slots (stjob with direction l or
                // r), then countersinking (hljob plus shjob), then blind holes with positive depth
                // (bhjob), then taps (pmjob with no diameter), and finally plain holes (hljob).
                if (hole.IsSlot)
                {
                    joblayerNode = this.mXML.CreateElement("ohjob");
                    this.AddAttributeToElement(joblayerNode, "diameter", hole.Diameter);
                    this.AddAttributeToElement(joblayerNode, "depth", hole.Depth);
                    this.AddAttributeToElement(joblayerNode, "angle", hole.SlotAngle);
                    this.AddAttributeToElement(joblayerNode, "width", hole.SlotLength);
                    this.AddAttributeToElement(joblayerNode, "height", hole.SlotHeight);
                    if (hole.ToolType == ToolType.Rad14_SlothFull || hole.ToolType == ToolType.Rad14_SlotHalf)
                    {
                        this.AddAttributeToElement(joblayerNode, "type", "square");
                    }
                }
                else if (hole.ToolType == ToolType.Rad15_SlotSpecialLeft || hole.ToolType == ToolType.Rad15_SlotSpecialRight)
                {
                    joblayerNode = this.mXML.CreateElement("stjob");
                    this.AddAttributeToElement(joblayerNode, "diameter", hole.Diameter);
                    if (hole.ToolType == ToolType.Rad15_SlotSpecialLeft)
                    {
                        this.AddAttributeToElement(joblayerNode, "direction", "l");
                    }
                    else if (hole.ToolType == ToolType.Rad15_SlotSpecialRight)
                    {
                        this.AddAttributeToElement(joblayerNode, "direction", "r");
                    }
                }
                else if (hole.ToolType == ToolType.Rad17_HoleSinking)
                {
                    countersinkNode = this.mXML.CreateElement("shjob");
                    joblayerNode = this.mXML.CreateElement("hljob");
                    this.AddAttributeToElement(joblayerNode, "diameter", hole.Diameter);
                    // A head diameter or depth below 0.1 counts as unset. For example, a hole of
                    // diameter 20 with head 0 takes head 40, depth 10 and angle 90 from the
                    // lookup. An unlisted diameter such as 21 gets no shjob at all.
                    if (hole.HeadDiameter < TOLD1 || hole.Depth < TOLD1)
                    {
                        double cdepth = 0;
                        double cdiameter = 0;

                        if (GetCounterSunkHoleProps(ref cdepth, ref cdiameter, hole))
                        {
                            this.AddAttributeToElement(countersinkNode, "diameter", cdiameter);
                            this.AddAttributeToElement(countersinkNode, "depth", cdepth);
                            this.AddAttributeToElement(countersinkNode, "angle", COUNTERSUNKANGLE);
                        }
                        else
                        {
                            countersinkNode = null;
                        }
                    }
                    else
                    {
                        // When the hole has its own head diameter and depth, they are written with
                        // the hole's own countersink angle.
                        this.AddAttributeToElement(countersinkNode, "diameter", hole.HeadDiameter);
                        this.AddAttributeToElement(countersinkNode, "depth", hole.Depth);
                        this.AddAttributeToElement(countersinkNode, "angle", hole.CounterSunkAngle);
                    }
                }
                else if (hole.Depth != null && hole.Depth > 0)
                {
                    joblayerNode = this.mXML.CreateElement("bhjob");
                    this.AddAttributeToElement(joblayerNode, "diameter", hole.Diameter);
                    this.AddAttributeToElement(joblayerNode, "depth", hole.Depth);
                }
                else
                {
                    if (hole.ToolType == ToolType.Rad6_Tap)
                    {
                        joblayerNode = this.mXML.CreateElement("pmjob");
                    }
                    else
                    {
                        joblayerNode = this.mXML.CreateElement("hljob");
                        this.AddAttributeToElement(joblayerNode, "diameter", hole.Diameter);
                        if (hole.ToolType == ToolType.Rad14_SlothFull)
                        {
                            this.AddAttributeToElement(joblayerNode, "type", "square");
                        }
                    }
                }

                // An explicit dimension reference wins; otherwise the code is derived from face
                // and shape. An empty code leaves the attribute out.
                this.AddAttributeToElement(joblayerNode, "reference", (hole.DimReference.HasValue) ? this.DSTVReferenceCode(hole.DimReference) : this.DSTVReferenceCode(hole.Face, this.mPiece.Section.Shape, ReferenceType.Hole));

                // The vertex is added unchecked, so it is kept whatever values it has.
                XmlNode vertex = this.mXML.CreateElement("vertex");
                this.AddAttributeToElement(vertex, "x", hole.X);
                this.AddAttributeToElement(vertex, "y", hole.Y);
                this.AddElementToParent(joblayerNode, vertex, false);

                if (countersinkNode != null)
                {
                    // The countersink copies the main job's reference and gets its own clone of
                    // the vertex, because an XmlNode can have only one parent.
                    countersinkNode.Attributes.Append(this.mXML.CreateAttribute("reference")).Value = joblayerNode.Attributes["reference"].Value;
                    this.AddElementToParent(countersinkNode, vertex.Clone(), false);
                }

                // Faces map to level letters as Web h, TopFlange o, BottomFlange v and Profile u,
                // the same as DSTVLevelCode. The countersink is placed before its hole job in the
                // same level. A hole on Face.None is built but never attached.
                switch (hole.Face)
                {
                    case Face.Web:
                        if (oLevel == null)
                        {
                            oLevel = this.mXML.CreateElement("hl");
                            this.AddAttributeToElement(oLevel, "level", "h");
                        }

                        if (countersinkNode != null)
                        {
                            this.AddElementToParent(oLevel, countersinkNode);
                        }

                        this.AddElementToParent(oLevel, joblayerNode);
                        holeLevels.Add(oLevel);
                        break;
                    case Face.TopFlange:
                        if (vLevel == null)
                        {
                            vLevel = this.mXML.CreateElement("hl");
                            this.AddAttributeToElement(vLevel, "level", "o");
                        }

                        if (countersinkNode != null)
                        {
                            this.AddElementToParent(vLevel, countersinkNode);
                        }

                        this.AddElementToParent(vLevel, joblayerNode);
                        holeLevels.Add(vLevel);
                        break;
                    case Face.BottomFlange:
                        if (uLevel == null)
                        {
                            uLevel = this.mXML.CreateElement("hl");
                            this.AddAttributeToElement(uLevel, "level", "v");
                        }

                        if (countersinkNode != null)
                        {
                            this.AddElementToParent(uLevel, countersinkNode);
                        }

                        this.AddElementToParent(uLevel, joblayerNode);
                        holeLevels.Add(uLevel);
                        break;
                    case Face.Profile:
                        if (hLevel == null)
                        {
                            hLevel = this.mXML.CreateElement("hl");
                            this.AddAttributeToElement(hLevel, "level", "u");
                        }

                        if (countersinkNode != null)
                        {
                            this.AddElementToParent(hLevel, countersinkNode);
                        }

                        this.AddElementToParent(hLevel, joblayerNode);
                        holeLevels.Add(hLevel);
                        break;
                    case Face.None:
                        break;
                }

                if (countersinkNode != null)
                {
                    countersinkNode = null;
                }
            }
        }

        return holeLevels;
    }

    /// <summary>
    /// Sets counter sunk head diameter and countersunk depth.
    /// </summary>
    /// <param name="countersunkDepth">Depth of counter sunk.</param>
    /// <param name="countersunkHeadDiameter">Head diameter of counter sunk.</param>
    /// <param name="hole">The LorviVia Hole data item.</param>
    /// <returns>True if result.</returns>
    private static bool GetCounterSunkHoleProps(ref double countersunkDepth, ref double countersunkHeadDiameter, TALLENEX.StruCam.Hole hole)
    {
        // Exact-match lookup on the hole diameter. For example, 12 gives head 22 and depth 5. Any
        // other diameter, including a non-integer such as 20.5, returns false and leaves both
        // outputs unchanged.
        bool result = true;

        if (hole.Diameter == 10) // M10 Countersink
        {
            countersunkHeadDiameter = 18;
            countersunkDepth = 4;
        }
        else if (hole.Diameter == 12) // M12 Countersink
        {
            countersunkHeadDiameter = 22;
            countersunkDepth = 5;
        }
        else if (hole.Diameter == 14) // M14 Countersink
        {
            countersunkHeadDiameter = 28;
            countersunkDepth = 7;
        }
        else if (hole.Diameter == 16) // M16 Countersink
        {
            countersunkHeadDiameter = 32;
            countersunkDepth = 8;
        }
        else if (hole.Diameter == 18) // M18 Countersink
        {
            countersunkHeadDiameter = 36;
            countersunkDepth = 9;
        }
        else if (hole.Diameter == 20) // M20 Countersink
        {
            countersunkHeadDiameter = 40;
            countersunkDepth = 10;
        }
        else if (hole.Diameter == 22) // M22 Countersink
        {
            countersunkHeadDiameter = 46;
            countersunkDepth = 12;
        }
        else if (hole.Diameter == 24) // M24 Countersink
        {
            countersunkHeadDiameter = 50;
            countersunkDepth = 13;
        }
        else if (hole.Diameter == 26) // M26 Countersink
        {
            countersunkHeadDiameter = 56;
            countersunkDepth = 15;
        }
        else if (hole.Diameter == 30) // M30 Countersink
        {
            countersunkHeadDiameter = 62;
            countersunkDepth = 16;
        }
        else if (hole.Diameter == 33) // M33 Countersink
        {
            countersunkHeadDiameter = 69;
            countersunkDepth = 18;
        }
        else if (hole.Diameter == 39) // M39 Countersink
        {
            countersunkHeadDiameter = 82;
            countersunkDepth = 21.5;
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Create DSTV contour element.
    /// </summary>
    /// <returns>Array of contour nodes.</returns>
    private List<XmlNode> CreateContourNodes()
    {
        // Each element in the returned list is one ol node. An Unknown format yields an empty
        // list.
        List<XmlNode> contourNodes = new List<XmlNode>();

        switch (this.mCAMFormat)
        {
            case CAMFormat.DSTV:
                // The DSTV path reuses the contours the reader parsed. External contours are taken
                // only when the piece reports them; internal contours are always taken.
                if (this.mPiece.HasExternalContours)
                {
                    foreach (DstvContour externalContour in this.mDstvReader.DstvPiece.ExternalContours)
                    {
                        this.AddDstvContourNode(contourNodes, externalContour);
                    }
                }

                foreach (DstvContour internalContour in this.mDstvReader.DstvPiece.InternalContours)
                {
                    this.AddDstvContourNode(contourNodes, internalContour);
                }

                break;

            case CAMFormat.CAMv11:
            case CAMFormat.CAMv12:
                // On the CAM path, each profile that has features, with mitres taken into account,
                // becomes one ol node.
                foreach (Profile profile in this.mPiece.Profiles)
                {
                    // A fresh DstvData per profile only carries the piece's mitres into a header,
                    // so HasProfileFeaturesCheckBevels can compare the profile against them.
                    AC.DSTV.DstvData dstvData = new DstvData();
                    CamDstvPostProcessor.MapMitresToDstv(this.mPiece, dstvData.Header);
                    if (profile.HasProfileFeaturesCheckBevels(dstvData.Header.WebStartMitre, dstvData.Header.WebEndMitre, dstvData.Header.FlangeStartMitre, dstvData.Header.FlangeEndMitre))
                    {
                        XmlNode olNode = this.mXML.CreateElement("ol");
                        this.AddAttributeToElement(olNode, "level", this.DSTVLevelCode(profile.Face));

                        XmlNode cojobNode = this.mXML.CreateElement("cojob");
                        // Reads the first profile point. A profile with no points throws, and the
                        // whole conversion returns false.
                        DimensionReference dimensionReference = profile.ProfilePoints[0].DstvDimensionalReference.HasValue ? profile.ProfilePoints[0].DstvDimensionalReference.Value : DimensionReference.None;
                        this.AddAttributeToElement(cojobNode, "reference", (profile.ProfilePoints[0].DstvDimensionalReference.HasValue) ? this.DSTVReferenceCode(profile.ProfilePoints[0].DstvDimensionalReference) : this.DSTVReferenceCode(profile.Face, this.mPiece.Section.Shape, ReferenceType.Contour));
                        // Scribe-type profiles get no location attribute.
                        switch (profile.ProfileTypeSetting)
                        {
                            case Profile.ProfileType.External:
                                this.AddAttributeToElement(cojobNode, "location", "outer");
                                break;

                            case Profile.ProfileType.Internal:
                                this.AddAttributeToElement(cojobNode, "location", "inner");
                                break;

                            case Profile.ProfileType.Scribe:
                                break;
                        }

                        this.AddElementToParent(olNode, cojobNode);

                        CamDstvPostProcessor converter = new CamDstvPostProcessor();
                        ParDstv dstvParameter = new ParDstv();
                        // Conversion settings: notch version V315, with the minimum and maximum
                        // notch angles both set to the 90 held in COUNTERSUNKANGLE.
                        dstvParameter.DstvNotchVersion = ParDstv.NotchVersion.V315;
                        dstvParameter.MinimumAngleForNotches = COUNTERSUNKANGLE;
                        dstvParameter.MaximumAngleForNotches = COUNTERSUNKANGLE;

                        var dstvContour = new DstvContour();
                        // The converter fills dstvContour. Weld prep is then copied onto its
                        // points before SetJobNodeContour writes them, and that order is needed
                        // for chamfers to appear.
                        converter.ProcessContourCompositeCurve(dstvParameter, profile, dimensionReference, profile.Face, dstvContour);

                        // Populate Weld Prep data in to Dstv Contour
                        SetWeldPrepData(profile, dstvContour);

                        // Populate Weld Prep data on Contour Job Node using Dstv Contour.
                        this.SetJobNodeContour(cojobNode, dstvContour);

                        contourNodes.Add(olNode);
                    }
                }

                break;
            case CAMFormat.Unknown:
                break;
        }

        return contourNodes;
    }

    /// <summary>
    /// Add Dstv Contours to Contour Nodes
    /// </summary>
    /// <param name="contourNodes">Contour Nodes to add to.</param>
    /// <param name="dstvContour">Contour to add.</param>
    private void AddDstvContourNode(List<XmlNode> contourNodes, DstvContour dstvContour)
    {
        // The level is the description text of the contour's face enum, and the reference comes
        // from the first contour point. Hole-type contours are marked inner and external ones
        // outer; any other type gets no location.
        XmlNode olNode = this.mXML.CreateElement("ol");

        string face;
        EnumUtility.GetEnumDescription(dstvContour.Face, out face);

        this.AddAttributeToElement(olNode, "level", face);
        XmlNode cojobNode = this.mXML.CreateElement("cojob");

        this.AddAttributeToElement(cojobNode, "reference", this.DSTVReferenceCode(dstvContour.ContourPoints[0].DimensionReference));
        switch (dstvContour.TypeOfContour)
        {
            case DstvContour.ContourType.External:
                this.AddAttributeToElement(cojobNode, "location", "outer");
                break;

            case DstvContour.ContourType.Hole:
                this.AddAttributeToElement(cojobNode, "location", "inner");
                break;
        }

        this.AddElementToParent(olNode, cojobNode);
        this.SetJobNodeContour(cojobNode, dstvContour);

        contourNodes.Add(olNode);
    }

    /// <summary>
    /// Populate XML using Dstv Contour.
    /// </summary>
    /// <param name="contourJobNode">XmlNode for populating.</param>
    /// <param name="dstvContour">DstvConour containing the data.</param>
    private void SetJobNodeContour(XmlNode contourJobNode, DstvContour dstvContour)
    {
        // Each point becomes exactly one of three things. An RF notch gives a notch element of
        // type t with its radius. A BV notch gives a notch of type r, with a radius only when it
        // is non-zero. An Empty notch gives a vertex followed by optional segments. Any other
        // notch value writes nothing.
        for (int i = 0; i < dstvContour.ContourPoints.Count; i++)
        {
            DstvContourPoint dstvContourPoint = dstvContour.ContourPoints[i];

            switch (dstvContourPoint.Notch)
            {
                case DstvUtility.NotchType.RF:
                    XmlNode rfnodenode = this.mXML.CreateElement("notch");
                    this.AddAttributeToElement(rfnodenode, "x", dstvContourPoint.X);
                    this.AddAttributeToElement(rfnodenode, "y", dstvContourPoint.Y);
                    this.AddAttributeToElement(rfnodenode, "r", dstvContourPoint.Radius);
                    this.AddAttributeToElement(rfnodenode, "type", "t");
                    this.AddElementToParent(contourJobNode, rfnodenode);
                    // continue skips the vertex and segment output, so a notch point is never also
                    // written as a vertex.
                    continue;
                case DstvUtility.NotchType.BV:
                    XmlNode bvnotchnode = this.mXML.CreateElement("notch");
                    this.AddAttributeToElement(bvnotchnode, "x", dstvContourPoint.X);
                    this.AddAttributeToElement(bvnotchnode, "y", dstvContourPoint.Y);
                    if (dstvContourPoint.Radius != 0)
                    {
                        this.AddAttributeToElement(bvnotchnode, "r", dstvContourPoint.Radius);
                    }

                    this.AddAttributeToElement(bvnotchnode, "type", "r");
                    this.AddElementToParent(contourJobNode, bvnotchnode);
                    continue;
                case DstvUtility.NotchType.Empty:
                    // General Header - do not need to do anything.
                    break;
                default:
                    continue;
            }

            // For example, a point with radius 5 and first weld angle 30 gives a vertex, then a
            // segment holding a fillet with r 5, then a segment holding a chamfer with phi 30.
            XmlNode vertexNode = this.mXML.CreateElement("vertex");
            this.AddAttributeToElement(vertexNode, "x", dstvContourPoint.X);
            this.AddAttributeToElement(vertexNode, "y", dstvContourPoint.Y);
            this.AddElementToParent(contourJobNode, vertexNode);

            // Radius
            if (dstvContourPoint.Radius != 0)
            {
                XmlNode segmentNode = this.mXML.CreateElement("segment");
                // The segment is added unchecked because it is still empty when attached; the
                // fillet or chamfer is added afterwards.
                this.AddElementToParent(contourJobNode, segmentNode, false);

                XmlNode fillet = this.mXML.CreateElement("fillet");
                this.AddAttributeToElement(fillet, "r", dstvContourPoint.Radius);
                this.AddElementToParent(segmentNode, fillet);
            }

            // Weld Prep 1
            if (dstvContourPoint.WeldPrepAngle1 != 0)
            {
                XmlNode segmentNode = this.mXML.CreateElement("segment");
                this.AddElementToParent(contourJobNode, segmentNode, false);

                XmlNode chamfer = this.mXML.CreateElement("chamfer");
                this.AddAttributeToElement(chamfer, "y", dstvContourPoint.WeldPrepHeight1);
                this.AddAttributeToElement(chamfer, "phi", dstvContourPoint.WeldPrepAngle1);
                this.AddElementToParent(segmentNode, chamfer);
            }

            // Weld Prep 2
            if (dstvContourPoint.WeldPrepAngle2 != 0)
            {
                XmlNode segmentNode = this.mXML.CreateElement("segment");
                this.AddElementToParent(contourJobNode, segmentNode, false);

                XmlNode chamfer = this.mXML.CreateElement("chamfer");
                this.AddAttributeToElement(chamfer, "y", dstvContourPoint.WeldPrepHeight2);
                this.AddAttributeToElement(chamfer, "phi", dstvContourPoint.WeldPrepAngle2);
                this.AddElementToParent(segmentNode, chamfer);
            }
        }
    }

    /// <summary>
    /// Sets Weld Prep on DstvConour Points.
    /// </summary>
    /// <param name="profile">Profile of data to use for Weld Prep.</param>
    /// <param name="dstvContour">DSTV Contour for Weld Prep to be applied.</param>
    private static void SetWeldPrepData(Profile profile, DstvContour dstvContour)
    {
        // For every point except the last, copies the bevels of the first profile point that has
        // bevel data and an exactly equal X and Y. The bevel X becomes the angle and the bevel Y
        // the height. Points without a match keep their values. The last point is always cleared,
        // so no chamfer follows it.
        DstvContourPoint dstvContourPoint = null;

        for (int index = 0; index < dstvContour.ContourPoints.Count; index++)
        {
            dstvContourPoint = dstvContour.ContourPoints[index];
            if (index < dstvContour.ContourPoints.Count - 1)
            {
                foreach (ProfilePoint profilePoint in profile.ProfilePoints)
                {
                    if (profilePoint.HasBevelData && profilePoint.X == dstvContourPoint.X && profilePoint.Y == dstvContourPoint.Y)
                    {
                        dstvContourPoint.WeldPrepAngle1 = profilePoint.FirstBevel.X;
                        dstvContourPoint.WeldPrepHeight1 = profilePoint.FirstBevel.Y;

                        dstvContourPoint.WeldPrepAngle2 = profilePoint.SecondBevel.X;
                        dstvContourPoint.WeldPrepHeight2 = profilePoint.SecondBevel.Y;
                        break;
                    }
                }
            }
            else
            {
                dstvContourPoint.WeldPrepAngle1 = 0;
                dstvContourPoint.WeldPrepHeight1 = 0;

                dstvContourPoint.WeldPrepAngle2 = 0;
                dstvContourPoint.WeldPrepHeight2 = 0;
            }
        }
    }

    private XmlNode CreateBendedPartsNode()
    {
        return this.mXML.CreateElement("ca");
    }

    private List<XmlNode> CreateCamberNodes()
    {
        var camberNodes = new List<XmlNode>();
        return camberNodes;
    }

    private List<XmlNode> CreateScribeNodes()
    {
        List<XmlNode> scribeNodes = new List<XmlNode>();

        // Fittings with contours become scribe pm nodes here. Fittings without contours become
        // text in CreateTextNodes, so each fitting goes to exactly one of the two.
        IEnumerable<Fitting> fittingsWithContours = this.mPiece.Fittings.Where(x => x.Contours.Count > 0);

        foreach (Fitting fitting in fittingsWithContours)
        {
            XmlNode pmNode = this.mXML.CreateElement("pm");

            this.AddAttributeToElement(pmNode, "level", this.DSTVLevelCode(fitting.Face));
            foreach (ScribeContour contour in fitting.Contours)
            {
                XmlNode cojobNode = this.mXML.CreateElement("cojob");
                // cojob is added unchecked while empty. Its vertices follow through the checked
                // path and are kept because they carry x and y.
                this.AddElementToParent(pmNode, cojobNode, false);
                foreach (DstvScribePoint point in contour.ToListOfDstvScribePoints())
                {
                    XmlNode vertex = this.mXML.CreateElement("vertex");
                    this.AddAttributeToElement(vertex, "x", point.X);
                    this.AddAttributeToElement(vertex, "y", point.Y);
                    this.AddElementToParent(cojobNode, vertex);
                }
            }

            scribeNodes.Add(pmNode);
        }

        return scribeNodes;
    }

    private List<XmlNode> CreateTextNodes()
    {
        List<XmlNode> textNodes = new List<XmlNode>();

        IEnumerable<Fitting> fittingsWithoutContours = this.mPiece.Fittings.Where(x => x.Contours.Count == 0);
        foreach (Fitting fitting in fittingsWithoutContours)
        {
            XmlNode siNode = this.mXML.CreateElement("si");
            this.AddAttributeToElement(siNode, "level", this.DSTVLevelCode(fitting.Face));
            XmlNode sijobNode = this.mXML.CreateElement("sijob");
            this.AddAttributeToElement(sijobNode, "text-height", fitting.Height);
            this.AddAttributeToElement(sijobNode, "text", fitting.MarkName);
            // The angle is written only when it is non-zero. trans is null, so it is always
            // omitted.
            if(fitting.Angle != 0)
            {
                this.AddAttributeToElement(sijobNode, "angle", fitting.Angle);
            }

            this.AddAttributeToElement(sijobNode, "trans", null);
            // An explicit dimension reference wins; otherwise the code comes from the Text table
            // of DSTVReferenceCode.
            this.AddAttributeToElement(sijobNode, "reference", fitting.DstvDimensionalReference.HasValue ? this.DSTVReferenceCode(fitting.DstvDimensionalReference) : this.DSTVReferenceCode(fitting.Face, this.mPiece.Section.Shape, ReferenceType.Text));
            this.AddElementToParent(siNode, sijobNode);

            XmlNode vertex = this.mXML.CreateElement("vertex");
            this.AddAttributeToElement(vertex, "x", fitting.X);
            this.AddAttributeToElement(vertex, "y", fitting.Y);
            this.AddElementToParent(sijobNode, vertex);

            textNodes.Add(siNode);
        }

        // Each stamp hole adds a fixed si node with level o, text height 5, a fixed label,
        // reference s, and the hole's position. These holes also reach CreateHoleNodes unless they
        // are virtual.
        var stampHoles = this.mPiece.HoleList.Where(x => x.IsStamp);
        foreach (TALLENEX.StruCam.Hole holeStamp in stampHoles)
        {
            XmlNode siNode = this.mXML.CreateElement("si");
            this.AddAttributeToElement(siNode, "level", "o");
            XmlNode sijobNode = this.mXML.CreateElement("sijob");
            this.AddAttributeToElement(sijobNode, "text-height", "5");
            this.AddAttributeToElement(sijobNode, "text", "StruCAD Stamp");
            this.AddAttributeToElement(sijobNode, "reference", "s");
            this.AddElementToParent(siNode, sijobNode);

            XmlNode vertex = this.mXML.CreateElement("vertex");
            this.AddAttributeToElement(vertex, "x", holeStamp.X);
            this.AddAttributeToElement(vertex, "y", holeStamp.Y);
            this.AddElementToParent(sijobNode, vertex);
            textNodes.Add(siNode);
        }

        return textNodes;
    }

    /// <summary>
    /// Creates the original file node for CAMv11(v12).
    /// </summary>
    /// <returns>The original file node for cam v11(v12).</returns>
    private XmlNode CreateOriginalFileNode()
    {
        // Reset so that no entries from an earlier build remain.
        this.mModifiableAttributes = new List<StruMISAttribute>();
        XmlNode original = this.mXML.CreateElement("OriginalFile");
        // type holds the format name, which LoadXMLFile and LoadXML parse back.
        this.AddAttributeToElement(original, "type", this.mCAMFormat);

        int fileLineCount = 0;
        int dataLineCount = 0;
        AttributeSearch stampSeach = AttributeSearch.False;
        List<XmlNode> fileLines = new List<XmlNode>();
        ASCIIEncoding asciiEncoding = new ASCIIEncoding();
        List<StruMISAttribute> modifiableAttributes = new List<StruMISAttribute>();
        XmlNode dataLocationNode;
        XmlNode fileLineNode;

        // The source is reread from disk, so the file must still exist when CreateDSTVXML runs.
        string[] lines = File.ReadAllLines(this.mFileName);

        foreach (string line in lines)
        {
            fileLineNode = this.mXML.CreateElement(this.mCAMFormat.ToString());

            // The index passed is the line's 0-based position in the file. The stored location
            // therefore equals the index of that line's element among all elements named after the
            // format, and UpdateAllModifiableAttributes relies on this.
            modifiableAttributes = this.DetectModifiableData(line, fileLineCount, ref dataLineCount, ref stampSeach);
            if (modifiableAttributes.Count > 0)
            {
                foreach (StruMISAttribute modifiableAttribute in modifiableAttributes)
                {
                    dataLocationNode = this.mXML.CreateElement("DataLocation");
                    this.AddAttributeToElement(dataLocationNode, "location", modifiableAttribute.Location);
                    this.AddAttributeToElement(dataLocationNode, "type", modifiableAttribute.Type);
                    this.AddAttributeToElement(dataLocationNode, "data", modifiableAttribute.Data, true);
                    // DataLocation elements are appended during the loop and the line elements
                    // only after it, so every DataLocation precedes all stored lines.
                    this.AddElementToParent(original, dataLocationNode, true);
                }
            }

            // ASCIIEncoding turns non-ASCII characters into '?'. Control bytes below 32, other
            // than backspace, tab, line feed and carriage return, are then set to zero.
            byte[] encodedBytes = asciiEncoding.GetBytes(line);
            for (int i = 0; i < encodedBytes.Length; i++)
            {
                if (encodedBytes[i] < 32 && encodedBytes[i] != 8 && encodedBytes[i] != 10 && encodedBytes[i] != 13 && encodedBytes[i] != 9)
                {
                    encodedBytes[i] = 0;
                }
            }

            // Incremented after detection, so the first line has index 0.
            fileLineCount++;

            // Each '&' is replaced by the text "&amp;". The line attribute is written even for a
            // blank line, so the element count matches the file's line count.
            this.AddAttributeToElement(fileLineNode, "line", asciiEncoding.GetString(encodedBytes).Replace("&", "&amp;"), true);
            fileLines.Add(fileLineNode);
        }

        this.AddElementsToParent(original, fileLines, false);
        return original;
    }

    private List<StruMISAttribute> DetectModifiableData(string line, int fileLineCount, ref int dataLineCount, ref AttributeSearch stampSearching)
    {
        List<StruMISAttribute> attributes = new List<StruMISAttribute>();

        switch (this.mCAMFormat)
        {
            case CAMFormat.DSTV:
                if (!line.StartsWith("**"))
                {
                    switch (dataLineCount)
                    {
                        case 1:
                            attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.ContractName, fileLineCount, line.Trim()));
                            break;
                        case 2:
                            attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.Drawing, fileLineCount, line.Trim()));
                            break;
                        case 3:
                            attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.Mark, fileLineCount, line.Trim()));
                            break;
                        case 4:
                            attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.MarkItem, fileLineCount, line.Trim()));
                            break;
                        case 5:
                            attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.Grade, fileLineCount, line.Trim()));
                            break;
                        case 6:
                            attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.Quantity, fileLineCount, line.Trim()));
                            break;
                        case 7:
                            attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.ItemName, fileLineCount, line.Trim()));
                            break;
                        default:
                            if (stampSearching == AttributeSearch.True)
                            {
                                // For example, "  100.5 20 0 5 MARK" gives X 100.5, Y 20 and, as
                                // text, everything after the fourth number: "MARK". The state then
                                // becomes Complete, so only the first signature block is read.
                                MatchCollection numbersAvailable = Regex.Matches(line.Trim(), @"(-?\d+\.?\d*|\.\d+)");
                                if (numbersAvailable.Count > 2)
                                {
                                    attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.ScribeXLocation, fileLineCount, numbersAvailable[0].Value));
                                    attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.ScribeYLocation, fileLineCount, numbersAvailable[1].Value));
                                    attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.ScribeText, fileLineCount, line.Trim().Substring(numbersAvailable[3].Index + numbersAvailable[3].Length).Trim()));
                                }

                                stampSearching = AttributeSearch.Complete;
                            }

                            // This test comes after the parse, so the SI line itself is never
                            // parsed as signature data; only the next counted line is.
                            if (line.StartsWith("SI") && stampSearching != AttributeSearch.Complete)
                            {
                                stampSearching = AttributeSearch.True;
                            }

                            break;
                    }

                    dataLineCount++;
                }

                break;

            case CAMFormat.CAMv11:
            case CAMFormat.CAMv12:
            {
                switch (dataLineCount)
                {
                        // Line 1
                    case 0:
                        attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.ContractName, fileLineCount, line.Substring(line.IndexOf("Contract : ") + "Contract : ".Length).Split(' ')[0].Trim()));
                        attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.Drawing, fileLineCount, line.Substring(line.IndexOf("Revision : ") + "Revision : ".Length).Split(' ')[0].Trim()));
                        attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.Mark, fileLineCount, line.Substring(line.IndexOf("Mark : ") + "Mark : ".Length).Split(' ')[0].Trim()));
                        break;

                    case 6:
                        attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.Quantity, fileLineCount, line.Trim()));
                        break;
                    case 8:
                        attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.ItemName, fileLineCount, line.Trim()));
                        break;
                    case 10:
                        attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.Grade, fileLineCount, line.Trim()));
                        break;

                        // Scribe Support.
                    default:
                    {
                        // On the line after the first one containing X-ABS, CAMv11 splits on
                        // spaces and CAMv12 on commas. When the second item is "s", the first item
                        // is stored as the scribe X location. Either way the search then becomes
                        // Complete.
                        if (stampSearching == AttributeSearch.True)
                        {
                            if (this.mCAMFormat == CAMFormat.CAMv11)
                            {
                                string[] lineItems = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                if (lineItems[1] == "s")
                                {
                                    attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.ScribeXLocation, fileLineCount, lineItems[0].Trim()));
                                }
                            }
                            else if (this.mCAMFormat == CAMFormat.CAMv12)
                            {
                                string[] lineItems = line.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                if (lineItems[1] == "s")
                                {
                                    attributes.Add(new StruMISAttribute(StruMISAttribute.AttributeType.ScribeXLocation, fileLineCount, lineItems[0].Trim()));
                                }
                            }

                            stampSearching = AttributeSearch.Complete;
                        }

                        if (line.Contains("X-ABS") && stampSearching != AttributeSearch.Complete)
                        {
                            stampSearching = AttributeSearch.True;
                        }

                        break;
                    }
                }

                dataLineCount++;
                    break;
            }

            case CAMFormat.Unknown:
                break;
        }

        return attributes;
    }

    private void AddAttributeToElement(XmlNode parentNode, string attributeName, object value)
    {
        this.AddAttributeToElement(parentNode, attributeName, value, false);
    }

    /// <summary>
    /// Add an attribute onto a XmlElement.
    /// </summary>
    /// <param name="parentNode">XmlNode the attribute is to be added too.</param>
    /// <param name="attributeName">Attribute Name.</param>
    /// <param name="value">Attribute Value.</param>
    private void AddAttributeToElement(XmlNode parentNode, string attributeName, object value, bool allowEmptyAttribute)
    {
        // Null and empty strings are skipped unless allowEmptyAttribute is set, which writes an
        // empty value. Any other value is written, including zero and a string holding only
        // spaces. Doubles use englishNFI, so 1234.5 gives "1234.5". Enums and ints use ToString,
        // so a format gives a name such as CAMv11.
        if (value != null && (value as string) != string.Empty)
        {
            if (value is double)
            {
                parentNode.Attributes.Append(this.mXML.CreateAttribute(attributeName)).Value = ((double)value).ToString(englishNFI);
            }
            else
            {
                parentNode.Attributes.Append(this.mXML.CreateAttribute(attributeName)).Value = value.ToString();
            }
        }
        else
        {
            if (allowEmptyAttribute)
            {
                parentNode.Attributes.Append(this.mXML.CreateAttribute(attributeName)).Value = string.Empty;
            }
        }
    }

    /// <summary>
    /// Add XMLElement to the XMLElement as its parent.
    /// </summary>
    /// <param name="parentNode">XMLNode for the parent of element to be added.</param>
    /// <param name="elementToAdd">XMLElement to add to the parent.</param>
    private void AddElementToParent(XmlNode parentNode, object elementToAdd)
    {
        this.AddElementToParent(parentNode, elementToAdd, true);
    }

    /// <summary>
    /// Add Multiple XMLElements to the XMLElement as its parent.
    /// </summary>
    /// <param name="parentNode">XMLNode for the parent of element to be added.</param>
    /// <param name="elementsToAdd">XMLElements to add to the parent.</param>
    private void AddElementsToParent(XmlNode parentNode, List<XmlNode> elementsToAdd)
    {
        this.AddElementsToParent(parentNode, elementsToAdd, true);
    }

    /// <summary>
    /// Add XMLElement to the XMLElement as its parent.
    /// </summary>
    /// <param name="parentNode">XMLNode for the parent of element to be added.</param>
    /// <param name="elementToAdd">XMLElement to add to the parent.</param>
    /// <param name="checkElementForData">Perform checks against the element before adding. Will remove data from element that doesnt contain data inside its child nodes.</param>
    private void AddElementToParent(XmlNode parentNode, object elementToAdd, bool checkElementForData)
    {
        // Null and non-node values are ignored. With the check, CheckElementForData may also
        // remove empty descendants in place before deciding whether the node itself is kept.
        if (elementToAdd != null && elementToAdd is XmlNode)
        {
            if (checkElementForData)
            {
                if (this.CheckElementForData((XmlNode)elementToAdd))
                {
                    parentNode.AppendChild((XmlNode)elementToAdd);
                }
            }
            else
            {
                parentNode.AppendChild((XmlNode)elementToAdd);
            }
        }
    }

    /// <summary>
    /// Add Multiple XMLElements to the XMLElement as its parent.
    /// </summary>
    /// <param name="parentNode">XMLNode for the parent of element to be added.</param>
    /// <param name="elementsToAdd">XMLElements to add to the parent.</param>
    /// <param name="checkElementsForData">Perform checks against the element before adding. Will remove data from element that doesnt contain data inside its child nodes.</param>
    private void AddElementsToParent(XmlNode parentNode, List<XmlNode> elementsToAdd, bool checkElementsForData)
    {
        // Each node is checked and appended on its own. A node listed twice is moved to the end on
        // the second append.
        foreach (object node in elementsToAdd)
        {
            this.AddElementToParent(parentNode, node, checkElementsForData);
        }
    }

    /// <summary>
    /// Walkthrough for Data Checks.
    /// </summary>
    /// <param name="node">The node to be checked.</param>
    private bool CheckElementForData(XmlNode node)
    {
        // Recursive test: a node has data if it has attributes or any descendant with data, and
        // children without data are removed. For example, st holding an attribute-less ptjob loses
        // that ptjob, has no attributes of its own, and returns false.
        bool containsData = false;
        if (node.ChildNodes.Count > 0)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (!this.CheckElementForData(childNode))
                {
                    node.RemoveChild(childNode);
                }
                else
                {
                    containsData = true;
                }
            }

            if (node.Value != null)
            {
                containsData = true;
            }
        }

        if (node.Attributes.Count > 0)
        {
            containsData = true;
        }

        return containsData;
    }

    private string DSTVLevelCode(Face face)
    {
        // Face.None gives an empty string, which leaves the level attribute out.
        string level = string.Empty;
        switch (face)
        {
            case Face.Web:
                level = "h";
                break;
            case Face.TopFlange:
                level = "o";
                break;
            case Face.BottomFlange:
                level = "v";
                break;
            case Face.Profile:
                level = "u";
                break;
            case Face.None:
                break;
        }

        return level;
    }

    private string DSTVReferenceCode(DimensionReference? dimensionReference)
    {
        // Toe gives o, Spine gives s, and Heel and None both give u. Null or any other value gives
        // an empty string, which AddAttributeToElement omits.
        string reference = string.Empty;

        if (dimensionReference == DimensionReference.Toe)
        {
            reference = "o";
        }
        else if (dimensionReference == DimensionReference.Spine)
        {
            reference = "s";
        }
        else if (dimensionReference == DimensionReference.Heel || dimensionReference == DimensionReference.None)
        {
            reference = "u";
        }
        else
        {
            reference = string.Empty;
        }

        return reference;
    }

    /// <summary>
    /// Obtain DSTV level reference depending on the shape of the piece and the face of the feature.
    /// </summary>
    /// <param name="face">The side of the beam the feature is on.</param>
    /// <param name="shape">The shape of beam.</param>
    /// <param name="type">The feature type.</param>
    /// <returns>Level reference data.</returns>
    private string DSTVReferenceCode(Face face, string shape, ReferenceType type)
    {
        DimensionReference refer = DimensionReference.None;
        string shapeCode = string.Empty;
        DstvUtility.ConvertToDSTVShapeCode(shape, ref shapeCode);

        switch (type)
        {
            case ReferenceType.Hole:
            case ReferenceType.Text:
                switch (shapeCode)
                {
                    case "I":

                        if (face == Face.TopFlange || face == Face.Web)
                        {
                            refer = DimensionReference.Toe;
                        }

                        if (face == Face.BottomFlange || face == Face.Profile)
                        {
                            refer = DimensionReference.Heel;
                        }

                        break;

                    case "L":
                    case "B":
                    case "RO":
                    case "T":
                    case "SO":
                        if (face == Face.TopFlange || face == Face.Web)
                        {
                            refer = DimensionReference.Toe;
                        }

                        if (face == Face.BottomFlange || face == Face.Profile)
                        {
                            refer = DimensionReference.Toe;
                        }

                        break;

                    case "U":
                    case "C":
                        if (face == Face.TopFlange || face == Face.Web)
                        {
                            refer = DimensionReference.Heel;
                        }

                        if (face == Face.BottomFlange || face == Face.Profile)
                        {
                            refer = DimensionReference.Toe;
                        }

                        break;

                    case "M":
                        if (face == Face.TopFlange || face == Face.Web)
                        {
                            refer = DimensionReference.Heel;
                        }

                        if (face == Face.BottomFlange || face == Face.Profile)
                        {
                            refer = DimensionReference.Heel;
                        }

                        break;
                }

                break;
            case ReferenceType.Contour:
                switch (shapeCode)
                {
                    case "I":
                        if (face == Face.TopFlange || face == Face.Web)
                        {
                            refer = DimensionReference.Spine;
                        }

                        if (face == Face.BottomFlange || face == Face.Profile)
                        {
                            refer = DimensionReference.Heel;
                        }

                        break;

                    case "L":
                    case "U":
                    case "M":
                    case "B":
                    case "C":
                    case "T":
                    case "SO":
                        if (face == Face.TopFlange || face == Face.Web)
                        {
                            refer = DimensionReference.Spine;
                        }

                        if (face == Face.BottomFlange || face == Face.Profile)
                        {
                            refer = DimensionReference.Spine;
                        }

                        break;

                    case "RO":
                        if (face == Face.TopFlange || face == Face.Web)
                        {
                            refer = DimensionReference.Heel;
                        }

                        if (face == Face.BottomFlange || face == Face.Profile)
                        {
                            refer = DimensionReference.Heel;
                        }

                        break;
                }

                break;
        }

        return DSTVReferenceCode(refer);
    }

    /// <summary>
    /// Get all the attributes that can be modified.
    /// </summary>
    /// <returns>A list of all the StruMISAttributes within the XML document.</returns>
    public List<StruMISAttribute> GetAllModifiableAttributes()
    {
        // Reads the DataLocation entries of the current XML and always appends an empty
        // OffloadCode entry at location -1. Callers therefore always see an offload entry to fill
        // in, and UpdateAllModifiableAttributes takes it by type rather than through the join.
        this.mModifiableAttributes = new List<StruMISAttribute>();

        if (this.mXML != null)
        {
            this.mModifiableAttributes = this.GetCurrentModifiableAttributes();
        }

        StruMISAttribute offloadCodePlaceholder = new StruMISAttribute(StruMISAttribute.AttributeType.OffloadCode, AddedAttribute, string.Empty);
        this.mModifiableAttributes.Add(offloadCodePlaceholder);

        return this.mModifiableAttributes;
    }

    /// <summary>
    /// Retrieves the current modifiable attributes.
    /// </summary>
    /// <returns>A list of Modifiable Attribues in the XMLDocument. Includes everything needed for modifying.</returns>
    private List<StruMISAttribute> GetCurrentModifiableAttributes()
    {
        // Each name is wrapped in bars so that IndexOf only matches whole names: "|Mark|" is not
        // found inside "|MarkItem|".
        string zeroLen = "|" + StruMISAttribute.AttributeType.Drawing.ToString() + "|" + StruMISAttribute.AttributeType.Mark.ToString() + "|" + StruMISAttribute.AttributeType.MarkItem.ToString() + "|";

        // Each DataLocation gives its type through Enum.Parse, its location through int.Parse, and
        // its trimmed data. A missing attribute or an unknown type name throws.
        return XMLDocumentToXDocument(this.mXML)
               .Descendants("DataLocation")
               .Where(e => (e.Attribute("data").Value.Length >= 0) || (zeroLen.IndexOf("|" + e.Attribute("type").Value + "|") > -1))
               .Select(e => new StruMISAttribute((StruMISAttribute.AttributeType)Enum.Parse(typeof(StruMISAttribute.AttributeType), e.Attribute("type").Value), int.Parse(e.Attribute("location").Value), e.Attribute("data").Value.Trim()))
               .ToList<StruMISAttribute>();
    }

    /// <summary>
    /// Update all the attributes with the list provided.
    /// </summary>
    /// <param name="updatedModifiableAttributes">List of updated attributes.</param>
    public void UpdateAllModifiableAttributes(List<StruMISAttribute> updatedModifiableAttributes)
    {
        // List of attributes only required when an update occurs.
        List<StruMISAttribute> joinedAttributes = new List<StruMISAttribute>();
        // The work is done on an XDocument copy, and mXML is replaced with the result at the end.
        XDocument xDocument = XMLDocumentToXDocument(this.mXML);

        List<XElement> originalCAMFileElements = new List<XElement>();

        // Nothing changes when the list is empty or the format is Unknown, but mXML is still
        // replaced by a round-tripped copy.
        if (this.mXML != null && updatedModifiableAttributes.Count > 0 && this.mCAMFormat != CAMFormat.Unknown)
        {
            List<StruMISAttribute> currentModifiableAttributes = this.GetCurrentModifiableAttributes();
            originalCAMFileElements = xDocument.Descendants(this.mCAMFormat.ToString()).ToList<XElement>();

            // The join on type and location pairs each stored value (Data) with the caller's
            // value, which becomes NewData. Entries without a stored counterpart are dropped; for
            // example, a ContractName given location 5 when it is stored at location 2 is ignored.
            joinedAttributes = currentModifiableAttributes
                               .Join(updatedModifiableAttributes,
                                     current => new { current.Type, current.Location },
                                     updated => new { updated.Type, updated.Location },
                                     (current, updated) => new StruMISAttribute(current.Type, current.Location, current.Data, updated.Data))
    .ToList<StruMISAttribute>();

            // The offload entry bypasses the join because it has no DataLocation, and its Data is
            // the value that gets written.
            StruMISAttribute offloadCode = updatedModifiableAttributes.Find(x => x.Type == StruMISAttribute.AttributeType.OffloadCode);
            if (offloadCode != null)
            {
                joinedAttributes.Add(offloadCode);
            }

            foreach (StruMISAttribute attribute in joinedAttributes)
            {
                // Each type sets its XML attribute only when the element and the attribute exist,
                // always on the first match. ItemName targets the plate name when a plate exists,
                // and the profile name otherwise.
                switch (attribute.Type)
                {
                    case StruMISAttribute.AttributeType.ContractName:
                        if (xDocument.Descendants("workpiece").FirstOrDefault() != null && xDocument.Descendants("workpiece").FirstOrDefault().Attribute("order") != null)
                        {
                            xDocument.Descendants("workpiece").First().Attribute("order").Value = attribute.NewData;
                        }

                        break;
                    case StruMISAttribute.AttributeType.Quantity:
                        if (xDocument.Descendants("workpiece").FirstOrDefault() != null && xDocument.Descendants("workpiece").FirstOrDefault().Attribute("count") != null)
                        {
                            xDocument.Descendants("workpiece").First().Attribute("count").Value = attribute.NewData;
                        }

                        break;
                    case StruMISAttribute.AttributeType.ItemName:
                        if (xDocument.Descendants("plate").Count() > 0)
                        {
                            if (xDocument.Descendants("plate").FirstOrDefault() != null && xDocument.Descendants("plate").FirstOrDefault().Attribute("name") != null)
                            {
                                xDocument.Descendants("plate").First().Attribute("name").Value = attribute.NewData;
                            }
                        }
                        else
                        {
                            if (xDocument.Descendants("profile").FirstOrDefault() != null && xDocument.Descendants("profile").FirstOrDefault().Attribute("name") != null)
                            {
                                xDocument.Descendants("profile").First().Attribute("name").Value = attribute.NewData;
                            }
                        }

                        break;
                    case StruMISAttribute.AttributeType.Grade:
                        if (xDocument.Descendants("workpiece").FirstOrDefault() != null && xDocument.Descendants("workpiece").FirstOrDefault().Attribute("material") != null)
                        {
                            xDocument.Descendants("workpiece").First().Attribute("material").Value = attribute.NewData;
                        }

                        break;
                    case StruMISAttribute.AttributeType.Drawing:
                        if (xDocument.Descendants("workpiece").FirstOrDefault() != null && xDocument.Descendants("workpiece").FirstOrDefault().Attribute("drawing") != null)
                        {
                            xDocument.Descendants("workpiece").First().Attribute("drawing").Value = attribute.NewData;
                        }
                        break;
                    case StruMISAttribute.AttributeType.Mark:
                        if (xDocument.Descendants("workpiece").FirstOrDefault() != null && xDocument.Descendants("workpiece").FirstOrDefault().Attribute("position") != null)
                        {
                            xDocument.Descendants("workpiece").First().Attribute("position").Value = attribute.NewData;
                        }

                        break;
                    case StruMISAttribute.AttributeType.MarkItem:
                        if (xDocument.Descendants("workpiece").FirstOrDefault() != null && xDocument.Descendants("workpiece").FirstOrDefault().Attribute("part-number") != null)
                        {
                            xDocument.Descendants("workpiece").First().Attribute("part-number").Value = attribute.NewData;
                        }

                        break;
                    case StruMISAttribute.AttributeType.ScribeText:
                        if (xDocument.Descendants("sijob").FirstOrDefault() != null && xDocument.Descendants("sijob").FirstOrDefault().Attribute("text") != null)
                        {
                            // Scribe edits target the first sijob and its first vertex, which come
                            // from the first text fitting or, when there is none, the first stamp
                            // hole.
                            xDocument.Descendants("sijob").First().Attribute("text").Value = attribute.NewData;
                        }

                        break;
                    case StruMISAttribute.AttributeType.ScribeXLocation:
                        if (xDocument.Descendants("sijob").FirstOrDefault() != null && xDocument.Descendants("sijob").FirstOrDefault().Descendants("vertex").FirstOrDefault() != null &&
                            xDocument.Descendants("sijob").FirstOrDefault().Descendants("vertex").FirstOrDefault().Attribute("x") != null)
                        {
                            xDocument.Descendants("sijob").First().Descendants("vertex").First().Attribute("x").Value = attribute.NewData;
                        }

                        break;
                    case StruMISAttribute.AttributeType.ScribeYLocation:
                        if (xDocument.Descendants("sijob").FirstOrDefault() != null && xDocument.Descendants("sijob").FirstOrDefault().Descendants("vertex").FirstOrDefault() != null &&
                            xDocument.Descendants("sijob").FirstOrDefault().Descendants("vertex").FirstOrDefault().Attribute("y") != null)
                        {
                            xDocument.Descendants("sijob").First().Descendants("vertex").First().Attribute("y").Value = attribute.NewData;
                        }

                        break;
                    case StruMISAttribute.AttributeType.OffloadCode:
                        ProcessOffloadPoint(xDocument, attribute);
                        break;
                    case StruMISAttribute.AttributeType.Unknown:
                        break;
                }

                if (attribute.Type != StruMISAttribute.AttributeType.OffloadCode)
                {
                    // The DataLocation is found by type alone and must match exactly one element;
                    // two stored entries of the same type make Single throw.
                    xDocument.Descendants("DataLocation").Where(x => (StruMISAttribute.AttributeType)Enum.Parse(typeof(StruMISAttribute.AttributeType), x.Attribute("type").Value) == attribute.Type).Single().Attribute("data").Value = attribute.NewData;

                    // With no stored old value, the scribe types overwrite their whole stored line
                    // with two spaces and the new value. Other types with empty old data leave the
                    // line unchanged.
                    if (string.IsNullOrEmpty(attribute.Data))
                    {
                        switch (attribute.Type)
                        {
                                // Scribe Data to be inserted.
                            case StruMISAttribute.AttributeType.ScribeText:
                            case StruMISAttribute.AttributeType.ScribeXLocation:
                            case StruMISAttribute.AttributeType.ScribeYLocation:
                                originalCAMFileElements[attribute.Location].Attribute("line").Value = "  " + attribute.NewData;
                                break;
                        }
                    }
                    else
                    {
                        // The old value is located by text search from where it can start (after
                        // its label on a CAM header line, after the number before it on a DSTV
                        // signature line), so the same text earlier on the line is left alone.
                        string originalLine = originalCAMFileElements[attribute.Location].Attribute("line").Value;
                        // For example, on the CAM line "Contract : C123 Revision : A", changing
                        // C123 to C999 starts the search after "Contract : ", finds C123, removes
                        // its four characters and inserts C999. If the old text is not found, the
                        // line stays as it was.
                        int attributeLocation = originalLine.IndexOf(attribute.Data, this.GetValueSearchStart(originalLine, attribute.Type));
                        if (attributeLocation > -1 && !string.IsNullOrEmpty(attribute.Data))
                        {
                            originalCAMFileElements[attribute.Location].Attribute("line").Value = originalCAMFileElements[attribute.Location].Attribute("line").Value.Remove(attributeLocation, attribute.Data.Length).Insert(attributeLocation, attribute.NewData);
                        }
                    }
                }
            }
        }

        // mXML becomes a new instance, so a reference taken earlier from the XML property no
        // longer reflects the edits.
        this.mXML = XDocumentToXMLDocument(xDocument);
    }

    /// <summary>
    /// Gets the position in a line from which a value of the given type is searched.
    /// </summary>
    /// <param name="line">The embedded original line.</param>
    /// <param name="type">The attribute type.</param>
    /// <returns>Index just after the value's label, or after the number that comes before it, or zero.</returns>
    private int GetValueSearchStart(string line, StruMISAttribute.AttributeType type)
    {
        // Only the CAM formats have labels, and only for ContractName, Drawing and Mark. Every
        // other case falls through to a start of zero.
        string label = string.Empty;
        if (this.mCAMFormat == CAMFormat.CAMv11 || this.mCAMFormat == CAMFormat.CAMv12)
        {
            switch (type)
            {
                case StruMISAttribute.AttributeType.ContractName:
                    label = "Contract : ";
                    break;
                case StruMISAttribute.AttributeType.Drawing:
                    label = "Revision : ";
                    break;
                case StruMISAttribute.AttributeType.Mark:
                    label = "Mark : ";
                    break;
            }
        }

        // On a DSTV signature line the Y location follows the first number and the text follows
        // the fourth, so the search for either starts after that number.
        if (this.mCAMFormat == CAMFormat.DSTV && (type == StruMISAttribute.AttributeType.ScribeYLocation || type == StruMISAttribute.AttributeType.ScribeText))
        {
            // For example, on "20 20 0 5 M", searching for a Y of "20" starts at index 2, just
            // after the first "20", so the X value is not replaced by mistake. Text starts after
            // the fourth number. With too few numbers the search falls back to 0.
            MatchCollection numbersAvailable = Regex.Matches(line, @"(-?\d+\.?\d*|\.\d+)");
            int previous = type == StruMISAttribute.AttributeType.ScribeYLocation ? 0 : 3;
            if (numbersAvailable.Count > previous)
            {
                return numbersAvailable[previous].Index + numbersAvailable[previous].Length;
            }
        }

        // A label that is missing from the line also gives 0, so the search covers the whole line.
        int labelIndex = label.Length > 0 ? line.IndexOf(label) : -1;
        return labelIndex > -1 ? labelIndex + label.Length : 0;
    }

    /// <summary>
    /// Processes the offload point.
    /// </summary>
    /// <param name="xDocument">X document.</param>
    /// <param name="attribute">Attribute.</param>
    private static void ProcessOffloadPoint(XDocument xDocument, StruMISAttribute attribute)
    {
        // Uses the first project under the first workpiece, which exists only when the contract
        // was set at build time. An existing OffloadPoint is overwritten; otherwise it is added.
        // Data is written rather than NewData because this entry comes straight from the caller's
        // list.
        if (xDocument.Descendants("workpiece").FirstOrDefault() != null && xDocument.Descendants("workpiece").FirstOrDefault().Descendants("project").FirstOrDefault() != null)
        {
            // Check to see if the OffloadPoint Attribute already exists...
            if (xDocument.Descendants("workpiece").FirstOrDefault().Descendants("project").FirstOrDefault().Attribute("OffloadPoint") != null)
            {
                XAttribute offloadPoint = xDocument.Descendants("workpiece").First().Descendants("project").First().Attribute("OffloadPoint");
                if (offloadPoint != null)
                {
                    offloadPoint.Value = attribute.Data;
                }
            }
            else
            {
                XElement projectElement = xDocument.Descendants("workpiece").First().Descendants("project").First();
                XAttribute offloadAddition = new XAttribute("OffloadPoint", attribute.Data);
                projectElement.Add(offloadAddition);
            }
        }
    }

    private static XDocument XMLDocumentToXDocument(XmlDocument xml)
    {
        // Copies the document through a reader, so edits to the XDocument do not reach the
        // XmlDocument until it is converted back.
        return XDocument.Load(new XmlNodeReader(xml));
    }

    private static XmlDocument XDocumentToXMLDocument(XDocument x)
    {
        // Builds a new XmlDocument from the XDocument's reader.
        XmlDocument xmlDocument = new XmlDocument();
        using (var xmlReader = x.CreateReader())
        {
            xmlDocument.Load(xmlReader);
        }

        return xmlDocument;
    }
}
}
