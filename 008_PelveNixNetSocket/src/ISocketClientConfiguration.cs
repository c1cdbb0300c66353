/*
 * Settings a client reads: a connection string and a path.
 */
namespace PelveNix.Net.Socket
{
    public interface ISocketClientConfiguration
    {
        string ConnectionString { get; set; }
        string Path { get; set; }
    }
}
