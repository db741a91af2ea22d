/*
 * Exercises MqlApi in two ways. Terminal-backed members are run through a recording
 * CommandExecutor that stores each command and answers with preset values. Members computed
 * locally (maths, strings, time, arrays) are called on a plain MqlApi with no executor set.
 * Because xUnit builds a new class instance per test, the recorded list and preset answers never
 * leak between tests. Assertions pin the exact command type and parameter list each call produces,
 * including defaults that overloads fill in and values converted to the forms the terminal takes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using BravaTro.Arrays;
using Xunit;

namespace BravaTro.Tests
{
    public class MqlApiTests
    {
        /// <summary>
        /// Every command the API issued in the current test, in order.
        /// </summary>
        private readonly List<Command> _sent = new List<Command>();
        /// <summary>
        /// Return value handed back for every command until the test changes it.
        /// </summary>
        private object _answer;
        /// <summary>
        /// Out-parameter values returned with each result, copied by the API into its out
        /// arguments.
        /// </summary>
        private object[] _outParameters;

        private MqlApi Api()
        {
            var api = new MqlApi();
            // Replaces the terminal with a recorder, and gives each result the id equal to the
            // number of commands sent so far.
            api.CommandExecutor = (typeId, parameters) =>
            {
                _sent.Add(new Command(typeId, parameters));
                return new CommandResult(new Command.IdType(_sent.Count), _answer, _outParameters);
            };
            return api;
        }

        /// <summary>
        /// Checks only the most recent command, so each assertion must follow the call it
        /// describes.
        /// </summary>
        private void AssertSent(CommandTypeId typeId, params object[] parameters)
        {
            Assert.Equal(typeId, _sent[_sent.Count - 1].TypeId);
            Assert.Equal(parameters, _sent[_sent.Count - 1].Parameters);
        }

        [Fact]
        public void MarkedMemberSendsItsCommandAndReturnsTheAnswer()
        {
            var api = Api();
            var expiration = new DateTime(2026, 12, 1, 10, 0, 0);
            _answer = 42;
            Assert.Equal(42, api.OrderSend("EURUSD", 0, 0.1, 1.1, 3, 1.0, 1.2, "c", 7, expiration, Color.Red));
            // Every argument, including date and colour, is forwarded unchanged in declaration
            // order.
            AssertSent(CommandTypeId.OrderSend, "EURUSD", 0, 0.1, 1.1, 3, 1.0, 1.2, "c", 7, expiration, Color.Red);
            _answer = 1.25;
            Assert.Equal(1.25, api.Ask);
            AssertSent(CommandTypeId.Ask);
        }

        [Fact]
        public void OutParametersComeBackInTheResult()
        {
            var api = Api();
            var times = new[] { new DateTime(2026, 12, 1), new DateTime(2026, 12, 2) };
            _answer = 2;
            _outParameters = new object[] { times };
            DateTime[] series;
            // The array comes back through the out parameter and not through the return value.
            Assert.Equal(2, api.ArrayCopySeries(out series, 5, "EURUSD", 60));
            AssertSent(CommandTypeId.ArrayCopySeriesT, 5, "EURUSD", 60);
            Assert.Equal(times, series);
            var rates = new double[1, 6];
            _outParameters = new object[] { rates };
            double[,] copied;
            api.ArrayCopyRates(out copied);
            // Only null and 0 are sent, and the out argument receives the very array instance from
            // the result rather than a copy.
            AssertSent(CommandTypeId.ArrayCopyRates, null, 0);
            Assert.Same(rates, copied);
        }

        [Fact]
        public void OverloadsForwardWithMql4Defaults()
        {
            var api = Api();
            _answer = 1;
            api.OrderSend("EURUSD", 1, 0.2, 1.1, 3, 0, 0);
            // The short OrderSend fills comment null, magic 0, expiration DateTime.MinValue and
            // colour Empty.
            AssertSent(CommandTypeId.OrderSend, "EURUSD", 1, 0.2, 1.1, 3, 0.0, 0.0, null, 0, DateTime.MinValue, Color.Empty);
            api.FileOpen("data.csv", 2);
            // The default delimiter ';' is sent as its int code.
            AssertSent(CommandTypeId.FileOpen, "data.csv", 2, (int)';');
            api.iHighest("EURUSD", 60, 2);
            AssertSent(CommandTypeId.iHighest, "EURUSD", 60, 2, 0, 0);
            _answer = 0.5;
            api.iCustom("EURUSD", 60, "Ind", true, 0, 1);
            // A bool indicator parameter is sent as the integer 1.
            AssertSent(CommandTypeId.iCustomWithIntegerParameter, "EURUSD", 60, "Ind", 1, 0, 1);
            api.iCustom("EURUSD", 60, "Ind", Color.FromArgb(1, 2, 3), 0, 1);
            // A colour parameter is packed with red in the low byte: R 1, G 2, B 3 gives 0x030201.
            AssertSent(CommandTypeId.iCustomWithIntegerParameter, "EURUSD", 60, "Ind", 0x030201, 0, 1);
            _answer = true;
            api.ObjectSet("line", 0, new DateTime(1970, 1, 2));
            // A date value becomes seconds since 1970 as a double, one day = 86400.0.
            AssertSent(CommandTypeId.ObjectSet, "line", 0, 86400.0);
            api.WindowScreenShot("shot.gif", 640, 480);
            AssertSent(CommandTypeId.WindowScreenShot, "shot.gif", 640, 480, -1, -1, -1);
            _answer = 0;
            api.FileWriteArray(1, new[] { true, false }, 0, 2);
            // bools are written as an int array of 1 and 0.
            AssertSent(CommandTypeId.FileWriteArrayOfInteger, 1, new[] { 1, 0 }, 0, 2);
            api.Print("bid ", 1.5, " ", true, " ", new DateTime(2026, 12, 1, 10, 30, 15));
            // Print joins its arguments into one string, with bool as "true" and a date as
            // yyyy.MM.dd HH:mm:ss.
            AssertSent(CommandTypeId.Print, "bid 1.5 true 2026.12.01 10:30:15");
            api.Print(Color.Red, " ", Color.FromArgb(1, 2, 3));
            // A named colour prints as its clr name and an unnamed one as "r,g,b".
            AssertSent(CommandTypeId.Print, "clrRed 1,2,3");
        }

        [Fact]
        public void SeriesArraysAskTheTerminal()
        {
            var api = Api();
            _answer = 1.05;
            Assert.Equal(1.05, api.Close[2]);
            // Indexing a series sends the series id (3 for Close) and the index, then returns the
            // terminal's answer.
            AssertSent(CommandTypeId.ArrayIndexer, 3, 2);
            _answer = 7;
            Assert.Equal(7, api.Time.Length);
            // Length of Time is also asked of the terminal, with id 5.
            AssertSent(CommandTypeId.ArraySize, 5);
            Assert.Equal(7, api.ArrayMaximum(api.High, 0, 1));
            AssertSent(CommandTypeId.ArrayMaximum, 2, 0, 1);
            // This needs no command answer, because the series flag is known locally.
            Assert.True(api.ArrayIsSeries(api.Low));
        }

        [Fact]
        public void MathAndConversionsFollowMql4()
        {
            var api = new MqlApi();
            // Halves round away from zero in both directions.
            Assert.Equal(3, api.MathRound(2.5));
            Assert.Equal(-3, api.MathRound(-2.5));
            Assert.Equal(1.2346, api.NormalizeDouble(1.23456, 4));
            // The result keeps the dividend's sign: -7 mod 3 = -1.
            Assert.Equal(-1, api.MathMod(-7, 3));
            Assert.False(api.MathIsValidNumber(double.NaN));
            Assert.Equal("3.14", api.DoubleToStr(3.14159, 2));
            // Negative digits switch to scientific notation with 2 digits after the point.
            Assert.Equal("1.23E+003", api.DoubleToStr(1234.5, -2));
            Assert.Equal(1.5, api.StrToDouble("1.5 lots"));
            // Only a leading number is parsed, and text with none gives 0.
            Assert.Equal(0, api.StrToDouble("lots"));
            Assert.Equal(-42, api.StrToInteger(" -42x"));
            Assert.Equal("00042", api.IntegerToString(42, 5, '0'));
            // The result is 8 uppercase digits, zero-padded.
            Assert.Equal("000000FF", api.IntegerToHexString(255));
            // Alpha 128 becomes the top byte 0x80, above R 1, G 2, B 3.
            Assert.Equal(0x80010203u, api.ColorToARGB(Color.FromArgb(1, 2, 3), 128));
            Assert.Equal("255,0,0", api.ColorToString(Color.FromArgb(255, 0, 0)));
            Assert.Equal("clrRed", api.ColorToString(Color.Red, true));
            Assert.Equal("clrLime", api.ColorToString(api.RGB(0, 255, 0), true));
            Assert.Equal("clrMagenta", api.ColorToString(api.RGB(255, 0, 255), true));
            // A system colour has no clr name, so asking for the name gives the same "r,g,b" text.
            Assert.Equal(api.ColorToString(SystemColors.Control), api.ColorToString(SystemColors.Control, true));
            Assert.Equal(Color.FromArgb(0, 128, 255), api.StringToColor("0,128,255"));
            Assert.Equal(Color.Red, api.StringToColor("clrRed"));
            // The comparison tolerates the rounding error in 0.1 + 0.2.
            Assert.True(api.CompareDoubles(0.1 + 0.2, 0.3));
            Assert.Equal("not enough money", api.ErrorDescription(134));
            // A code with no description falls back to "unknown error".
            Assert.Equal("unknown error", api.ErrorDescription(12345));
        }

        [Fact]
        public void StringsFollowMql4()
        {
            var api = new MqlApi();
            Assert.Equal(-1, api.StringFind("abc", "x"));
            // The search starts at index 1 but the found position counts from the start of the
            // string.
            Assert.Equal(2, api.StringFind("abcabc", "c", 1));
            Assert.Equal("cdef", api.StringSubstr("abcdef", 2));
            // A length past the end is clamped, and a start past the end gives "".
            Assert.Equal("bc", api.StringSubstr("abc", 1, 10));
            Assert.Equal("", api.StringSubstr("abc", 5));
            // Setting at position equal to the length appends the char.
            Assert.Equal("abcd", api.StringSetChar("abc", 3, 'd'));
            string text = "a-b-c";
            Assert.Equal(2, api.StringReplace(ref text, "-", "+"));
            Assert.Equal("a+b+c", text);
            // Writing '\0' truncates the string at that position, and an index past the end
            // returns false.
            Assert.True(api.StringSetCharacter(ref text, 1, '\0'));
            Assert.Equal("a", text);
            Assert.False(api.StringSetCharacter(ref text, 5, 'x'));
            string[] parts;
            Assert.Equal(3, api.StringSplit("1;2;3", ';', out parts));
            Assert.Equal(0, api.StringCompare("ABC", "abc", false));
            // The comparison is case-sensitive by default, and uppercase "A" ranks after "a".
            Assert.Equal(1, api.StringCompare("A", "a"));
            Assert.Equal(-1, api.StringCompare("Apple", "home"));
            byte[] bytes = new byte[1];
            // With count -1 the whole string plus a terminating zero is copied as UTF-8 (code page
            // 65001), growing the 1-byte array to 4.
            Assert.Equal(4, api.StringToCharArray("abc", ref bytes, 0, -1, 65001));
            Assert.Equal(new byte[] { 97, 98, 99, 0 }, bytes);
            // Reading stops at the first zero byte.
            Assert.Equal("ab", api.CharArrayToString(new byte[] { 97, 98, 0, 99 }));
            char[] chars = null;
            // The null array is created with "xy" at indices 1 and 2, and index 0 stays zero, so
            // reading from 0 gives "" while reading from 1 gives "xy".
            Assert.Equal(2, api.StringToShortArray("xyz", ref chars, 1, 2));
            Assert.Equal("", api.ShortArrayToString(chars));
            Assert.Equal("xy", api.ShortArrayToString(chars, 1));
            string init;
            api.StringInit(out init, 3, '*');
            Assert.Equal("***", init);
        }

        [Fact]
        public void TimeFollowsMql4()
        {
            var api = new MqlApi();
            var time = new DateTime(2026, 12, 6, 9, 5, 7);
            Assert.Equal("2026.12.06 09:05", api.TimeToStr(time));
            // Modes 4 and 1 give time with seconds and date only, and the default gives date with
            // minutes.
            Assert.Equal("09:05:07", api.TimeToStr(time, 4));
            Assert.Equal("2026.12.06", api.TimeToStr(time, 1));
            Assert.Equal(new DateTime(2026, 12, 1, 10, 30, 0), api.StrToTime("2026.12.01 10:30"));
            // Single-digit month and hour are accepted.
            Assert.Equal(new DateTime(2003, 8, 12, 17, 35, 0), api.StrToTime("2003.8.12 17:35"));
            Assert.Equal(new DateTime(2003, 8, 12), api.StrToTime("2003.8.12"));
            Assert.Equal(new DateTime(2020, 3, 4, 5, 6, 0), api.StrToTime("2020.03.04 5:06"));
            // A time alone is taken as today at that time, and unparsable text gives
            // DateTime.MinValue.
            Assert.Equal(DateTime.Today.AddHours(10).AddMinutes(30), api.StrToTime("10:30"));
            Assert.Equal(DateTime.MinValue, api.StrToTime("junk"));
            // A Sunday yields 0, and day of year counts from 1.
            Assert.Equal(0, api.TimeDayOfWeek(time));
            Assert.Equal(1, api.TimeDayOfYear(new DateTime(2026, 1, 1)));
        }

        [Fact]
        public void ArraysFollowMql4()
        {
            var api = new MqlApi();
            var sorted = new[] { 1.0, 2.0, 4.0, 8.0 };
            Assert.Equal(2, api.ArrayBsearch(sorted, 4.0));
            // A missing value gives the index of the nearest lower element, so 4.9 finds 4.0 at 2.
            Assert.Equal(2, api.ArrayBsearch(sorted, 4.9));
            Assert.Equal(1, api.ArrayBsearch(new[] { 8.0, 4.0, 2.0, 1.0 }, 4.0, 0, 0, 1));
            // Count 0 from start 2 scans only 3.0 and 4.0, so the maximum is at 3, while count 2
            // from start 0 finds the minimum 1.0 at 1.
            Assert.Equal(3, api.ArrayMaximum(new[] { 5.0, 1.0, 3.0, 4.0 }, 0, 2));
            Assert.Equal(1, api.ArrayMinimum(new[] { 5.0, 1.0, 3.0, 4.0 }, 2, 0));
            var small = new double[2];
            // A plain array cannot grow, so copying 4 elements into 2 throws, while copying from
            // source index 2 fits exactly.
            Assert.ThrowsAny<Exception>(() => api.ArrayCopy(small, sorted));
            Assert.Equal(2, api.ArrayCopy(small, sorted, 0, 2));
            Assert.Equal(new[] { 4.0, 8.0 }, small);
            var growing = new CSharpMqlArray<double>(new double[1]);
            // Copying 4 elements at target index 1 grows the wrapped array from 1 to 5.
            Assert.Equal(4, api.ArrayCopy(growing, new CSharpMqlArray<double>(sorted), 1));
            Assert.Equal(5, api.ArraySize(growing));
            var unsorted = new[] { 3, 1, 2, 9 };
            // Only the first three elements are sorted, descending, and 9 stays in place.
            api.ArraySort(unsorted, 3, 0, 1);
            Assert.Equal(new[] { 3, 2, 1, 9 }, unsorted);
            var grid = new int[2, 3];
            // Returns 6, the total element count across both dimensions.
            Assert.Equal(6, api.ArrayInitialize(grid, 7));
            Assert.Equal(7, grid[1, 2]);
            // Returns false, and afterwards index 0 reads the last element, 8.0, of 0, 1, 2, 4, 8.
            Assert.False(api.ArraySetAsSeries(growing, true));
            Assert.Equal(8.0, growing[0]);
            Assert.Equal(-1, api.ArrayCompare(new[] { 1, 2 }, new[] { 1, 3 }));
            Assert.Equal(1, api.ArrayCompare(new[] { 1, 2, 0 }, new[] { 1, 2 }));
            // -1 and 1 order by element or length, while -2 marks arrays whose element types
            // differ.
            Assert.Equal(-2, api.ArrayCompare(new[] { 1 }, new[] { 1.0 }));
            Assert.Equal(3, api.ArrayResize(growing, 3));
            // A wrapper over null can still be resized.
            Assert.Equal(2, api.ArrayResize(new CSharpMqlArray<double>(null), 2));
            // The array is pinned so its address stays valid while MqlPtrArray reads it as 2×3,
            // yielding 0 to 5 in order, and it is freed in finally even if the assertion fails.
            var cells = GCHandle.Alloc(new[] { 0, 1, 2, 3, 4, 5 }, GCHandleType.Pinned);
            try
            {
                Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, new MqlPtrArray<int>(cells.AddrOfPinnedObject(), new[] { 2, 3 }));
            }
            finally
            {
                cells.Free();
            }
        }
    }
}
