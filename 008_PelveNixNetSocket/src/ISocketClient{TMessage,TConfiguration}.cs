/*
 * Narrows the inherited configuration to TConfiguration, hiding the base property with new.
 */
namespace PelveNix.Net.Socket
{
    public interface ISocketClient<TMessage, out TConfiguration>
        : ISocketClient<TMessage>
        where TConfiguration : ISocketClientConfiguration
    {
        new TConfiguration Configuration { get; }
    }
}
