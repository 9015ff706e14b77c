// The files name some types twice: the entity classes declare them with the Alsavan names, the
// mapping uses Fenice names. Each Fenice (or Alsavan) name here is the same type as its
// declaration.
global using FeniceHole = ObteVel.EntityClasses.AlsavanHole;
global using FeniceShapeData = ObteVel.EntityClasses.AlsavanShapeData;
global using FeniceShapePoint = ObteVel.EntityClasses.AlsavanShapePoint;
global using FeniceScribeData = ObteVel.EntityClasses.AlsavanScribeData;
global using FeniceScribePoints = ObteVel.EntityClasses.AlsavanScribePoints;
global using FenicePieceProperties = ObteVel.AlsavanPieceProperties;
global using AlsavanFace = ObteVel.Enums.FeniceFace;
global using IAlsavanCoordinateSystem = ObteVel.Interfaces.IFeniceCoordinateSystem;
