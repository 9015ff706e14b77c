using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using welvaLix.Common.RDX;
using Xunit;

public class RDXFileTests
{
    // A file in imperial units: lengths are held in mm and written in ft-in.
    static RDXFile NewFile()
    {
        var rdx = new RDXFile("Detailer", "1.0", "tester", "Tests", "I", "I");
        rdx.AddObject(new PlacingCode { PlacingID = "SLAB", PlacingDesc = "Slab on grade" });
        rdx.AddObject(new Grade { GrdID = "G60" });
        var bl = new BarList();
        bl.Header.CtrlCode = "CC-1";
        bl.Header.JobID = "J100";
        bl.AddBarMark(new RDXMark { BarMark = "A1", BarSzID = "15M", ShpNameID = "S1", GrdID = "G60", LgthCut = 3048 });
        rdx.AddObject(bl);
        return rdx;
    }

    static string TempFile(string name) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + name);

    static void AssertSameData(RDXFile back)
    {
        Assert.Equal(3, back.Count);
        Assert.Equal("Slab on grade", back.PlacingCodes.Single().PlacingDesc);
        Assert.Equal("G60", back.Grades.Single().GrdID);
        var mark = back.BarLists.Single().BarMarks.Single();
        Assert.Equal(new object[] { "A1", "15M", 3048 }, new object[] { mark.BarMark, mark.BarSzID, mark.LgthCut });
    }

    [Fact]
    public void WrittenFileIsValidAndReadsBack()
    {
        string path = TempFile(".RDX");
        Assert.Equal(RDXFile.ExportErrorCodes.ExportSuccess, NewFile().ExportRDX(path, true));
        var doc = XDocument.Load(path, LoadOptions.SetLineInfo);
        Assert.Equal("10-00", doc.Descendants("CutLength").Single().Value);
        Assert.Empty(RDXFile.ValidateXSD(doc));

        var back = new RDXFile();
        Assert.Equal(RDXFile.ImportErrorCodes.ImportSuccess, back.ImportRDX(doc, path));
        AssertSameData(back);
        Assert.Equal(new[] { 805, 384, 448 }, back.RDXFileValidation.Select(v => v.TypeStringNo));
        Assert.Equal("SLAB - Slab on grade", back.RDXFileValidation[0].ImportDesc);
        Assert.Equal(new[] { 1, 0, 0, 1 }, RDXInfo.GetStats(path).Where(i => i.TypeStringNo == 805 || i.TypeStringNo == 383 || i.TypeStringNo == 877 || i.TypeStringNo == 448).Select(i => i.ImportTypeCount));
        Assert.Equal(new[] { "SLAB", "G60", "CC-1" }, RDXPreview.GetPreview(doc, path).Select(p => p.ImportID));
    }

    [Fact]
    public void SchemaErrorsCarryLevelLineAndMessage()
    {
        var doc = XDocument.Parse("<RDX>\n  <Product>P</Product>\n  <ProductVersion>1</ProductVersion>\n  <ExportedFrom>X</ExportedFrom>\n</RDX>", LoadOptions.SetLineInfo);
        var errors = RDXFile.ValidateXSD(doc);
        Assert.Equal(2, errors.Count);
        Assert.All(errors, e => Assert.Equal(RDXXSDError.ErrorLevel.XSDError, e.Level));
        Assert.Equal(new[] { 1, 4 }, errors.Select(e => e.LineNum));
        Assert.Contains("Version", errors[0].Message);
        Assert.Contains("CreatedBy", errors[1].Message);
    }

    [Fact]
    public void EncryptedFileRoundTrips()
    {
        string path = TempFile(".RDX");
        Assert.Equal(RDXFile.ExportErrorCodes.ExportSuccess, NewFile().ExportRDX(path, false));
        Assert.NotEqual((byte)'<', File.ReadAllBytes(path)[0]);
        var back = new RDXFile();
        back.ImportRDX(RDXFile.DecryptRDX(path), path);
        AssertSameData(back);

        // An open file is not cipher text, so decrypting it fails.
        Assert.Equal(RDXFile.ExportErrorCodes.ExportSuccess, NewFile().ExportRDX(path, true));
        Assert.ThrowsAny<CryptographicException>(() => RDXFile.DecryptRDX(path));
    }

    [Fact]
    public void ExportRefusesMissingHeaderEmptyDataAndUnwritablePath()
    {
        var noHeader = new RDXFile();
        noHeader.AddObject(new Grade { GrdID = "G60" });
        Assert.Equal(RDXFile.ExportErrorCodes.MissingHeaderData, noHeader.ExportRDX(TempFile(".RDX"), true));
        Assert.Equal(RDXFile.ExportErrorCodes.NothingToWrite, new RDXFile("P", "1", "me", "T").ExportRDX(TempFile(".RDX"), true));
        Assert.Equal(RDXFile.ExportErrorCodes.FileWriteError, NewFile().ExportRDX(Path.Combine(TempFile("dir"), "x.RDX"), true));
    }

    [Fact]
    public void TooLongValueFailsValidationAndTheStatusOnlyRises()
    {
        string path = TempFile(".RDX");
        NewFile().ExportRDX(path, true);
        var rdx = new RDXFile();
        rdx.ImportRDX(XDocument.Load(path), path);

        var table = new DataTable("PlacingCode");
        table.Columns.Add("PlacingID", typeof(string)).MaxLength = 3;
        var detls = Common.ValidateLengths(rdx.PlacingCodes[0], table.NewRow());
        Assert.Equal(new[] { "SLAB", "PlacingCode.PlacingID" }, detls.Single().MsgParams);

        rdx.PlacingCodes[0].Append(detls);
        rdx.PlacingCodes[0].AddValidationDetl(Common.ValidationResults.Warnings, Common.ValidationActions.None);
        Assert.Equal(Common.ValidationResults.Failed, rdx.get_ValidationStatus(Common.ImportTypes.PlacingCode));
        Assert.Equal(Common.ValidationResults.Failed, rdx.ValiationStatus);
        Assert.Equal(Common.ValidationResults.NotValidated, rdx.RDXFileValidation[1].ValidationResult);
    }

    [Fact]
    public void VaryIncrementAndBaseUnitReadBackAsWritten()
    {
        var rdx = NewFile();
        rdx.BarLists[0].BarMarks[0].VaryIncreLgth = 305;
        rdx.AddObject(new UnitMeasure { UnitMeasID = "EA" });
        rdx.BarLists[0].EnvData.AddObject(new UnitMeasure { UnitMeasID = "FT" });
        string path = TempFile(".RDX");
        Assert.Equal(RDXFile.ExportErrorCodes.ExportSuccess, rdx.ExportRDX(path, true));
        var back = new RDXFile();
        Assert.Equal(RDXFile.ImportErrorCodes.ImportSuccess, back.ImportRDX(XDocument.Load(path), path));
        Assert.Equal(305, back.BarLists.Single().BarMarks.Single().VaryIncreLgth);
        Assert.Equal("EA", back.UnitsOfMeasure.Single().UnitMeasID);
        Assert.Equal("FT", back.BarLists.Single().EnvData.UnitsOfMeasure.Single().UnitMeasID);
        Assert.True(new UnitMeasure(new UnitMeasure { UnitMeasID = "EA", IsBase = true }.GetXML(), path).IsBase);
    }

    [Fact]
    public void AFailureInALaterListFailsTheFile()
    {
        var rdx = NewFile();
        rdx.Grades[0].AddValidationDetl(Common.ValidationResults.Failed, Common.ValidationActions.None);
        Assert.Equal(Common.ValidationResults.Failed, rdx.ValiationStatus);
    }

    [Fact]
    public void AMarkWithAValueTheOtherLacksIsNoDuplicate()
    {
        var bl = new BarList();
        Assert.True(bl.AddBarMark(new RDXMark { BarMark = "A1" }));
        Assert.True(bl.AddBarMark(new RDXMark { BarMark = "A1", VaryCodeID = "V" }));
    }

    [Fact]
    public void LengthsKeepTheirDecimalQuarterAndTrailingSign()
    {
        Assert.Equal("123.4", Common.mmToUML(1234, "C"));
        string quarter = "30\"1", greater = "1234>";
        Assert.Equal(768, Common.UMLToMM(ref quarter, "I"));
        Assert.Equal(1234, Common.UMLToMM(ref greater, "M"));
    }

    [Fact]
    public void AReleaseWithoutRevisionLeavesItOut()
    {
        Assert.Equal("12-A", new BarListHeader { RelID = "12", RelSubNo = "A" }.Release);
    }
}
