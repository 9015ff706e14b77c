using Bentley.Exceptions;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem
    {
    }
