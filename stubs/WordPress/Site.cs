// Stand-in for the WordPress site that the app reads. It serves, from the files in its data
// folder, the token login of WordPress's JWT authentication plug-in, the post list behind the
// token, and the uploaded files. URLs in the data are relative to the site; it makes them whole.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace WordPress
{
    public class Site
    {
        readonly HttpListener listener = new HttpListener();
        readonly HashSet<string> tokens = new HashSet<string>();
        readonly string data = Path.Combine(AppContext.BaseDirectory, "data");

        // url: the address to serve on, such as http://127.0.0.1:8080
        public Site(string url)
        {
            Url = url.TrimEnd('/');
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public string Url { get; }

        public static void Main(string[] args)
        {
            var site = new Site(args.Length > 0 ? args[0] : "http://127.0.0.1:8080");
            Console.WriteLine("site: " + site.Url);
            Thread.Sleep(Timeout.Infinite);
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Send(context.Response, 500, e.Message);
                }
            }
        }

        void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            var route = request.HttpMethod + " " + request.Url.AbsolutePath;
            var file = Path.Combine(data, request.Url.AbsolutePath.TrimStart('/'));
            if (route == "POST /wp-json/jwt-auth/v1/token")
            {
                var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
                var user = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "users.json"))).AsArray()
                    .FirstOrDefault(u => (string)u["username"] == form["username"] && (string)u["password"] == form["password"]);
                if (user == null)
                {
                    Send(response, 403, "{\"code\":\"incorrect_password\"}");
                    return;
                }
                var token = Guid.NewGuid().ToString("N");
                lock (tokens)
                    tokens.Add(token);
                Send(response, 200, new JsonObject { ["token"] = token }.ToJsonString());
            }
            else if (route == "GET /wp-json/wp/v2/posts")
            {
                var authorization = request.Headers["Authorization"] ?? "";
                bool known;
                lock (tokens)
                    known = authorization.StartsWith("Bearer ") && tokens.Contains(authorization.Substring(7));
                if (!known)
                {
                    Send(response, 401, "{\"code\":\"rest_not_logged_in\"}");
                    return;
                }
                Send(response, 200, File.ReadAllText(Path.Combine(data, "posts.json")).Replace("\"/wp-content/", "\"" + Url + "/wp-content/"));
            }
            else if (route.StartsWith("GET /wp-content/uploads/") && File.Exists(file))
            {
                Send(response, 200, File.ReadAllBytes(file));
            }
            else
            {
                Send(response, 404, "{\"code\":\"rest_no_route\"}");
            }
        }

        static void Send(HttpListenerResponse response, int status, string json)
        {
            response.ContentType = "application/json";
            Send(response, status, Encoding.UTF8.GetBytes(json));
        }

        static void Send(HttpListenerResponse response, int status, byte[] body)
        {
            response.StatusCode = status;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
