using System;
using Bentley.DgnPlatform.Store;
using MicroStation = Bentley.MicroStation;

namespace Bentley.DGNECPlugin
{
    /// <summary>
    /// The id under which the DGN EC plug-in is registered with the EC system's repository service.
    /// </summary>
    public static partial class DgnECPersistence
    {
        public const string PluginID = "Bentley.DGNECPlugin";
    }

    /// <summary>
    /// Locations of the repositories that the DGN EC plug-in opens: a design file and one of its models,
    /// written as "file,model" (the form of the host's RD= key-in).
    /// </summary>
    public static partial class ECRepositoryConnectionHelper
    {
        /// <summary>The location of the host's active model.</summary>
        public static string ActiveModelLocation
        {
            get
            {
                MicroStation.Session session = MicroStation.Session.Instance;
                if (null == session.ActiveModel)
                    throw new InvalidOperationException("No design file is open.");
                return session.ActiveDesignFile.Path + "," + session.ActiveModel.Name;
            }
        }

        /// <summary>The model a location names; the file is the one open under that path, else read from disk.</summary>
        internal static ModelData GetModel(string location)
        {
            int comma = location.LastIndexOf(',');
            DesignFileData file = DesignFileData.Open(comma < 0 ? location : location.Substring(0, comma));
            ModelData model = comma < 0 ? file.Models[0] : file.FindModel(location.Substring(comma + 1));
            if (null == model)
                throw new ArgumentException("No model at " + location);
            return model;
        }
    }
}
