using SocketIO;

namespace NORROREL
{
    /// <summary>
    /// Callback for the server's answer to one request sent over the socket.
    /// </summary>
    public delegate void RPCEvent(SocketIOEvent e);
}
