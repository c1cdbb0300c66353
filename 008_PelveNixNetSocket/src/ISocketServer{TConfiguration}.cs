/*
 * Exposes the server configuration as TConfiguration, hiding the base Configuration property.
 */
namespace PelveNix.Net.Socket
{
    public interface ISocketServer<out TConfiguration>
        : ISocketServer
        where TConfiguration : ISocketServerConfiguration
    {
        new TConfiguration Configuration { get; }
    }
}
