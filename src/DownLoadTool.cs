using UnityEngine;
using System;
using System.Net.Sockets;
using System.Text;
using Assets.Scripts.GameFrame.GameUI;
public class DownLoadTool
{

	public static bool isGetTime = false;
	// Both servers' callbacks compare and set the time under this lock.
	private static readonly object timeLock = new object();
	public static void DataStandardTime()
	{
        isGetTime = false;

        //准备时间服务器列表
        string[,] servers = new String[14,2];
        // The loop below takes only order[0] and order[1], so only table rows 3 and 2 are ever
        // contacted.
        int[] order = { 3, 2, 4, 8, 9, 6, 11, 5, 10, 0, 1, 7, 12 };
        servers[0, 0] = "time-a.nist.gov";
        servers[0, 1] = "129.6.15.28";
        servers[1, 0] = "time-b.nist.gov";
        servers[1, 1] = "129.6.15.29";
        servers[2, 0] = "time-a.timefreq.bldrdoc.gov";
        servers[2, 1] = "132.163.4.101";
        servers[3, 0] = "time-b.timefreq.bldrdoc.gov";
        servers[3, 1] = "132.163.4.102";
        servers[4, 0] = "time-c.timefreq.bldrdoc.gov";
        servers[4, 1] = "132.163.4.103";
        servers[5, 0] = "utcnist.colorado.edu";
        servers[5, 1] = "128.138.140.44";
        servers[6, 0] = "time.nist.gov";
        servers[6, 1] = "192.43.244.18";
        servers[7, 0] = "time-nw.nist.gov";
        servers[7, 1] = "131.107.1.10";
        servers[8, 0] = "nist1.symmetricom.com";
        servers[8, 1] = "69.25.96.13";
        servers[9, 0] = "nist1-dc.glassey.com";
        servers[9, 1] = "216.200.93.8";
        servers[10, 0] = "nist1-ny.glassey.com";
        servers[10, 1] = "208.184.49.9";
        servers[11, 0] = "nist1-sj.glassey.com";
        servers[11, 1] = "207.126.98.204";
        servers[12, 0] = "nist1.aol-ca.truetime.com";
        servers[12, 1] = "207.200.81.113";
        servers[13, 0] = "nist1.aol-va.truetime.com";
        servers[13, 1] = "64.236.96.53";
        // Port 13 answers with plain text, which is why the reply is split on spaces rather than
        // parsed as binary.
        int iPort = 13; //有些NTP服务器会响应13端口 例如192.43.244.18
        for (int j= 0;j <2;j++)
        {
            // TIME_SERVER, when set, replaces the table (a local time server stand-in).
            string strServer = Environment.GetEnvironmentVariable("TIME_SERVER") ?? servers[order[j], 1];
            try
            {
                System.Net.Sockets.TcpClient objClient = new System.Net.Sockets.TcpClient();
                // The timeout is in milliseconds and applies to sends only; the connect itself is
                // asynchronous and has no timeout here.
                objClient.SendTimeout = 1;
                //连接到指定服务器的指定端口
				objClient.BeginConnect(strServer, iPort, new AsyncCallback(ConnectCallback), objClient);
            }
            catch (Exception)
            {
                //此处省略对超时等错误的处理与返回
            }


        }
    }

    /// <summary>
    /// Runs on a thread-pool thread; the main thread may be reading GameSetting.CurSureTime while
    /// it is written.
    /// </summary>
    private static void ConnectCallback(IAsyncResult ar)
    {
        TcpClient objClient = (TcpClient)ar.AsyncState;
        try
        {
            objClient.EndConnect(ar);
            if (objClient.Connected)
            {
                Byte[] bytes = new byte[1024]; //设一个缓冲区来存储NTP服务器的返回值
                int length = 0; //缓冲区中返回值的字节数
                System.Net.Sockets.NetworkStream objStream = objClient.GetStream();
                //将服务器返回值读取到缓冲区中，并返回返回值的字节数
                length = objStream.Read(bytes, 0, bytes.Length);

                char[] charArray = new char[1] { ' ' };

                DateTime result = new DateTime();
                //将缓冲区中的返回值转换为字符型，并按分隔符读取
				string reply = System.Text.Encoding.ASCII.GetString(bytes, 0, length);
				string[] source = reply.Split(charArray);
					
                // Fewer than four fields leaves result at DateTime's default, which then loses to
                // CurSureTime and falls through to the local-clock branch.
                if (source.Length > 3)
                {
                    //将读取的返回时间转换为DateTime类型
                    result = DateTime.Parse(source[1] + " " + source[2]);
                }

                // The reply is UTC; eight hours are added to get the +08:00 time.
                result = result.AddHours(8);
                //将返回时间转换为北京时间

                Debug.Log("time" + result);

				// A time not earlier than the stored one replaces it, so when both servers answer the
				// newer reading wins.
				lock (timeLock)
				{
					if(result >= GameSetting.CurSureTime)
					{
                   
						isGetTime = true;
						GameSetting.CurSureTime = result;
					}
					else if(isGetTime == false)
					{
						GameSetting.CurSureTime = DateTime.Now;
					}
				}
                
            }
            else
            {
                //此处省略对超时等错误的处理与返回
            }
        }
        catch
        {
            // A failed connect or a reply that does not parse leaves the time as it was, as when
            // the server is not reached; nothing is thrown on the callback thread.
        }
        finally
        {
            objClient.Close();
        }
    }
}
