namespace BravaTro.Events
{
    /// <summary>
    /// The event handler for OnTester method
    /// </summary>
    public interface ITesterEventHandler
    {
        /// <summary>
        /// The event handler for OnTester method
        /// </summary>
        double OnTester();
    }
}
