/// <summary>
/// Creature kinds; O_GameFlow keeps prefabs and board lists for all but NONE.
/// </summary>
public enum LiveType { ANIMAL, FISH, SPECIAL, EGG, NONE }
