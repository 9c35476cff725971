namespace SelviVio.hareket
{
    /// <summary>
    /// Two-valued enumeration: hyTL is 0 and hyDoviz is 1.
    /// </summary>
    public enum hesaplamayonu
    {
        hyTL,
        hyDoviz
    }
}
