/*
 * Declares two callback delegate types: one carries a checkbox's old and new status, the other an
 * update list and one of its items.
 */
using System.Windows.Controls;
namespace Bentley.Update.Client
{
    public delegate void CheckBoxStatusChanged(bool oldStatus, bool newStatus);
    internal delegate void UpdateListChangedCallBack(UpdateClientListViewModel list, UpdateItemViewModel item);
}
