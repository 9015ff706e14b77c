using System;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// Enum for keeping track of the various language values used for error messages.
    /// </summary>
    public enum MessageLanguage
    {
        English = 9,
        German = 7,
        SimpChinese = 4,
        TradChinese = 31748,
        Japanese = 17,
        Korean = 18,
        French = 12,
        Swedish = 29,
        Czech = 5,
        Spanish = 10,
        Finnish = 11,
        Italian = 16,
        Polish = 21,
        Russian = 25
    }
}
