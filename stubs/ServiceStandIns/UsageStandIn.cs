// Stand-in for the usage data service that the GalmeDex palette posts to when it closes: it keeps
// every JSON document posted to /v1/product-usage.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace ServiceStandIns
{
    public class UsageStandIn : StandInServer
    {
        public UsageStandIn(int port = 0) : base(port)
        {
        }

        public ConcurrentQueue<string> Received { get; } = new ConcurrentQueue<string>();

        protected override async Task Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/v1/product-usage")
            {
                await NotFound(response);
                return;
            }

            using var reader = new StreamReader(request.InputStream, request.ContentEncoding);
            var body = await reader.ReadToEndAsync();
            Received.Enqueue(body);
            Console.WriteLine($"usage data: {body}");
            await SendJson(response, new { Received = Received.Count });
        }
    }
}
