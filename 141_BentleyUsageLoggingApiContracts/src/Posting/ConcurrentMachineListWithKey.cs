/*
 * Pairs a machine list with a string key; nothing here ties the two together.
 */
namespace Bentley.UsageLogging.ApiContracts.Posting
{
    public class ConcurrentMachineListWithKey
    {
        public ConcurrentMachineList MachineList { get; set; }
        public string Key { get; set; }
    }
}
