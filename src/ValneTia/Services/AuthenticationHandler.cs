/*
 * Passes login and logout through to the network authentication service. After a login succeeds,
 * it stores the returned token and the current time in the application data and saves that data.
 * handleSuccessfulAuthentication reads result.Data without checking it, so pass it only a
 * successful result.
 */
using Exceptions.Interfaces;
using Offline_Data.Interfaces;
using System;

namespace ValneTia.Services
{
    public class AuthenticationHandler
    {
        Network.Authentication authService;
        IApplicationDataService appData;

        public AuthenticationHandler(Network.Authentication authService, IApplicationDataService appDataIn)
        {
            this.authService = authService;
            appData = appDataIn;
        }

        public void signOut()
        {
            authService.logout();
        }

        /// <summary>
        /// Returns the service's result unchanged; the caller decides whether it goes on to
        /// handleSuccessfulAuthentication.
        /// </summary>
        public IResult<string> doBasicLogin(string email, string password)
        {
            return authService.login(email,password);
        }

        public void handleSuccessfulAuthentication(IResult<string> result)
        {
            // save to local
            appData.Application.LastAuthenticationToken = result.Data;

            // save when
            appData.Application.LastAuthenticationTime = DateTime.Now;

            // save offline app data
            appData.saveApplicationData(null);
        }
    }
}
