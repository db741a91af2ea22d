/*
 * Holds an amount with a direction and a mode; when the JSON omits either of those two,
 * Newtonsoft.Json fills in Forward and ProAmount.
 */
using Newtonsoft.Json;

namespace QUATEZO.Forms
{
    public class StrategyAmountSetting
    {
        public float amount { get; set; }

        /// <summary>
        /// The default applies only to JSON deserialization; an object built with new gets
        /// direction 0, which names no member.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [System.ComponentModel.DefaultValue(StrategyDirection.Forward)]
        public StrategyDirection direction { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [System.ComponentModel.DefaultValue(StrategyMode.ProAmount)]
        public StrategyMode mode { get; set; }
    }

    public enum StrategyDirection
    {
        Reverse = -1,
        Forward = 1
    }

    public enum StrategyMode
    {
        ProMoney = 0,
        ProAmount = 1,
        FixedLotSize = 2
    }
}
