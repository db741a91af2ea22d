namespace BravaTro.Events
{
    /// <summary>
    /// The event handler for OnTimer method.
    /// </summary>
    public interface ITimerEventHandler
    {
        /// <summary>
        /// The event handler for OnTimer method.
        /// </summary>
        void OnTimer();
    }
}
