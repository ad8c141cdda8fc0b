/*
 * Exposes a closed flag and a parameterless method for handling events.
 */
using BestHTTP.Extensions;

namespace BestHTTP
{
    public interface IProtocol
    {
        bool IsClosed { get; }
        
        void HandleEvents();
    }
}
