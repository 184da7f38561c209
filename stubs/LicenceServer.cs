// Stand-in for the licence server (licensing.example), which can't be had here.
// It listens on 127.0.0.1 only, prints the request line of each request it gets and
// refuses every request with HTTP 403, so no registration code is ever accepted.
// Build: mcs stubs/LicenceServer.cs   Run: mono stubs/LicenceServer.exe [port]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

class LicenceServer
{
	static void Main(string[] args)
	{
		int port = (args.Length > 0) ? int.Parse(args[0]) : 8403;
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("Licence server stand-in on 127.0.0.1:" + port + ", refusing every request");
		while (true)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string line = reader.ReadLine();
				Console.WriteLine(line);
				while (!String.IsNullOrEmpty(line))
					line = reader.ReadLine();
				byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 403 Forbidden\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
				stream.Write(answer, 0, answer.Length);
			}
		}
	}
}
