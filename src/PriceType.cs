/// <summary>
/// Unlock kinds: free, a play goal such as games or score, or diamonds.
/// </summary>
public enum PriceType
{
    free, level, price
}
