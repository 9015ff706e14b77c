using System;
using System.IO;
using Bentley.ClashDetection;
using Xunit;

namespace Bentley.ClashDetection.Tests
    {
    /// <summary>The interference manager's key-ins stop at the licence check, which the host's feature gate refuses.</summary>
    public class InterferenceManagerKeyinTests
        {
        [Fact]
        public void OpenAndProcessKeyinsShowTheLicenceRefusal ()
            {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter ();
            Console.SetOut (output);
            try
                {
                KeyinCommands.Open ("");
                KeyinCommands.Process ("");
                }
            finally
                {
                Console.SetOut (console);
                }
            Assert.Equal (2, output.ToString ().Split (new[] { "Error: Clash detection is not licensed." }, StringSplitOptions.None).Length - 1);
            Assert.False (InterferenceManagerDialog.IsOpen ());
            }
        }
    }
