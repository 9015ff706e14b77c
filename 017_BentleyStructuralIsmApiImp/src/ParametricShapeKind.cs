// The parametric shape kinds as ISM schema 1.0 stored them ("ParametricShapeKind", an int), which the schema
// converters read. No file gives their numbers: the kinds that the 5.0 API's IsmParametricShapeKind also names
// keep its number (so schema 3's T section is 900, as the 3-to-4 converter compares it), the others follow T.
namespace Bentley.Structural.Ism.ApiImp
{
    internal enum ParametricShapeKind
    {
        BentPlate = 50,
        Pipe = 300,
        ISectionFlat = 500,
        Rod = 700,
        Rectangle = 800,
        TSection = 900,
        TSectionFlat = 901,
        TSectionReversedTaper = 902,
        TSectionTaperBothSides = 903,
        CustomShape = 10000,
    }
}
