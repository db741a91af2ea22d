/*
 * Runs experts from the TestExperts assembly through IConnectorService as a terminal would: an
 * action is started, each command the expert sends is read with Next and answered with Answer, and
 * the action's end arrives as a ReturnFromExpertAction or ReturnOnExpertsNotFound command. One
 * test checks CommandResultQueue on its own, one runs the service in another AppDomain, and the
 * last reads a config file into ConfigSettings.
 */
using System;
using System.IO;
using BravaTro.ServiceClients;
using Xunit;

namespace BravaTro.Tests
{
    /// <summary>
    /// The test plays the terminal: it runs actions, answers commands and reads the return value.
    /// </summary>
    public class ConnectorServiceTests
    {
        internal static Command Next(IConnectorService service)
        {
            // Tries ReadCommand at most 30 times and takes the first command that is not null; a
            // TimeoutException means none came in those tries.
            for (int i = 0; i < 30; i++)
            {
                var command = service.ReadCommand();
                if (command != null)
                {
                    return command;
                }
            }
            throw new TimeoutException("No command came.");
        }

        internal static void Answer(IConnectorService service, CommandTypeId expected, object returnValue)
        {
            var command = Next(service);
            Assert.Equal(expected, command.TypeId);
            // The result carries the command's own id, which is what ties it to the waiting
            // command, as the CommandResultQueue test shows.
            service.PostCommandResult(new CommandResult(command.Id, returnValue, null));
        }

        private static IConnectorService Construct(string className)
        {
            // DirectServiceClient serves the service in this process, unlike the client in the
            // AppDomainServiceClient test.
            var service = new DirectServiceClient().GetService();
            service.Construct(className, "TestExperts");
            return service;
        }

        [Fact]
        public void ActionRunsWithItsCommandAnswered()
        {
            var service = Construct("TestExperts.BarsExpert");
            service.OnStart();
            // Peeking shows the Bars request without taking it, so Answer can still read it.
            Assert.Equal(CommandTypeId.Bars, service.PeekNextCommandTypeId());
            Answer(service, CommandTypeId.Bars, 100);
            var end = Next(service);
            Assert.Equal(CommandTypeId.ReturnFromExpertAction, end.TypeId);
            // The end command's parameters hold the action's return value; after it the queue is
            // empty, so the peek gives None.
            Assert.Equal(new object[] { 109 }, end.Parameters);
            Assert.Equal(CommandTypeId.None, service.PeekNextCommandTypeId());
        }

        [Fact]
        public void ResultWaitOutlastsAnotherCommandsResult()
        {
            var results = new CommandResultQueue();
            // Get waits for id 1 for up to ten seconds; the result for id 2, posted first, must
            // not end that wait, and the pauses let the wait begin before each post.
            var waiting = System.Threading.Tasks.Task.Run(() => results.Get(new Command.IdType(1), TimeSpan.FromSeconds(10)));
            System.Threading.Thread.Sleep(200);
            results.Post(new CommandResult(new Command.IdType(2), "other", null));
            System.Threading.Thread.Sleep(200);
            results.Post(new CommandResult(new Command.IdType(1), "mine", null));
            Assert.Equal("mine", waiting.Result?.ReturnValue);
        }

        [Fact]
        public void ExternVariableIsSetAndRead()
        {
            var service = Construct("TestExperts.BarsExpert");
            service.SetProperty("Shift", 4);
            service.SetProperty("Note", "hello");
            Assert.Equal(4, service.GetProperty("Shift"));
            Assert.Equal(5, service.GetPropertyStringLength("Note"));
            Assert.Equal(3, service.GetPropertyArrayLength("Levels"));
            service.OnInit();
            // The string parameter's length is known before the command is read, and
            // PeekNextCommand leaves the command queued for Answer.
            Assert.Equal(5, service.NextCommandStringParamLength(0));
            Assert.Equal(new object[] { "hello" }, service.PeekNextCommand().Parameters);
            Answer(service, CommandTypeId.Print, 0);
            Assert.Equal(CommandTypeId.ReturnFromExpertAction, Next(service).TypeId);
        }

        [Fact]
        public void ExpertThatIsNotFoundEndsEachAction()
        {
            var service = Construct("TestExperts.Missing");
            service.SetProperty("Shift", 4);
            // With no expert class a property reads back as null, and both OnInit and OnStart end
            // with ReturnOnExpertsNotFound instead of running.
            Assert.Null(service.GetProperty("Shift"));
            service.OnInit();
            Assert.Equal(CommandTypeId.ReturnOnExpertsNotFound, Next(service).TypeId);
            service.OnStart();
            Assert.Equal(CommandTypeId.ReturnOnExpertsNotFound, Next(service).TypeId);
        }

        [Fact]
        public void ExpertThatThrowsIsLoggedAndItsActionEnds()
        {
            var service = Construct("TestExperts.ThrowingExpert");
            service.OnInit();
            var end = Next(service);
            // The exception does not reach the test: the action still ends normally with no return
            // value, and the message is written to bravatro.log in the shared logs directory.
            Assert.Equal(CommandTypeId.ReturnFromExpertAction, end.TypeId);
            Assert.Empty(end.Parameters);
            var log = File.ReadAllText(Path.Combine(ConfigSettings.SharedSettings.LogsDirPath, "bravatro.log"));
            Assert.Contains("the expert failed", log);
        }

        [Fact]
        public void ExpertOfItsOwnGetsAnApiAndItsHandlersRun()
        {
            var service = Construct("TestExperts.TesterExpert");
            service.OnStart();
            Answer(service, CommandTypeId.AccountBalance, 250.0);
            // The balance is answered as a double and the test expects the int 250 back, so the
            // element types must match as well as the values.
            Assert.Equal(new object[] { 250 }, Next(service).Parameters);
            service.OnTester();
            Assert.Equal(new object[] { 4.0 }, Next(service).Parameters);
            service.OnTimer();
            var end = Next(service);
            Assert.Equal(CommandTypeId.ReturnFromExpertAction, end.TypeId);
            Assert.Empty(end.Parameters);
        }

        [Fact]
        public void AppDomainServiceClientRunsTheExpert()
        {
            // A client is created and disposed before the one that is used, so the test runs after
            // another AppDomain has already been torn down.
            new AppDomainServiceClient().Dispose();
            using (var client = new AppDomainServiceClient())
            {
                var service = client.GetService();
                // The service is a remoting proxy, so its calls cross into the client's AppDomain.
                Assert.True(System.Runtime.Remoting.RemotingServices.IsTransparentProxy(service));
                service.Construct("TestExperts.BarsExpert", "TestExperts");
                service.SetProperty("Shift", 2);
                service.OnStart();
                Answer(service, CommandTypeId.Bars, 10);
                Assert.Equal(new object[] { 20 }, Next(service).Parameters);
            }
        }

        [Fact]
        public void ConfigSettingsReadTheConfigFile()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, "bravatro.config");
            // ExpertsDirPath is relative, LogsDirPath names an environment variable, and the two
            // flags are an unparsable word and an upper-case TRUE.
            File.WriteAllText(path, "<configuration><appSettings><add key=\"ExpertsDirPath\" value=\"experts\" />" +
                "<add key=\"LogsDirPath\" value=\"%BRAVATRO_TEST_DIR%/logs\" /><add key=\"AllowDebugging\" value=\"maybe\" />" +
                "<add key=\"AllowBuildWithoutRestart\" value=\"TRUE\" /></appSettings></configuration>");
            // The variable is set before ConfigSettings is built, so the %BRAVATRO_TEST_DIR%
            // reference can be expanded.
            Environment.SetEnvironmentVariable("BRAVATRO_TEST_DIR", dir);
            var settings = new ConfigSettings(new Config(path), "/library");
            // A relative directory is resolved against the config file's directory, while the
            // expanded path is kept as written, slash included; the word maybe still gives true.
            Assert.Equal(Path.Combine(dir, "experts"), settings.ExpertsDirPath);
            Assert.Equal(dir + "/logs", settings.LogsDirPath);
            Assert.True(settings.AllowDebugging);
            Assert.True(settings.AllowBuildWithoutRestart);
            Assert.Equal(path, Config.FindFilePath(dir));
            // Without a config file the flag is false.
            Assert.False(new ConfigSettings("/library").AllowBuildWithoutRestart);
        }
    }
}
