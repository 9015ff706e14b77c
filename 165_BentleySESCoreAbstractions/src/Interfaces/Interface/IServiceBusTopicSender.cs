/*
 * Asynchronously publishes any reference-type payload as an event, returning no result.
 */
using System.Threading.Tasks;

namespace Bentley.SES.Core.Abstractions.Interfaces.Interface
{
    public interface IServiceBusTopicSender
    {
        Task SendEventAsync<TPayload>(TPayload payload) where TPayload : class;
    }
}
