namespace Bentley.Recommendation.Service
    {
    using System;

    /// <summary>
    /// A project's entry under the registry's FavoritesAndRecents key (written from RegistryAPI's uses):
    /// its id, when it was last opened (ticks) and its favourite and recent flags.
    /// </summary>
    internal class RegistryProject
        {
        public RegistryProject(Guid projectGUID, long dateAccessed, bool isFavorite, bool isRecent)
            {
            ProjectGUID = projectGUID;
            DateAccessed = dateAccessed;
            IsFavorite = isFavorite;
            IsRecent = isRecent;
            }

        public Guid ProjectGUID { get; }

        public long DateAccessed { get; }

        public bool IsFavorite { get; set; }

        public bool IsRecent { get; set; }
        }
    }
