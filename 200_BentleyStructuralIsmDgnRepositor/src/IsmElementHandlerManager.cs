/*
 * Declares a public class whose only state is a static flag, shared by all instances and starting
 * false, plus an empty public constructor.
 */
using System.Resources;

using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;

using Bentley.ECSystem;
using Bentley.ECSystem.Common;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Plugins;
using Bentley.ECSystem.Framework;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.EC;
using Bentley.ECSystem.ECSchema;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.DgnECPlugin3;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.ECInterop;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.Symbology;

using Bentley.Structural.Ism.DgnRepository.Support;
using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.GeometryUtils;

namespace Bentley.Structural.Ism.DgnRepository.Support
  {
  public class IsmElementHandlerManager
    {
    /// <summary>
    /// Being static, the flag holds one value for the whole process rather than one per manager
    /// instance.
    /// </summary>
    static bool s_handlersLoaded = false;

    public IsmElementHandlerManager ()
      {
      }
    }
  }
