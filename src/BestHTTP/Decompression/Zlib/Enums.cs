namespace BestHTTP.Decompression.Zlib
{
    internal enum ZlibStreamFlavor
    {
        /// <summary>
        /// Values are explicit, so reordering these members leaves their numbers unchanged.
        /// </summary>
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }

    public enum FlushType
    {
        /// <summary>
        /// None is 0 and Finish 4, following declaration order.
        /// </summary>
        None,
        Partial,
        Sync,
        Full,
        Finish
    }

    internal enum BlockState
    {
        NeedMore,       // block not completed, need more input or more output
        BlockDone,      // block flush performed
        FinishStarted,  // finish started, need only more output at next deflate
        FinishDone      // finish done, accept no more input or output
    }

    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }

    public enum CompressionMode
    {
        /// <summary>
        /// Compress is 0, so default(CompressionMode) is Compress.
        /// </summary>
        Compress,
        Decompress
    }

    public enum CompressionStrategy
    {
        Default,
        Filtered,
        HuffmanOnly
    }
}
