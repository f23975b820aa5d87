/// <summary>
/// Named creature indices. FISH_GOLD is the fish table index of the gold fish a river egg becomes.
/// </summary>
public enum LIVE { FISH_GOLD = 0 }
