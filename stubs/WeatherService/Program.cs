// A stand-in for the weather service that the widget's WeatherProvider.Provider asks, which can't
// be had here. It answers from places.xml beside it:
//   GET /locations?query=<text>  <locations><location city=".." code=".."/>...</locations>, every
//                                place whose city contains the text, case ignored
//   GET /weather?code=<code>     <weather city=".." icon=".."/>, or 404 for an unknown code
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace WeatherService
{
    public static class Program
    {
        /// <summary>
        /// The port is the first argument, 8080 by default.
        /// </summary>
        public static void Main(string[] args)
        {
            HttpListener listener = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
            Console.WriteLine("Weather service at " + listener.Prefixes.First() + ", Enter stops it.");
            Console.ReadLine();
            listener.Stop();
        }

        /// <summary>
        /// Answers on http://localhost:port/ on a thread of its own until the listener is stopped.
        /// </summary>
        public static HttpListener Start(int port)
        {
            XElement places = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "places.xml"));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        // Stop ends the wait with an exception.
                        return;
                    }
                    Answer(context, places);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context, XElement places)
        {
            XElement answer = null;
            string path = context.Request.Url.AbsolutePath;
            if (path == "/locations")
            {
                string query = context.Request.QueryString["query"] ?? "";
                answer = new XElement("locations", places.Elements("place")
                    .Where(place => ((string)place.Attribute("city")).IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(place => new XElement("location", place.Attribute("city"), place.Attribute("code"))));
            }
            else if (path == "/weather")
            {
                XElement place = places.Elements("place").FirstOrDefault(p => (string)p.Attribute("code") == context.Request.QueryString["code"]);
                if (place != null) answer = new XElement("weather", place.Attribute("city"), place.Attribute("icon"));
            }

            if (answer == null)
            {
                context.Response.StatusCode = 404;
            }
            else
            {
                byte[] body = Encoding.UTF8.GetBytes(answer.ToString());
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }
    }
}
