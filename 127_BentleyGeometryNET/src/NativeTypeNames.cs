// The names under which the native geometry core's headers declare its array and mesh types.
// The core (stubs/BentleyGeom) declares them as its blocked vectors and mesh structs; these
// aliases give the wrappers the header names, and its module-level functions unqualified.
global using norlaniaIntArray = Bentley.bentley_containers.BlockedVectorInt32;
global using norlaniaUint32Array = Bentley.bentley_containers.BlockedVectorUInt32;
global using norlaniaDPoint3dArray = Bentley.bentley_containers.BlockedVectorDPoint3d;
global using norlaniaDPoint2dArray = Bentley.bentley_containers.BlockedVectorDPoint2d;
global using norlaniaDVector3dArray = Bentley.bentley_containers.BlockedVectorDVec3d;
global using norlaniaRgbFactorArray = Bentley.bentley_containers.BlockedVectorRgbFactor;
global using norlaniaFloatRgbArray = Bentley.bentley_containers.BlockedVectorFloatRgb;
global using unsafe BlockedVectorIntP = Bentley.bentley_containers.BlockedVectorInt32*;
global using NORLANIAPolyfaceHeader = Bentley.PolyfaceHeader;
global using NORLANIAPolyfaceVisitor = Bentley.PolyfaceVisitor;
global using NORLANIAPolyfaceQuery = Bentley.PolyfaceQuery;
global using NORLANIAPolyfaceVectors = Bentley.PolyfaceVectors;
global using static NativeModule;
