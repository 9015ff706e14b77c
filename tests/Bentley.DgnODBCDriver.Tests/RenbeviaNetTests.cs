using System;
using System.Data;
using Renbevia.Net;
using Xunit;

namespace DgnODBCDriverTests
    {
    /// <summary>The ADO.NET provider base (Renbevia.Net) that a provider over the driver derives from: its parameters and their collection.</summary>
    public class RenbeviaNetTests
        {
        class Parameter : RenbeviaParameter
            {
            public Parameter () { }
            public Parameter (string name, RenbeviaType type, int size, object value)
                : base (name, type, size, ParameterDirection.Input, true, 0, 0, "", DataRowVersion.Current, value) { }
            public override object Clone () { return MemberwiseClone (); }
            }

        class Command : RenbeviaCommand
            {
            public override object Clone () { return this; }
            protected override System.Data.Common.DbParameter CreateDbParameter () { return new Parameter (); }
            }

        [Fact]
        public void ParameterKeepsItsSizeAndTakesATimeOfDay ()
            {
            Assert.Equal (20, new Parameter ("tag", RenbeviaType.VarChar, 20, "P-10").Size);
            Parameter time = new Parameter { ParameterName = "at", Value = TimeSpan.FromHours (1) };
            Assert.Equal (DbType.Time, time.DbType);
            }

        [Fact]
        public void ParameterReplacedByNameLeavesItsCollection ()
            {
            Parameter first = new Parameter { ParameterName = "tag" }, second = new Parameter { ParameterName = "tag" };
            Command command = new Command ();
            command.Parameters.Add (first);
            command.Parameters["tag"] = second;
            Assert.Same (second, command.Parameters["tag"]);

            // The replaced parameter is free to join another command; the one that took its place is not.
            Command other = new Command ();
            other.Parameters.Add (first);
            Assert.Throws<ArgumentException> (() => other.Parameters.Add (second));
            }
        }
    }
