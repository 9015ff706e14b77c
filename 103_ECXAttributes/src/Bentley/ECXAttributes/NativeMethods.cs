using System;
using B264 = System.Int64;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Interop.MicroStationDGN;

namespace Bentley.ECXAttributes
{
/// <summary>
/// unsafe delegate called by native code to process IElemRefP pointers.
/// </summary>
/// <param name="elemRefP"> An element reference (read-only). </param>
public unsafe delegate Int32 MdlScanElemRefDelegateUnsafe (IElementRef* elemRefP, void* callbackArg, scanCriteria* scP);
} // Bentley.ECXAttributes
