/*
 * Declares success and failure callbacks for an authentication provider; failure also carries a
 * reason.
 */
using BestHTTP.Extensions;

namespace BestHTTP.SignalR.Authentication
{
    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
    public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);
}
