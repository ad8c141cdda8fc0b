/*
 * Defines the hub contract: a settable connection, sending calls, closing, checking sent ids and
 * handling incoming calls and messages.
 */
using System;

using BestHTTP.Extensions;
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
    public interface IHub
    {
        Connection Connection { get; set; }

        bool Call(ClientMessage msg);

        void Close();

        bool HasSentMessageId(UInt64 id);

        void OnMethod(MethodCallMessage msg);
        
        void OnMessage(IServerMessage msg);
    }
}
