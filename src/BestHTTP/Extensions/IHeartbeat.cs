/*
 * Declares a single-method contract that is handed an elapsed TimeSpan difference.
 */
using System;

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
