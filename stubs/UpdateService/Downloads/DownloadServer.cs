// Stands in for the download server of the installers that the update service (034) fetches by URL.
// Start: `mono UpdateDownloads.exe PORT FOLDER`, listening on http://*:PORT/ (use http://127.0.0.1:PORT/).
// GET /NAME sends FOLDER/NAME with its Content-Length, in pieces so the client sees progress; a missing file gets 404.
// It also serves as a user's proxy: a request for an absolute URL of any host is served the same way by its file name
// (the host must be another than 127.0.0.1, as requests to the loopback address skip the proxy).
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UpdateDownloads
{
    public class DownloadServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;

        public DownloadServer(int port, string folder)
        {
            this.folder = folder;
            this.listener.Prefixes.Add("http://*:" + port + "/");
        }

        public static void Main(string[] args)
        {
            new DownloadServer(int.Parse(args[0]), args[1]).Start();
            Console.WriteLine("UpdateDownloads serving " + args[1] + " on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            this.listener.Start();
            new Thread(() =>
            {
                while (this.listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = this.listener.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => { try { this.Serve(context); } catch (IOException) { context.Response.Abort(); } }); // a client that closed early ends only its own request
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() => this.listener.Close();

        private void Serve(HttpListenerContext context)
        {
            string path = Path.Combine(this.folder, Path.GetFileName(context.Request.Url.AbsolutePath));

            using (HttpListenerResponse response = context.Response)
            {
                if (File.Exists(path) == false)
                {
                    response.StatusCode = 404;
                    return;
                }

                byte[] body = File.ReadAllBytes(path);
                response.ContentType = "application/octet-stream";
                response.ContentLength64 = body.Length;

                for (int offset = 0; offset < body.Length; offset += 4096)
                {
                    response.OutputStream.Write(body, offset, Math.Min(4096, body.Length - offset));
                    response.OutputStream.Flush();
                }
            }
        }
    }
}
