using System;

namespace BravaTro.Events
{
    /// <summary>
    /// The event handler for the custom indicator's Calculate method.
    /// </summary>
    internal interface ICalculateEventHandler
    {
        /// <summary>
        /// The event handler for the custom indicator's Calculate method.
        /// </summary>
        int OnCalculate(int rates_total, int prev_calculated, DateTime[] time, double[] open, double[] high, double[] low, double[] close, long[] tick_volume, long[] volume, int[] spread);
    }
}
