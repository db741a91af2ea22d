/*
 * Makes two separate checks in one run. A StrategyAmountSetting read from JSON is printed field by
 * field. An MSG with nested dictionaries is cloned with DeepClone and the clone is changed, then
 * both are printed along with reference checks that show which parts the clone shares with the
 * original.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using QUATEZO.Forms;

namespace StrategySettings
{
    /// <summary>
    /// Reads a StrategyAmountSetting from a JSON file (setting.json when none is given) and
    /// deep-clones an MSG.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // A relative path such as setting.json is resolved against the working directory.
            var json = File.ReadAllText(args.Length > 0 ? args[0] : "setting.json");
            var setting = JsonConvert.DeserializeObject<StrategyAmountSetting>(json);
            Console.WriteLine("{0} -> amount {1}, direction {2}, mode {3}", json.Trim(), setting.amount, setting.direction, setting.mode);

            var msg = new MSG
            {
                Event = "order",
                Data = new Dictionary<string, string> { { "symbol", "EURUSD" } },
                List = new List<Dictionary<string, string>> { new Dictionary<string, string> { { "lots", "0.1" } } }
            };
            var clone = msg.DeepClone();
            // Only the clone is changed, so any change that shows in the original's line comes
            // from a part both share.
            clone.Data["symbol"] = "GBPUSD";
            clone.List[0]["lots"] = "0.2";
            Console.WriteLine("original: {0} {1} {2}", msg.Event, msg.Data["symbol"], msg.List[0]["lots"]);
            Console.WriteLine("clone:    {0} {1} {2}", clone.Event, clone.Data["symbol"], clone.List[0]["lots"]);
            Console.WriteLine("shared Data: {0}, shared List: {1}, shared List[0]: {2}", ReferenceEquals(msg.Data, clone.Data),
                ReferenceEquals(msg.List, clone.List), ReferenceEquals(msg.List[0], clone.List[0]));
        }
    }
}
