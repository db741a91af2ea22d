/*
 * Drives the native connector entry points the way the terminal would, with BarsExpert from the
 * TestExperts assembly as the loaded program. Init registers a program id, and Wrapper looks up
 * the per-program service object that the command functions need. Next polls that wrapper for the
 * expert's outgoing command. Each test then answers those commands or sets extern variables
 * through the typed functions and checks the numeric status codes. PayloadsRoundTrip checks how
 * dates, colours and booleans are packed into raw values and read back.
 */
using System;
using System.Drawing;
using Xunit;

namespace BravaTro.Tests
{
    /// <summary>
    /// The test calls the connector's functions by program id, as the terminal does.
    /// </summary>
    public unsafe class ConnectorTests
    {
        /// <summary>
        /// Registers the class and returns a new id, also checking that a second Init on the same
        /// id is refused with -1 rather than loading the class again.
        /// </summary>
        private static int Init(string className)
        {
            int programId = Module1.mql4net_GenerateProgramId();
            // fixed pins both strings so the connector gets stable char pointers for the duration
            // of the calls.
            fixed (char* name = className, assembly = "TestExperts")
            {
                Assert.Equal(0, Module1.mql4net_Init(programId, name, assembly));
                Assert.Equal(-1, Module1.mql4net_Init(programId, name, assembly));
            }
            return programId;
        }

        /// <summary>
        /// Returns null once the id has been released by Deinit.
        /// </summary>
        private static ConnectorServiceWrapper* Wrapper(int programId)
        {
            return ServicesRepository.Instance().Find(programId);
        }

        /// <summary>
        /// Peeks up to 30 times with no wait between tries, so a command must already be queued or
        /// appear almost at once, otherwise the TimeoutException fails the test.
        /// </summary>
        private static Command Next(int programId)
        {
            for (int i = 0; i < 30; i++)
            {
                if (Module1.mql4net_PeekNextCommandTypeId(Wrapper(programId)) != 0)
                {
                    return Module1.mql4net_ReadCommand(Wrapper(programId));
                }
            }
            throw new TimeoutException("No command came.");
        }

        [Fact]
        public void InitRegistersTheProgramAndDeinitReleasesIt()
        {
            int programId = Init("TestExperts.BarsExpert");
            Assert.True(Wrapper(programId) != null);
            Assert.Equal(0, Module1.mql4net_Deinit(programId));
            Assert.True(Wrapper(programId) == null);
            // Releasing an id that is already gone still returns 0.
            Assert.Equal(0, Module1.mql4net_Deinit(programId));
        }

        [Fact]
        public void CommandsAreAnsweredThroughTheTypedFunctions()
        {
            int programId = Init("TestExperts.BarsExpert");
            // BarsExpert.start asks for Bars, and answering 3 makes it return 3 + Shift 1 + 2^3 =
            // 12, which arrives as the parameter of the next command.
            Module1.mql4net_OnStart(Wrapper(programId));
            var command = Next(programId);
            Assert.Equal(CommandTypeId.Bars, command.TypeId);
            Assert.Equal(0, Module1.mql4net_PostCommandResultI(programId, command.Id.id, 3));
            Assert.Equal(new object[] { 12 }, Next(programId).Parameters);
            // deinit asks for Symbol, and the answer "EURUSD" gives StringLen 6.
            Module1.mql4net_OnDeinit(Wrapper(programId));
            command = Next(programId);
            Assert.Equal(CommandTypeId.Symbol, command.TypeId);
            fixed (char* symbol = "EURUSD")
            {
                Assert.Equal(0, Module1.mql4net_PostCommandResultS(programId, command.Id.id, symbol));
            }
            Assert.Equal(new object[] { 6 }, Next(programId).Parameters);
            Module1.mql4net_Deinit(programId);
        }

        [Fact]
        public void ExternVariablesAreSetAndReadThroughTheTypedFunctions()
        {
            int programId = Init("TestExperts.BarsExpert");
            int shift;
            var buffer = new char[4];
            fixed (char* name = "Shift", note = "Note", hello = "hello", bufferPtr = buffer)
            {
                Assert.Equal(0, Module1.mql4net_SetPropertyI(programId, name, 7));
                Assert.Equal(0, Module1.mql4net_GetPropertyI(programId, name, &shift));
                Assert.Equal(0, Module1.mql4net_SetPropertyS(programId, note, hello));
                // The target buffer holds only 4 chars, so "hello" is cut to "hel" plus a
                // terminating zero.
                var text = new TMqlStringObjectTag { size = buffer.Length, buffer = bufferPtr };
                Assert.Equal(0, Module1.mql4net_GetPropertyS(programId, note, &text));
                // Setting a double on the int variable Shift returns -10, which is distinct from
                // the -1 for an unknown program.
                Assert.Equal(-10, Module1.mql4net_SetPropertyD(programId, name, 1.5));
            }
            Assert.Equal(7, shift);
            Assert.Equal("hel\0", new string(buffer));
            Module1.mql4net_Deinit(programId);
        }

        [Fact]
        public void UnknownProgramIdIsRefused()
        {
            int value;
            fixed (char* name = "Shift")
            {
                // Id -5 was never generated, so every typed function rejects it with -1 before
                // touching a variable or command.
                Assert.Equal(-1, Module1.mql4net_PostCommandResultD(-5, 1, 1.0));
                Assert.Equal(-1, Module1.mql4net_SetPropertyI(-5, name, 1));
                Assert.Equal(-1, Module1.mql4net_GetPropertyI(-5, name, &value));
            }
        }

        [Fact]
        public void PayloadsRoundTrip()
        {
            long seconds;
            var time = new DateTime(1970, 1, 2, 0, 0, 30);
            // A date is stored as seconds since 1970: one day plus 30 s gives 86430, and
            // DateTime.MinValue also round-trips.
            Module1.PayloadToObjectDateTime(&seconds, time);
            Assert.Equal(86430, seconds);
            Assert.Equal(time, Module1.mql4net_PayloadToDateTimeManaged(seconds));
            Module1.PayloadToObjectDateTime(&seconds, DateTime.MinValue);
            Assert.Equal(DateTime.MinValue, Module1.mql4net_PayloadToDateTimeManaged(seconds));
            uint color;
            // The colour is packed with red in the low byte: R 10 = 0x0A, G 20 = 0x14, B 30 = 0x1E
            // gives 0x1E140A, and Color.Empty comes back unchanged.
            Module1.PayloadToObjectColor(&color, Color.FromArgb(10, 20, 30));
            Assert.Equal(0x1E140Au, color);
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), ((Color)Module1.mql4net_PayloadToColorManaged(color)).ToArgb());
            Module1.PayloadToObjectColor(&color, Color.Empty);
            Assert.Equal(Color.Empty, Module1.mql4net_PayloadToColorManaged(color));
            byte flag;
            Module1.PayloadToObjectBool(&flag, true);
            Assert.Equal(1, flag);
            // Any nonzero byte reads as true, not just 1.
            Assert.Equal(true, Module1.mql4net_PayloadToBoolUnmanaged(2));
            Assert.Equal(false, Module1.mql4net_PayloadToBoolUnmanaged(0));
        }
    }
}
