/*
 * Reports whether the server is unreachable: it opens a read stream to VALNETIA_PROBE_URL or a
 * fixed fallback URL, and any exception means unreachable.
 */
using System.Net;

namespace Services.Network
{
    public static class NetworkCheck
    {
        public static bool isServerUnreachable() {
            try {
                using (var client = new WebClient()) {
                    using (client.OpenRead(System.Environment.GetEnvironmentVariable("VALNETIA_PROBE_URL") ?? "http://www.google.com")) {
                        return false;
                    }
                }
            }
            catch {
                return true;
            }
        }
    }
}
