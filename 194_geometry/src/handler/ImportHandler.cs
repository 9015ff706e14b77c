/*
 * Import handler that creates its own alignment grouping table with each instance.
 */
using geometry.ieimport;

namespace handler
{
    public sealed class ImportHandler : FileHandler
    {
        private geometry.ieimport.Alignments algns_ = new geometry.ieimport.Alignments();

        public ImportHandler()
        {}
    }
}
