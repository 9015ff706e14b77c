// The host namespaces the decompiled Module1 files name their native types from.
global using Bentley.Ustn;
global using XAttributeIter = Bentley.Ustn.Element.ElemHandle.XAttributeIter;
global using UserCollection = std.UserCollection;
