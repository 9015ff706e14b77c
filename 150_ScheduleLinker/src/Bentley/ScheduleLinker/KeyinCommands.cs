/*
 * Handles the schedule linker keyins. Each handler logs that it was called, and every handler
 * except Close first checks the license, showing a message and stopping if it fails. It then
 * opens, closes or toggles the dialog, or runs link, import or export through ActiveLinker. Import
 * and Export take an optional file path, which may be quoted. When no path is given, they prompt
 * for a file and re-send their own keyin with the quoted path, so the second call takes the path
 * branch.
 */
using System;

namespace Bentley.ScheduleLinker
{
    /// <summary>
    /// Handlers for the schedule linker keyins.
    /// </summary>
    public sealed class KeyinCommands
    {
        // Removes surrounding quotes and unescapes embedded quotes.
        private static string Unquote(string quoted)
        {
            // Trimming first lets quotes be found even with surrounding whitespace; for example `
            // "C:\a b.xml" ` becomes `C:\a b.xml`.
            quoted = quoted.Trim();
            // Quotes are stripped only when the string both starts and ends with one, so `"abc`
            // comes back trimmed but otherwise unchanged. Inside a stripped value, each
            // backslash-quote pair becomes a plain quote.
            if (quoted.StartsWith("\"") && quoted.EndsWith("\""))
                return quoted.Substring(1, quoted.Length - 2).Replace("\\\"", "\"");

            // Unquoted input is returned trimmed but otherwise as given.
            return quoted;
        }

        public static void Open(string unparsed)
        {
            ScheduleLinkerAddIn.Log.debug("Open dialog keyin received");
            if (!Utility.IsValidLicense())
            {
                object[] p = new object[0];
                Utility.LocalizeAndShowMessage("Message_NoLicense", true, OutputMessagePriority.Info, p);
            }
            else
            {
                ScheduleLinkerDialog.OpenDialog();
            }
        }

        /// <summary>
        /// Close has no license check, so the dialog can always be closed.
        /// </summary>
        public static void Close(string unparsed)
        {
            ScheduleLinkerAddIn.Log.debug("Close dialog keyin received");
            ScheduleLinkerDialog.CloseDialog();
        }

        public static void Toggle(string unparsed)
        {
            ScheduleLinkerAddIn.Log.debug("Toggle dialog keyin received");
            if (!Utility.IsValidLicense())
            {
                object[] p = new object[0];
                Utility.LocalizeAndShowMessage("Message_NoLicense", true, OutputMessagePriority.Info, p);
            }
            else
            {
                ScheduleLinkerDialog.ToggleDialog();
            }
        }

        public static void Link(string unparsed)
        {
            ScheduleLinkerAddIn.Log.debug("Link keyin received");
            if (!Utility.IsValidLicense())
            {
                object[] p = new object[0];
                Utility.LocalizeAndShowMessage("Message_NoLicense", true, OutputMessagePriority.Info, p);
            }
            else
            {
                // The license check is the only guard here; linking itself is left to
                // ActiveLinker.
                ActiveLinker.Link();
            }
        }

        public static void Import(string unparsed)
        {
            ScheduleLinkerAddIn.Log.debug("Import keyin received, args={0}", new object[] { unparsed });

            if (!Utility.IsValidLicense())
            {
                object[] p = new object[0];
                Utility.LocalizeAndShowMessage("Message_NoLicense", true, OutputMessagePriority.Info, p);
                return;
            }

            using (AnimationModelProvider provider = new AnimationModelProvider())
            {
                // An animation model is required before a schedule can be imported.
                if (!provider.HasAnimation && 0 != provider.CreateDefaultAnimationModel())
                {
                    object[] p = new object[0];
                    Utility.LocalizeAndShowMessage("Message_InvalidSchedule", OutputMessagePriority.Error, p);
                    return;
                }

                // After trimming, an argument of only whitespace counts as empty and takes the
                // prompt branch below.
                unparsed = unparsed.Trim();
                if (!string.Empty.Equals(unparsed))
                {
                    // Unquote removes the quotes that the re-sent keyin puts around the prompted
                    // path.
                    ActiveLinker.Import(Unquote(unparsed));
                    return;
                }

                // No file given: ask the user for one and re-issue the keyin.
                string path = Module1.PromptForFile(Localization.GetString("Title_Import"), FileOperation.Open);
                // A null or empty result sends nothing. Otherwise the path goes back in quotes so
                // that spaces survive, and the new keyin returns to Import through the non-empty
                // branch.
                if (!string.IsNullOrEmpty(path))
                    Utility.SendSynchronizedKeyin(string.Format("ANIMATOR SCHEDULE LINKER IMPORT \"{0}\"", path));
            }
        }

        public static void Export(string unparsed)
        {
            ScheduleLinkerAddIn.Log.debug("Export keyin received, args=\"{0}\"", new object[] { unparsed });

            if (!Utility.IsValidLicense())
            {
                object[] p = new object[0];
                Utility.LocalizeAndShowMessage("Message_NoLicense", true, OutputMessagePriority.Info, p);
            }
            else if (null == ActiveLinker.GetLinker())
            {
                // Export needs linker settings from ActiveLinker; with none, it reports an error
                // and never prompts for a file.
                object[] p = new object[0];
                Utility.LocalizeAndShowMessage("Message_NoLinkerSettings", OutputMessagePriority.Error, p);
            }
            else
            {
                // Trimming makes an argument of only whitespace fall through to the file prompt.
                unparsed = unparsed.Trim();
                if (!string.Empty.Equals(unparsed))
                {
                    ActiveLinker.Export(Unquote(unparsed));
                }
                else
                {
                    // No file given: ask the user for one and re-issue the keyin.
                    string path = Module1.PromptForFile(Localization.GetString("Title_Export"), FileOperation.Create);
                    // This works like Import, but the prompt asks for a file to create, and the
                    // quoted path is handed back through an EXPORT keyin.
                    if (!string.IsNullOrEmpty(path))
                        Utility.SendSynchronizedKeyin(string.Format("ANIMATOR SCHEDULE LINKER EXPORT \"{0}\"", path));
                }
            }
        }
    }
}
