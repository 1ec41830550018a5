// Stand-in for the time server that NetworkTime asks: on 127.0.0.1, it answers every HTTP GET with
// "0=" followed by the milliseconds since 1970 (UTC).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class TimeServer
{
    static string url;

    /// <summary>Starts the server once for the process and returns its address.</summary>
    public static string Start()
    {
        if (url != null) return url;
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/time";
        new Thread(() =>
        {
            while (true)
            {
                using var client = listener.AcceptTcpClient();
                try
                {
                    using var stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    string body = "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    var writer = new StreamWriter(stream);
                    writer.Write("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                    writer.Flush();
                }
                catch (IOException)
                {
                }
            }
        }) { IsBackground = true }.Start();
        return url;
    }
}
