// Stand-in for the unirest-net library (NuGet does not serve it): only what Program calls,
// handed on to the framework's own HttpClient.
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace unirest_net.http
{
    public static class Unirest
    {
        public static HttpRequest post(string url)
        {
            return new HttpRequest { Message = new HttpRequestMessage(HttpMethod.Post, url) };
        }
    }

    public class HttpRequest
    {
        public HttpRequestMessage Message;
        private readonly Dictionary<string, string> headers = new();

        public HttpRequest header(string name, string value)
        {
            headers[name] = value;
            return this;
        }

        public HttpRequest body(string body)
        {
            Message.Content = new ByteArrayContent(Encoding.UTF8.GetBytes(body));
            return this;
        }

        public HttpResponse asString()
        {
            foreach (var h in headers)
            {
                if (!Message.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    Message.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }

            using var client = new HttpClient();
            var response = client.Send(Message);
            return new HttpResponse { Body = response.Content.ReadAsStringAsync().Result };
        }
    }

    /// <summary>
    /// Only the body text is kept here, unlike unirest-net, whose response also carries the status
    /// code and headers.
    /// </summary>
    public class HttpResponse
    {
        public string Body;
    }
}
