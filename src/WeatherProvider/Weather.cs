namespace WeatherProvider
{
    /// <summary>
    /// The weather at one place, as the weather service gives it.
    /// </summary>
    public class Weather
    {
        public string locationName;
        /// <summary>
        /// The state that WeatherPic shows, 1 to 44 as its m_weather_NN.png pictures are numbered.
        /// 33 and 34 are a clear night.
        /// </summary>
        public int icon;
    }
}
