using System;
using Domain.Entities;
using Domain.UseCases.AuthCases;
using Domain.UseCases.EstateCases;
using Domain.UseCases.UpdateCases;
using Cysharp.Threading.Tasks;
using UniRx;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Sign-in, estates and tours, the update check and the tour id in a text, against the
    /// stand-in server through the installer's bindings.
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// Subscribes, runs frames until the last pushed value is non-null and passes until, then
        /// disposes the subscription; on timeout the assertion fails showing that last value.
        /// </summary>
        private static T Latest<T>(TestHost host, IObservable<T> source, Func<T, bool> until) where T : class
        {
            T latest = null;
            using (source.Subscribe(value => latest = value))
                Assert.True(host.Until(() => latest != null && until(latest)), $"last seen: {latest}");
            return latest;
        }

        private static Either<Exception, Credentials> SignIn(TestHost host, string password, bool remember = false)
        {
            host.Resolve<Login>().Execute("anna@example.com", password, remember);
            // Waits past the NoCredentials state only, so a refusal such as a wrong password also
            // ends the wait and comes back as a Left.
            return Latest(host, host.Resolve<GetCredentials>().Observe(), c => !(c.TryGetLeft(out var e) && e is NoCredentials));
        }

        [Fact]
        public void SignOut_ClearsTheEstates()
        {
            using var host = TestHost.Start();
            var user = host.Resolve<GetUserEstates>();
            SignIn(host, "anna-pass");
            Latest(host, user.Observe(), e => e.TryGetRight(out _));

            host.Resolve<Logout>().Execute();
            Assert.True(Latest(host, user.Observe(), e => true).TryGetLeft(out var cleared));
            Assert.IsType<GetUserEstatesProblem.NoCredentials>(cleared);
            Assert.True(host.Resolve<GetCredentials>().Get().TryGetLeft(out var signedOut));
            Assert.IsType<NoCredentials>(signedOut);
        }

        [Fact]
        public void UpdateCheck_GivesTheServersUpdate_CriticalOrNot()
        {
            using var host = TestHost.Start();
            var check = host.Resolve<CheckUpdate>();
            var info = Check(host, check);
            Assert.False(info.Value.IsCritical);
            Assert.Equal("https://tours-ru.example/download/VirtualTour-2.1.zip", info.Value.DownloadLink);
            Assert.Equal("Вышла версия 2.1: загрузка быстрее.", info.Value.Message.Value.GetForLocaleOrDefault("ru"));
            // A locale the message lacks, here de, gives the English text.
            Assert.Equal("Version 2.1 is out: faster downloads.", info.Value.Message.Value.GetForLocaleOrDefault("de"));

            var server = ToursServer.Server.Current;
            try
            {
                // Edits the server's live data: the critical flag turns the same update critical,
                // and a null update entry makes the check succeed with no update at all.
                server.Data["update"]["critical"] = true;
                Assert.True(Check(host, check).Value.IsCritical);
                server.Data["update"] = null;
                Assert.Null(Check(host, check));
            }
            finally
            {
                server.Reload();
            }
        }

        private static UpdateInfo? Check(TestHost host, CheckUpdate check)
        {
            // The check's task becomes an observable and its first result is taken; it must be a
            // Right, whose value is null when the server has no update.
            var result = Latest(host, check.Execute().ToObservable(), r => true);
            Assert.True(result.TryGetRight(out var info));
            return info;
        }

        [Fact]
        public void RememberedCredentialsOutliveARestart_OthersDoNot()
        {
            using var host = TestHost.Start();
            SignIn(host, "anna-pass", remember: false);
            // Restart keeps the data folder, so only credentials saved with remember outlive it.
            host.Restart();
            Assert.False(host.Resolve<GetCredentials>().Get().TryGetRight(out _));

            SignIn(host, "anna-pass", remember: true);
            host.Restart();
            Assert.True(host.Resolve<GetCredentials>().Get().TryGetRight(out var kept));
            Assert.Equal("Anna", kept.Name);
        }

        [Fact]
        public void AnotherUsersEstate_IsRefused_AndNoServerIsANetworkProblem()
        {
            using var host = TestHost.Start();
            SignIn(host, "anna-pass");
            // Estate 13 is not the signed-in user's, so even signed in the tours come back as the
            // NoCredentials problem.
            var refused = Latest(host, host.Resolve<GetToursOfEstate>().Execute(13), e => true);
            Assert.True(refused.TryGetLeft(out var problem));
            Assert.IsType<GetToursOfEstateProblems.NoCredentials>(problem);

            TestHost.StopServer();
            try
            {
                var offline = Latest(host, host.Resolve<GetToursOfEstate>().Execute(21), e => true);
                Assert.True(offline.TryGetLeft(out var network));
                Assert.IsType<NetworkException>(Assert.IsType<GetToursOfEstateProblems.Network>(network).Cause);
            }
            finally
            {
                TestHost.StartServer();
            }
        }
    }
}
