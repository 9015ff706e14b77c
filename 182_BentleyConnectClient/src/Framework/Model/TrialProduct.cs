/*
 * Records a trial product's ID, name and expiry time.
 */
using System;

namespace Bentley.Connect.Client.Framework.Model
{
    public class TrialProduct
    {
        public int ProductID { get; set; }
        public string ProductName { get; set; }
        public DateTime Expires { get; set; }
    }
}
