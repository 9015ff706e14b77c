/*
 * Numbered page identifiers exposed to COM; values run from 0 to 12 without gaps, and MainView is
 * zero, the value an unset field of this type holds.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V2
{
    [ComVisible(true), Guid("E2F8DBC1-AF46-4FAD-B317-1B4A85AFAA71")]
    public enum CCPageNames
    {
        MainView = 0,
        Updates = 1,
        Notifications = 2,
        About = 3,
        AccountContent = 4,
        Learning = 5,
        Support = 6,
        LiveWebinars = 7,
        OnDemandWebinars = 8,
        InstructorLedOnDemandTraining = 9,
        CommonContent = 10,
        VirtualClassroomCourses = 11,
        Quickstart = 12
    }
}
