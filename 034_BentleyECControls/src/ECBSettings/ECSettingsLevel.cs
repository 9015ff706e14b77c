/*
 * Names settings levels as plain int constants that ascend in steps of 1000, from Predefined
 * (1000) to Task (10000).
 */
namespace Bentley.EC.Controls.ECBSettings
    {
    internal static class ECSettingsLevel
        {
        /// <summary>
        /// Negative, so it is below every named level.
        /// </summary>
        public const int Unknown = -1;

        public const int Predefined = 1000;
        public const int SystemEnv = 2000;
        public const int System = 3000;

        public const int Application = 4000;

        public const int Site = 5000;
        public const int Project = 6000;

        public const int User = 7000;
        public const int Session = 8000;
        public const int File = 9000;

        public const int Task = 10000;
        }
    }
