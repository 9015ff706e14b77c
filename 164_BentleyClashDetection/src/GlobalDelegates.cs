using System;
using System.IO;

using Bentley.ClashDetection;
using Bentley.ClashDetection.Internal;
using Bentley.ClashDetection.Utilities;

namespace Bentley.ClashDetection
{
    //! \brief Delegate used to visit members of the given named group.
    //! \param displayPath Display Path
    //! \param namedGroup Named Group
    //! \param index Index
    //! \param userArg User argument.
    unsafe internal delegate int NamedGroupMemberDelegate(DisplayPath* displayPath, NamedGroup* namedGroup, int index, void* userArg);

    //! \brief Delegate that handles a change of the status of a clash.
    //! \param sender The object raising the event
    //! \param statusEventArgs Information about the status change
    public delegate void ClashStatusChangedEventHandler(object sender, ClashStatusChangedEventArgs statusEventArgs);

    //! \brief Delegate that handles an event concerning a result group.
    //! \param sender The object raising the event
    //! \param args Information about the group
    public delegate void GroupEventHandler(object sender, GroupEventArgs args);

    //! \brief Delegate that handles an event concerning a result.
    //! \param sender The object raising the event
    //! \param args Information about the result
    public delegate void ResultEventHandler(object sender, ResultEventArgs args);
}
