using System.ServiceModel;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
}
