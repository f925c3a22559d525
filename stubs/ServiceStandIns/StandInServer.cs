// Base of the stand-ins for the services the plug-in talks to: a small HTTP server on a loopback
// address, answering each request from files on this machine.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ServiceStandIns
{
    public abstract class StandInServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// The address to point a client at, without a trailing slash.
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// Port 0 takes a free one.
        /// </summary>
        protected StandInServer(int port)
        {
            Url = $"http://127.0.0.1:{(port == 0 ? FreePort() : port)}";
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            _ = Task.Run(Serve);
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        protected abstract Task Handle(HttpListenerRequest request, HttpListenerResponse response);

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                _ = Task.Run(async () =>
                {
                    try
                    {
                        await Handle(context.Request, context.Response);
                    }
                    catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
                    {
                        context.Response.StatusCode = 404;
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(e);
                        context.Response.StatusCode = 500;
                    }
                    context.Response.Close();
                });
            }
        }

        protected static async Task Send(HttpListenerResponse response, byte[] body, string contentType)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            await response.OutputStream.WriteAsync(body);
        }

        protected static Task SendJson(HttpListenerResponse response, object value, JsonSerializerSettings settings = null)
        {
            return Send(response, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, settings)), "application/json");
        }

        protected static Task NotFound(HttpListenerResponse response)
        {
            response.StatusCode = 404;
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
