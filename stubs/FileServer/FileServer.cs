// Stand-in for the banner's configuration server: serves one file, whatever the path asked for,
// over plain HTTP on 127.0.0.1. WWW's host setting points the server's name here.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class FileServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string file;
	public readonly int Port;

	public FileServer(string file) {
		this.file = file;
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	/// <summary>host:port, for the WWW host setting.</summary>
	public string Address { get { return "127.0.0.1:" + Port; } }

	async Task Serve() {
		while (listener.IsListening) {
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
			byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("not found");
			context.Response.StatusCode = File.Exists(file) ? 200 : 404;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public void Dispose() { listener.Close(); }
}
