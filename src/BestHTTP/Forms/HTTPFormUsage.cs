/*
 * Names five form encodings; Automatic is zero and therefore the default value.
 */
using System.Collections.Concurrent;

using BestHTTP.Extensions;

namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic,
        UrlEncoded,
        Multipart,
        RawJSon,
        Unity
    }
}
