/*
 * Declares the protocol kinds, the internal retry causes and the callback signatures for download
 * and upload progress, request completion, redirection, header sending and header enumeration. The
 * internal types are visible only inside this assembly.
 */
using System;
using System.Collections.Generic;

using BestHTTP.Extensions;
using BestHTTP.Logger;

namespace BestHTTP
{
    /// <summary>
    /// Unknown is zero, so an unset SupportedProtocols field reads as Unknown.
    /// </summary>
    public enum SupportedProtocols
    {
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    }

    /// <summary>
    /// None is zero, so a default RetryCauses value means no retry cause.
    /// </summary>
    internal enum RetryCauses
    {
        None,
        Reconnect,
        Authenticate,
        ProxyAuthenticate
    }

    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

    /// <summary>
    /// The progress counts are long, so lengths above two gigabytes fit.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);

    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);

    // Header enumeration.
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
}
