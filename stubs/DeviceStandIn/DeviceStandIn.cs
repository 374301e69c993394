// Plain stand-in for the remote device that RemoteControlTool talks to over TCP. It listens on
// 127.0.0.1 at the port given on its command line (default 9100), takes one client after another,
// prints each command it receives (lines end in CR LF) and answers each with the same line
// followed by CR LF, in one write.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

internal static class DeviceStandIn
{
    private static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 9100;
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Device stand-in listening on 127.0.0.1:{0}", port);
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                Console.WriteLine("Client connected");
                Serve(client.GetStream());
                Console.WriteLine("Client disconnected");
            }
        }
    }

    private static void Serve(NetworkStream stream)
    {
        byte[] buffer = new byte[4096];
        string pending = "";
        int read;
        try
        {
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                pending += Encoding.ASCII.GetString(buffer, 0, read);
                int end;
                while ((end = pending.IndexOf("\r\n", StringComparison.Ordinal)) >= 0)
                {
                    string command = pending.Substring(0, end);
                    pending = pending.Substring(end + 2);
                    Console.WriteLine("Received: {0}", command);
                    byte[] reply = Encoding.ASCII.GetBytes(command + "\r\n");
                    stream.Write(reply, 0, reply.Length);
                }
            }
        }
        catch (IOException)
        {
            // The client went away; wait for the next one.
        }
    }
}
