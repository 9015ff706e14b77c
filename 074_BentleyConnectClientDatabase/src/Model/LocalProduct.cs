/*
 * Holds one row per integer ProductID, its single key, with an optional feature string of up to
 * 1024 characters and a version of up to 32.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bentley.Connect.Client.Database.Model
{
    internal class LocalProduct
    {
        [Key]
        public Int32 ProductID { get; set; }

        [StringLength(1024)]
        public String FeatureString { get; set; }

        [StringLength(32)]
        public String Version { get; set; }
    }
}
