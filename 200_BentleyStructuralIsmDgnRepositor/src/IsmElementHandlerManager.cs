/*
 * Declares a partial handler manager whose parameterless constructor does no work, along with one
 * static flag for whether handlers are loaded. The flag starts false and is shared by every
 * instance of the class, since it belongs to the type rather than to an object.
 */
using System.Resources;

using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;

using Bentley.ECSystem;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Extensibility;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Elements;
using static Bentley.DgnPlatformNET.Symbology;

using Bentley.Structural.Ism.DgnRepository.Support;
using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.GeometryUtils;

namespace Bentley.Structural.Ism.DgnRepository.Support
  {
  public partial class IsmElementHandlerManager
    {
    static bool s_handlersLoaded = false;

    public IsmElementHandlerManager ()
      {
      }
    }
  }
