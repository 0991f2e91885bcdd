namespace com.bribevex.Common
{
    /// <summary>
    /// The running time of the game in seconds, counted from the frame time that Tick receives.
    /// </summary>
    public class TimerTimeManager
    {
        public double RunTimeInSeconds { get; private set; }

        public void Tick(float deltaTimeInSecond)
        {
            RunTimeInSeconds += deltaTimeInSecond;
        }
    }
}
