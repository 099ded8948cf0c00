/*
 * Runs each test against its own WeatherService listener on a free loopback port, started in the
 * constructor and stopped in Dispose, with answers drawn from the places.xml that Start loads from
 * the test's base directory.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using WeatherProvider;
using Xunit;

namespace FenleFen.Tests
{
    public class ProviderTests : IDisposable
    {
        private HttpListener service;
        private Provider provider;

        public ProviderTests()
        {
            int port = FreePort();
            service = WeatherService.Program.Start(port);
            provider = new Provider("http://localhost:" + port + "/");
        }

        public void Dispose()
        {
            service.Stop();
        }

        /// <summary>
        /// Binding port 0 makes the operating system pick an unused loopback port, which is then
        /// freed for the caller to bind.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void GetLocationGivesTheMatchingPlacesInOrder()
        {
            // The service matches by substring with case ignored, so "LON" finds both places, in
            // places.xml order.
            var found = provider.GetLocation("LON");
            Assert.Equal(new[] { "London", "Londonderry" }, found.Select(l => l.City));
            Assert.Equal(new[] { "GB-LON", "GB-DRY" }, found.Select(l => l.Code));
            Assert.Empty(provider.GetLocation("Atlantis"));
        }

        [Fact]
        public void GetWeatherGivesThePlaceAndItsIconAndThrowsForAnUnknownCode()
        {
            Weather weather = provider.GetWeather("IS-REY");
            Assert.Equal("Reykjavik", weather.locationName);
            Assert.Equal(33, weather.icon);
            // The service answers 404 for an unknown code, and WebClient raises that as a
            // WebException.
            Assert.Throws<WebException>(() => provider.GetWeather("XX-NONE"));
        }

        [Fact]
        public void GetLocationGivesAnEmptyListWhenTheServiceCantBeReached()
        {
            // Nothing listens on the freed port, so the request fails and GetLocation catches the
            // WebException.
            Assert.Empty(new Provider("http://localhost:" + FreePort() + "/").GetLocation("London"));
        }
    }
}
