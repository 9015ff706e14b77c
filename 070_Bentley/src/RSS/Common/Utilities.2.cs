/*
 * Delegate type through which callers supply the default list of subscribed feed outlines.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using Bentley.RSS.Common.Support;

namespace Bentley.RSS.Common
{
    public delegate List<Outline> DefaultSubscribedFeedsDelegate();
}
