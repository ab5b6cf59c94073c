// Stand-in for the NIST daytime time servers (RFC 867 over TCP port 13) that DownLoadTool asks for the
// time: listens on 127.0.0.1:13 and answers each connection with one line of the current UTC time,
// "MJD YYYY-MM-DD HH:MM:SS 00 0 0 0.0 UTC(NIST) *", then closes. Run as a program or call Start().
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TimeServerStandIn
{
    public static class DaytimeServer
    {
        public const int Port = 13;
        static TcpListener s_listener;
        static readonly object s_lock = new object();
        public static string LastError { get; private set; }

        // Starts listening in a background thread; false (no throw) when the port is taken.
        public static bool Start()
        {
            lock (s_lock)
            {
                if (s_listener != null) return true;
                var listener = new TcpListener(IPAddress.Loopback, Port);
                try { listener.Start(); }
                catch (SocketException e) { LastError = e.SocketErrorCode + ": " + e.Message; return false; }
                s_listener = listener;
                new Thread(() => AcceptLoop(listener)) { IsBackground = true, Name = "DaytimeServer" }.Start();
                return true;
            }
        }

        public static string Now()
        {
            DateTime t = DateTime.UtcNow;
            int mjd = (int)(t.Date - new DateTime(1858, 11, 17)).TotalDays;
            return mjd.ToString(CultureInfo.InvariantCulture) + " "
                + t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " 00 0 0 0.0 UTC(NIST) *";
        }

        static void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        using (client)
                        {
                            byte[] reply = Encoding.ASCII.GetBytes(Now());
                            client.GetStream().Write(reply, 0, reply.Length);
                        }
                    }
                    catch (Exception) { }
                });
            }
        }
    }

    public static class Program
    {
        public static int Main()
        {
            if (!DaytimeServer.Start())
            {
                Console.Error.WriteLine("TimeServer: cannot listen on 127.0.0.1:" + DaytimeServer.Port + " (" + DaytimeServer.LastError + "); another instance running?");
                return 1;
            }
            Console.WriteLine("TimeServer: daytime on 127.0.0.1:" + DaytimeServer.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
