/*
 * Checks library pieces outside the connector, each in isolation. It covers the grid editing
 * control, JSON defaults of StrategyAmountSetting, MSG.DeepClone, the reflection helpers and the
 * licence providers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BravaTro.ExternalVariables;
using Newtonsoft.Json;
using QUATEZO.Forms;
using Xunit;

namespace BravaTro.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Has one field and one property, so ToDictionary is shown to collect both kinds of
        /// member.
        /// </summary>
        public class Tick
        {
            public string Symbol = "EURUSD";
            public double Bid { get; set; }
        }

        /// <summary>
        /// Needs a display: under Xvfb in CI.
        /// </summary>
        [Fact]
        public void EditingControlRoundTripsEachTypeItEdits()
        {
            using (var grid = new DataGridView())
            using (var editor = new DynamicGridViewEditingControl { EditingControlDataGridView = grid })
            {
                int changes = 0;
                // Counts ValueChanged events so the test can show that setting Value raises them.
                editor.ValueChanged += (sender, e) => changes++;
                // Each value is of a different type the editor supports, and each must read back
                // equal after being set.
                var values = new object[] { true, 42, 1.25, "text", new DateTime(2026, 12, 1, 10, 30, 0), Color.Red };
                foreach (var value in values)
                {
                    editor.Value = value;
                    Assert.Equal(value, editor.Value);
                }
                Assert.True(changes > 0);
                Assert.True(editor.EditingControlValueChanged);
                // A long is not among the supported types, so setting one throws.
                Assert.ThrowsAny<Exception>(() => editor.Value = 1L);
            }
        }

        [Fact]
        public void StrategyAmountSettingGetsItsDefaults()
        {
            // Fields absent from the JSON keep their defaults, Forward and ProAmount.
            var setting = JsonConvert.DeserializeObject<StrategyAmountSetting>("{\"amount\": 2.5}");
            Assert.Equal(2.5f, setting.amount);
            Assert.Equal(StrategyDirection.Forward, setting.direction);
            Assert.Equal(StrategyMode.ProAmount, setting.mode);
            // Enums bind from plain numbers: -1 gives Reverse and 2 gives FixedLotSize.
            setting = JsonConvert.DeserializeObject<StrategyAmountSetting>("{\"direction\": -1, \"mode\": 2}");
            Assert.Equal(StrategyDirection.Reverse, setting.direction);
            Assert.Equal(StrategyMode.FixedLotSize, setting.mode);
        }

        [Fact]
        public void DeepCloneSharesNoDictionary()
        {
            var msg = new MSG
            {
                Event = "tick",
                Data = new Dictionary<string, string> { { "bid", "1.05" } },
                List = new List<Dictionary<string, string>> { new Dictionary<string, string> { { "id", "1" } } }
            };
            var clone = msg.DeepClone();
            // Editing the clone's dictionaries, including those inside List, must leave the
            // original's values intact.
            clone.Data["bid"] = "1.06";
            clone.List[0]["id"] = "2";
            Assert.Equal("tick", clone.Event);
            Assert.Equal("1.05", msg.Data["bid"]);
            Assert.Equal("1", msg.List[0]["id"]);
            // A MSG whose collections are unset makes DeepClone throw.
            Assert.ThrowsAny<Exception>(() => new MSG().DeepClone());
        }

        [Fact]
        public void HelpersReadPropertiesAndFields()
        {
            var msg = new MSG { Event = "tick" };
            // The property name matches regardless of case, a null object gives null and an
            // unknown name throws.
            Assert.Equal("tick", Helpers.GetPropertyValue(msg, "EVENT"));
            Assert.Null(Helpers.GetPropertyValue(null, "Event"));
            Assert.ThrowsAny<Exception>(() => Helpers.GetPropertyValue(msg, "Missing"));
            var values = Helpers.ToDictionary(new Tick { Bid = 1.05 });
            Assert.Equal(2, values.Count);
            Assert.Equal("EURUSD", values["Symbol"]);
            Assert.Equal(1.05, values["Bid"]);
        }

        [Fact]
        public void LicenceProvidersAnswerTheTrialLicence()
        {
            var providers = new System.ComponentModel.LicenseProvider[] { new LicenseProvider(), new LicProvider.LicenseProvider() };
            foreach (var provider in providers)
            {
                // Both providers give a licence with a null key, whether the context is an
                // assembly or an arbitrary object.
                Assert.Null(provider.GetLicense(null, typeof(MqlApi), typeof(LibraryTests).Assembly, false).LicenseKey);
                Assert.Null(provider.GetLicense(null, typeof(MqlApi), "not an assembly", false).LicenseKey);
            }
        }
    }
}
