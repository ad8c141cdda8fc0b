/*
 * Orders log levels from All to None, stored in one byte.
 */
using System;

namespace BestHTTP.Logger
{
    public enum Loglevels : byte
    {
        All,
        Information,
        Warning,
        Error,
        Exception,
        None
    }
}
