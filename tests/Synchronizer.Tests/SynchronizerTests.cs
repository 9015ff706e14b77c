using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Bentley.Structural.Ism.Synchronizer.Tests
{
    /// <summary>
    /// The synchronizer program as it is started: its Main with a command line, on a thread of its own, until it shows a
    /// message, whose title and text are read and which is then closed (as Cancel).
    /// </summary>
    public class SynchronizerTests
    {
        private static string[] RunUntilMessage(params string[] args)
        {
            MethodInfo main = Assembly.Load("Synchronizer").GetType("Bentley.Structural.Ism.Synchronizer.EntryPoint", true)
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Exception failure = null;
            var program = new Thread(() =>
            {
                try { main.Invoke(null, new object[] { args }); }
                catch (Exception e) { failure = e; }
            });
            program.SetApartmentState(ApartmentState.STA);
            program.IsBackground = true;
            program.Start();

            string[] message = null;
            // Every box the program shows is closed (the first one's text is the answer), until the program ends.
            for (int i = 0; i < 600 && program.IsAlive; i++)
            {
                Thread.Sleep(100);
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (null != box)
                    box.Invoke((Action)(() =>
                    {
                        message = message ?? new[] { box.Text, (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box) };
                        box.Close();
                    }));
            }
            Assert.True(program.Join(TimeSpan.FromSeconds(30)), "the program did not end after its message");
            Assert.Null(failure);
            Assert.NotNull(message);
            return message;
        }

        [Fact]
        public void UnknownTaskWord_IsRefusedWithTheUsage()
        {
            string[] message = RunUntilMessage("bogus");
            Assert.Equal("Structural Synchronizer usage", message[0]);
            Assert.StartsWith("Unknown task 'bogus'.", message[1]);
            Assert.Contains("Synchronizer view [repository]", message[1]);
        }

        /// <summary>The view task starts the engine for interactive use, then refuses a repository that is not there.</summary>
        [Fact]
        public void ViewTask_OfAMissingRepository_AsksForAnother()
        {
            string missing = Path.Combine(Path.GetTempPath(), "no-such-" + Guid.NewGuid().ToString("N") + ".mism.dgn");
            string[] message = RunUntilMessage("VIEW", missing);
            Assert.Equal("Select a repository", message[0]);
            Assert.Equal("The file '" + missing + "' does not exist. Do you want to select another one?", message[1]);
        }
    }
}
