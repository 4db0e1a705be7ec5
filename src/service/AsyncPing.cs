/*
 * Checks whether an address answers ICMP echo, blocking the caller, with a fixed number of tries
 * and a stop when the token given at construction is cancelled.
 */
using System.Net.NetworkInformation;
using System.Threading;

namespace AppReg.service
{
    /// <summary>
    /// Cancellable ICMP reachability check
    /// </summary>
    public class AsyncPing
    {
        private readonly CancellationToken token;

        public AsyncPing(CancellationToken token)
        {
            this.token = token;
        }

        /// <summary>
        /// Sends up to attempts echoes; true at the first reply
        /// </summary>
        public bool Ping(string address, int attempts)
        {
            using Ping ping = new Ping();
            // A count of zero or less sends nothing and returns false.
            for (int attempt = 0; attempt < attempts; attempt++)
            {
                // The token is checked before each echo, so cancellation throws
                // OperationCanceledException rather than returning false.
                token.ThrowIfCancellationRequested();
                try
                {
                    // Each echo waits up to 1000 ms; a PingException counts as one failed try.
                    if (ping.SendPingAsync(address, 1000).GetAwaiter().GetResult().Status == IPStatus.Success)
                        return true;
                }
                catch (PingException)
                {
                }
            }
            return false;
        }
    }
}
