/*
 * Declares callbacks for a future's value, the future itself and an error, plus four states.
 */
using System;

namespace BestHTTP.Futures
{
    public delegate void FutureValueCallback<T>(T value);
    public delegate void FutureCallback<T>(IFuture<T> future);
    public delegate void FutureErrorCallback(Exception error);

    public enum FutureState { Pending, Processing, Success, Error }
}
