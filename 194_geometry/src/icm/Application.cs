/*
 * Checks, before a session starts, that the configuration file, civil schema file and civil seed
 * file exist, in that order. It stops at the first missing file with an exception naming its path.
 * CreateSession only validates.
 */
using System;
using info;
using System.IO;

namespace icm
{
    internal struct Application
    {

        private static void CheckConfigurationFile()
        {
            string file = Program.ConfigFile;
            // File.Exists also returns false for a null path or one the process can't access, so
            // those cases throw too.
            if (!File.Exists(file))
                throw new Exception(string.Format("There must be the configuration file with ECConfiguration and Extension for Bentley.DgnECPlugin3 {0}",file));
        }

        private static void CheckCivilConsensusSchemaFile()
        {
            string file = Civil.SchemaFile;
            if (!File.Exists(file))
                throw new Exception(string.Format("There must be the civil schema file with configuration {0}", file));
        }

        private static void CheckCivilSeedFile()
        {
            string file = Civil.FileSeed;
            if (!File.Exists(file))
                throw new Exception(string.Format("There must be the civil seed file with configuration {0}",file));
        }

        public static void CreateSession()
        {
            CheckConfigurationFile();
            CheckCivilConsensusSchemaFile();
            CheckCivilSeedFile();
        }
        
    }
}
