/*
 * Holds one static list of SpcUnit objects, shared by every caller and starting empty.
 */
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.PropertyCatalog.UI
{
  public static  class UnitClass
    {
      public static List<SpcUnit> Units = new List<SpcUnit>();

    }
}
