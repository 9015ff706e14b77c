/*
 * Keeps one lazily created registry of every task object and maps a command-line option or a
 * SynchronizerUITask value to the matching task. Because the registry is built once, each task
 * instance, and the engine task it holds, is reused across lookups.
 */
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    class SynchronizerUITaskFactory
    {
        private static SynchronizerUITaskFactory s_instance = null;
        private readonly List<SynchronizerUITaskBase> m_taskRegistry;

        protected SynchronizerUITaskFactory()
        {
            // List order decides which task wins when options overlap in GetTask(string). The
            // options shown are all distinct.
            m_taskRegistry = new List<SynchronizerUITaskBase>()
                                                                {
                                                                    new ViewTask(),
                                                                    new ViewFromPwTask(),
                                                                    new HistoryTask(),
                                                                    new EditTask(),
                                                                    new PublishIModelTask(),
                                                                    new ImportIfcTask(),
                                                                    new ExportIfcTask(),
                                                                    new HelpTask()
                                                                };
        }

        public static SynchronizerUITaskFactory GetInstance()
        {
            // The first call builds the instance and later calls return the same one.
            return s_instance ?? (s_instance = new SynchronizerUITaskFactory());
        }

        public SynchronizerUITaskBase GetTask(string arg)
        {
            // The option match ignores case, so "EDIT" or "Edit" returns EditTask and "?" returns
            // HelpTask. An unknown option returns null, so callers must check for it.
            return m_taskRegistry.FirstOrDefault(task => task.CommandLineOptions.Contains(arg, System.StringComparer.OrdinalIgnoreCase));
        }

        public SynchronizerUITaskBase GetTask(SynchronizerUITask taskType)
        {
            // First throws InvalidOperationException when nothing matches, but every enum value
            // has a registered task.
            return m_taskRegistry.First(task => task.TaskType == taskType);
        }
    }
}
