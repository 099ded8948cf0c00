using System;
using System.Collections.Generic;
using System.Net;
using System.Xml.Linq;

namespace WeatherProvider
{
    /// <summary>
    /// Asks the weather service at the base URL it is made with, over HTTP GET with XML answers.
    /// </summary>
    public class Provider
    {
        private string url;

        public Provider(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// The places whose name contains the text, in the service's order. Its caller,
        /// Options.GetLocation, runs it on a bare thread with no catch, so a service that can't be
        /// reached or answers an error gives an empty list.
        /// </summary>
        public List<Location> GetLocation(string text)
        {
            List<Location> locations = new List<Location>();
            try
            {
                foreach (XElement location in Get("locations?query=" + Uri.EscapeDataString(text)).Elements("location"))
                {
                    locations.Add(new Location { City = (string)location.Attribute("city"), Code = (string)location.Attribute("code") });
                }
            }
            catch (WebException)
            {
            }
            return locations;
        }

        /// <summary>
        /// An unknown code or a service that can't be reached throws a WebException.
        /// </summary>
        public Weather GetWeather(string code)
        {
            XElement weather = Get("weather?code=" + Uri.EscapeDataString(code));
            return new Weather { locationName = (string)weather.Attribute("city"), icon = (int)weather.Attribute("icon") };
        }

        private XElement Get(string query)
        {
            using (WebClient client = new WebClient())
            {
                return XElement.Parse(client.DownloadString(url + query));
            }
        }
    }
}
