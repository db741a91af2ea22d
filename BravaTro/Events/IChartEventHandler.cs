namespace BravaTro.Events
{
    /// <summary>
    /// The event handler for OnChartEvent method
    /// </summary>
    public interface IChartEventHandler
    {
        /// <summary>
        /// The event handler for OnChartEvent method
        /// </summary>
        /// <param name="id">event ID</param>
        /// <param name="lparam">long value</param>
        /// <param name="dparam">double value</param>
        /// <param name="sparam">string value</param>
        void OnChartEvent(int id, long lparam, double dparam, string sparam);
    }
}
