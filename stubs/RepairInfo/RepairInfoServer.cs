// Stands in for the repair-information server (REST side): serves SOAP via SoapService, else the REST endpoints.
using System;
using System.Net;
using System.Threading;

namespace RepairInfo
{
    public static class RepairInfoServer
    {
        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(HttpListenerContext ctx)
        {
            try
            {
                if (!SoapService.TryHandle(ctx))
                    Rest.Handle(ctx);
            }
            catch (Exception ex)
            {
                try { ctx.Response.StatusCode = 500; Console.Error.WriteLine(ex); } catch { }
            }
            finally
            {
                try { ctx.Response.Close(); } catch { }
            }
        }
    }
}
