// The host types that the decompiled files name without their namespace.
global using mdlDesc = Bentley.Ustn.mdlDesc;
global using msElementDescr = Bentley.Ustn.msElementDescr;
