/*
 * Checks sign-in, session use and sign-out against the test service through Wiring, and uses a
 * CannedQueue for answers that service never gives. xUnit makes a new class instance for each
 * test, so each test builds a fresh Wiring, while the StandIn fixture is shared by the class.
 */
using System.Net;
using RestSharp;
using ValneTia.Services.Network;
using Xunit;

namespace ValneTia.Tests
{
    public class AuthenticationTests : IClassFixture<StandIn>
    {
        private readonly Wiring wiring;

        public AuthenticationTests(StandIn standIn)
        {
            wiring = new Wiring(standIn);
        }

        [Fact]
        public void signInGivesATokenOrTheServersErrors()
        {
            var handler = wiring.Handlers.Authentication;

            var signedIn = handler.doBasicLogin(StandIn.Email, StandIn.Password);
            var wrongPassword = handler.doBasicLogin(StandIn.Email, "wrong");
            // An empty password is expected to get MISSING_FIELDS, a different code from a wrong
            // password's.
            var emptyPassword = handler.doBasicLogin(StandIn.Email, "");

            Assert.True(signedIn.Success);
            Assert.False(string.IsNullOrEmpty(signedIn.Data));
            Assert.Equal(new[] { "INVALID_CREDENTIALS" }, wrongPassword.Failure.Errors);
            Assert.Equal(new[] { "MISSING_FIELDS" }, emptyPassword.Failure.Errors);
        }

        [Fact]
        public async System.Threading.Tasks.Task theSavedSessionIsSentAndSurvivesARestart()
        {
            // Before signIn there is no session, so the request is refused and fetchProjects gives
            // null; one cleanup is reported, with the logout flag false.
            Assert.Null(await wiring.Handlers.Projects.fetchProjects());
            Assert.Equal(new[] { false }, wiring.Cleanups);

            wiring.signIn();

            Assert.NotNull(await wiring.Handlers.Projects.fetchProjects());
            // The token in memory matches the one reloaded from the store, so signing in saved it.
            Assert.Equal(wiring.AppData.Application.LastAuthenticationToken, wiring.AppData.loadApplicationData().LastAuthenticationToken);
            Assert.NotNull(wiring.AppData.loadApplicationData().LastAuthenticationTime);
        }

        [Fact]
        public async System.Threading.Tasks.Task signOutEndsTheSession()
        {
            wiring.signIn();

            wiring.Handlers.Authentication.signOut();

            // After sign-out the old token is refused like no token at all: a null result and one
            // cleanup with the flag false.
            Assert.Null(await wiring.Handlers.Projects.fetchProjects());
            Assert.Equal(new[] { false }, wiring.Cleanups);
            // A second signOut on the ended session adds a cleanup with the flag true, after the
            // false from the refused fetch.
            wiring.Handlers.Authentication.signOut();
            Assert.Equal(new[] { false, true }, wiring.Cleanups);
        }

        [Fact]
        public void aOneTimeTokenNeedsASession()
        {
            // Without a session the one-time token is refused.
            Assert.False(wiring.Authentication.getSingleUseAuthentication().Success);

            wiring.signIn();
            var oneTime = wiring.Authentication.getSingleUseAuthentication();

            Assert.True(oneTime.Success);
            // The one-time token is a new token, not the session token.
            Assert.NotEqual(wiring.AppData.Application.LastAuthenticationToken, oneTime.Data);
        }

        [Fact]
        public void thirdPartySignInTakesTheProvidersAccessToken()
        {
            // Only the access token registered for the test user signs in; any other is expected
            // to get INVALID_ACCESS_TOKEN.
            var signedIn = wiring.Authentication.thirdPartyLogin("/login/google", StandIn.AccessToken);
            var refused = wiring.Authentication.thirdPartyLogin("/login/google", "unknown");

            Assert.False(string.IsNullOrEmpty(signedIn.Data));
            Assert.Equal(new[] { "INVALID_ACCESS_TOKEN" }, refused.Failure.Errors);
        }

        [Fact]
        public void signInAnsweredWithNoBodyOrAnErrorPageGivesAResult()
        {
            var queue = new CannedQueue();
            var authentication = new Authentication(queue, wiring.Builder);

            // A 204 with an empty body counts as success with null data, since no failure is set.
            queue.Response = new RestResponse { StatusCode = HttpStatusCode.NoContent, Content = "" };
            var noContent = authentication.login(StandIn.Email, StandIn.Password);
            // An HTML error page gives a failed result whose Failure carries no error codes.
            queue.Response = new RestResponse { StatusCode = HttpStatusCode.BadGateway, Content = "<html><body>Bad Gateway</body></html>" };
            var errorPage = authentication.login(StandIn.Email, StandIn.Password);

            Assert.True(noContent.Success);
            Assert.Null(noContent.Data);
            Assert.False(errorPage.Success);
            Assert.Null(errorPage.Failure.Errors);
        }

        [Fact]
        public void signInWhileTheServerIsUnreachableIsOffline()
        {
            // After probeClosedPort the server counts as unreachable, and sign-in is expected to
            // fail with the single code OFFLINE.
            Wiring.probeClosedPort();

            var result = wiring.Handlers.Authentication.doBasicLogin(StandIn.Email, StandIn.Password);

            Assert.Equal(new[] { "OFFLINE" }, result.Failure.Errors);
        }
    }
}
