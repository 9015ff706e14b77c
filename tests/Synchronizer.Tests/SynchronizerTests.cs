using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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
        /// <summary>
        /// The engine's splash screen (its own thread, fading in and out) is turned off with the program's switch: under
        /// Mono it at times stays up, and its thread would keep the test run from ending.
        /// </summary>
        static SynchronizerTests()
        {
            Environment.SetEnvironmentVariable("ISM_DISABLE_SPLASHSCREEN", "1");
        }

        /// <summary>The program's Main on a thread of its own (STA, as the program's), after <paramref name="before"/> on it.</summary>
        private static Thread Start(Action before, out Func<Exception> failure, params string[] args)
        {
            MethodInfo main = Assembly.Load("Synchronizer").GetType("Bentley.Structural.Ism.Synchronizer.EntryPoint", true)
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Exception error = null;
            failure = () => error;
            var program = new Thread(() =>
            {
                try { before?.Invoke(); main.Invoke(null, new object[] { args }); }
                catch (Exception e) { error = e; }
            });
            program.SetApartmentState(ApartmentState.STA);
            program.IsBackground = true;
            program.Start();
            return program;
        }

        private static string[] RunUntilMessage(params string[] args)
        {
            Func<Exception> failure;
            Thread program = Start(null, out failure, args);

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
            Assert.Null(failure());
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

        /// <summary>
        /// The view task on a repository that the engine wrote from a model (two nodes and a member C1, a TXR): the
        /// exchange window, titled with the repository, lists the member and shows the model's view; closing the
        /// window ends the program.
        /// </summary>
        [Fact]
        public void ViewTask_OfARepository_ShowsItsModel()
        {
            string dir = Path.Combine(Path.GetTempPath(), "synchronizer-view-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string repository = Path.Combine(dir, "frame.ism.dgn");
            Func<Exception> failure;
            Thread program = Start(() => WriteRepository(repository), out failure, "view", repository);

            Form window = null;
            for (int i = 0; i < 600 && program.IsAlive && null == window; i++)
            {
                Thread.Sleep(100);
                window = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "IsmExchangeUI" && f.Visible);
            }
            Assert.True(null != window, "no exchange window: " + failure());
            Thread.Sleep(2000);
            string[] shown = (string[])window.Invoke((Func<string[]>)(() =>
            {
                var controls = All(window).ToList();
                string view = controls.Where(c => c.GetType().Name == "DgnNavigatorPanel" && c.Visible).Select(c => c.Name).FirstOrDefault();
                // the differencing control's object list (a grid of the toolkit's stand-in): each row's short id and type,
                // read by column: the host orders the columns only until a window has saved its settings file
                var listed = new List<string>();
                foreach (dynamic row in ((dynamic)controls.Single(c => c.Name == "ObjectsRadGrid")).Rows)
                    listed.Add(Convert.ToString(row.Cells["ShortId"].Value) + " " + Convert.ToString(row.Cells["ObjectType"].Value));
                window.Close();
                return new[] { window.Text, view, string.Join(",", listed) };
            }));
            Assert.True(program.Join(TimeSpan.FromSeconds(30)), "the program did not end when its window closed");
            Assert.Null(failure());
            Assert.StartsWith(repository + " [ISM ", shown[0]);
            Assert.Equal("DgnViewPort", shown[1]);
            // the member C1: its short id in the TXR, and its class
            Assert.Contains("466-787 IsmCurveMember", shown[2].Split(','));
            Directory.Delete(dir, true);
        }

        private static IEnumerable<Control> All(Control control) => new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));

        /// <summary>
        /// The frame of frame.txr (two nodes N1, N2 and a member C1, as the engine test writes it through the ISM API)
        /// turned into a repository design file by the engine's task, once the program has set up the ISM installation
        /// (its static constructor) and the tasks have started the engine.
        /// </summary>
        private static void WriteRepository(string repository)
        {
            RuntimeHelpers.RunClassConstructor(Assembly.Load("Synchronizer").GetType("Bentley.Structural.Ism.Synchronizer.Synchronizer", true).TypeHandle);
            Type.GetType("Bentley.Structural.Ism.SynchronizerUI.SynchronizerUITaskBase, Bentley.Structural.Ism.SynchronizerUI", true)
                .GetMethod("InitializeEngine", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            Type txrToDgn = Type.GetType("Bentley.Structural.Ism.Engine.Tasks.TxrToDgn, Bentley.Structural.Ism.Engine", true);
            object task = Activator.CreateInstance(txrToDgn);
            txrToDgn.GetProperty("TxrPath").SetValue(task, Path.Combine(Path.GetDirectoryName(typeof(SynchronizerTests).Assembly.Location), "frame.txr"));
            txrToDgn.GetProperty("DgnPath").SetValue(task, repository);
            if (!(bool)txrToDgn.GetMethod("Execute").Invoke(task, new object[] { false }))
                throw (Exception)txrToDgn.GetProperty("LastException").GetValue(task);
        }
    }
}
