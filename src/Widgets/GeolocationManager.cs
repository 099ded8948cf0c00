/*
 * Finds the machine's approximate location with two web requests and publishes it through public
 * static fields. GetUserLocation first downloads the public IP address as plain text. It then puts
 * that address into the lookup query and hands the XML reply to ProcessResponse, which fills City,
 * Region, Latitude and Longitude. Exceptions from the downloads and the parsing are logged through
 * the widget rather than thrown.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using FenleFen.Widgets.WeatherClock;

namespace FenleFen.Widgets
{
    public class GeolocationManager
    {
        private const string ApiUrl = "http://ipinfodb.com/ip_query.php?ip={0}";
        public static string City, Region;
        public static double Longitude, Latitude;
     

		public static void GetUserLocation()
		{
		    var client = new WebClient();
		    var ip = "";

		    try
		    {
		        // The reply body is taken as the address itself and goes into the query unchanged.
		        ip = client.DownloadString("http://whatismyip.org/");
		    }
		    catch (Exception e)
		    {
		        WeatherClockWidget.log(e.Message);
		    }

		    // With no address nothing is looked up, and the static fields keep their previous
		    // values.
		    if (String.IsNullOrEmpty(ip))
		    {
		        return;
		    }

			var url = String.Format(ApiUrl, ip);
			HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            
            try
            {
                string strResp = string.Empty;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;

                using (StreamReader streamIn = new StreamReader(response.GetResponseStream()))
                {
                    strResp = streamIn.ReadToEnd();
                }
                
                ProcessResponse(strResp);
            }
            catch (Exception e)
            {
                WeatherClockWidget.log(e.Message);
            }
            
        }

        private static void ProcessResponse(string strResp)
        {
            StringReader stringReader = new StringReader(strResp);
            // DTDs are skipped and no resolver is set, so the reply cannot make the reader fetch
            // outside resources.
            XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XElement xelem;
            using (XmlReader xmlReader = XmlReader.Create(stringReader, readerSettings))
            {
                xelem = XElement.Load(xmlReader);
            }

            string strStatus = (string)xelem.Element("Status");

            // The comparison ignores case, so "ok" also passes; any other status leaves every
            // field as it was.
            if (String.Compare(strStatus, "OK", true) != 0)
            {
                return;
            }
            
            // The explicit casts below throw if an element is missing. City and Region are already
            // set by then, and the caller's catch logs the error.
            City = (string)xelem.Element("City");
            Region = (string)xelem.Element("RegionName");
            // Rounded to one decimal place, so 47.6062 becomes 47.6.
            Latitude = Math.Round((double)xelem.Element("Latitude"), 1);
            Longitude = Math.Round((double)xelem.Element("Longitude"), 1);
            
        }
    }
}
