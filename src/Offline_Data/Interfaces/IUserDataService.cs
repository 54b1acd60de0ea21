/*
 * Stores one UserData per authentication token; clean clears the current User.
 */
using Offline_Data.Data;

namespace Offline_Data.Interfaces
{
    public interface IUserDataService
    {
        UserData loadUserData(string userToken);

        void saveUserData(UserData data = null);

        UserData User { get; set; }

        void clean();
    }
}
