namespace Bentley.Update.Client
{
    // The update client's enums, written from their uses. Where the files name a value in two
    // spellings, the second is an alias of the first.

    /// <summary>Who started the session's work.</summary>
    public enum CallingAgent
    {
        USER_ACTION,
        SCHEDULER,
        UpdateClient = USER_ACTION,
        Client = USER_ACTION,
        AutoExit = SCHEDULER
    }

    /// <summary>
    /// The state of an update package, stored per package and ordered by how far the package got:
    /// from DOWNLOADED on, its file is on the machine.
    /// </summary>
    public enum State
    {
        NONE = 0,
        CANCELLED_DOWNLOAD,
        FAILED_DOWNLOAD,
        DOWNLOADING,
        DOWNLOADED,
        CANCELLED_INSTALL,
        FAILED_INSTALL,
        INSTALLING,
        INSTALLED,
        PENDING_RESTART
    }

    /// <summary>What the user or the scheduler asked for a package.</summary>
    public enum RequestedState
    {
        SKIP = 0,
        DOWNLOAD,
        INSTALL,
        None = SKIP,
        Present = INSTALL
    }

    /// <summary>What the machine already holds of a package.</summary>
    public enum MachineState
    {
        NONE = 0,
        DOWNLOADED,
        INSTALLED
    }

    /// <summary>The update service's priority of a package.</summary>
    public enum UpdateCategory
    {
        NA = -1,
        NONE = 0,
        CRITICAL_UPDATE,
        RECOMMENDED_UPDATE,
        RECOMMENDED_PRODUCT,
        RECOMMENDED_BETA
    }

    /// <summary>The update service's kind of package.</summary>
    public enum UpdatePackageType
    {
        NA = -1,
        NONE = 0,
        PRODUCT,
        UPDATE,
        LANGUAGEPACK,
        ADDON
    }

    /// <summary>How the scheduler acts on updates (stored as an int in the settings).</summary>
    public enum CheckUpdateOptions
    {
        Disabled = 0,
        Manual,
        Minor,
        NO_ALERT,
        AUTOMATIC,
        DoNothing
    }

    /// <summary>The day of a weekly check, numbered as DayOfWeek; Daily checks every day.</summary>
    public enum Weekday
    {
        None = -1,
        Sunday = 0,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Daily
    }

    public enum DownloadCompleteState
    {
        SUCCESS,
        FAILED
    }
}
