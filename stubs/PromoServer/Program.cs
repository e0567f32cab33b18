// Stand-in for the game's promo server (a game's server is not rebuilt): answers the game's
// "ActivateCode" request from a plain codes file. Listens on 127.0.0.1 at the port it is given.
//   dotnet run --project stubs/PromoServer -- PORT [CODES_FILE]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace PromoServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var codes = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "codes.txt");
            var listener = Start(int.Parse(args[0]), codes);
            Console.WriteLine("promo server on " + listener.Prefixes.First() + ", codes from " + codes);
            Console.ReadLine();
            listener.Stop();
        }

        /// <summary>Serves in the background until the listener is stopped.</summary>
        public static HttpListener Start(int port, string codesFile)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, Tuple.Create(listener, codesFile));
            return listener;
        }

        static void OnRequest(IAsyncResult result)
        {
            var state = (Tuple<HttpListener, string>)result.AsyncState;
            HttpListenerContext context;
            try
            {
                context = state.Item1.EndGetContext(result);
                state.Item1.BeginGetContext(OnRequest, state);
            }
            catch (Exception)
            {
                return; // stopped
            }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream))
                body = reader.ReadToEnd();
            var promo = WebUtility.UrlDecode(body.Split('&').Select(f => f.Split('=')).Where(f => f[0] == "promo").Select(f => f[1]).FirstOrDefault() ?? string.Empty);
            var code = context.Request.Url.AbsolutePath == "/ActivateCode"
                ? File.ReadAllLines(state.Item2).Select(l => l.Split(' ')).FirstOrDefault(l => l.Length == 3 && l[0] == promo)
                : null;
            context.Response.StatusCode = code == null ? 404 : 200;
            var reply = code == null ? "{\"error\": \"not found\"}" : "{\"promo\": \"" + code[0] + "\", \"type\": " + int.Parse(code[1]) + ", \"value\": " + int.Parse(code[2]) + "}";
            var bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
