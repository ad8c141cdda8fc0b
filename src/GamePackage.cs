public enum GamePackage
{
    /// <summary>
    /// Values follow declaration order: SelnoVan 0, GalteTec 1, PriveRex 2.
    /// </summary>
    SelnoVan,
    GalteTec,
    PriveRex
}
