namespace WeatherProvider
{
    /// <summary>
    /// A place that the weather service knows, as a search gives it.
    /// </summary>
    public class Location
    {
        public string City;
        /// <summary>
        /// The service's code for the place, kept in Settings.locationcode.
        /// </summary>
        public string Code;
    }
}
