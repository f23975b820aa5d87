/// <summary>
/// Shop and edit tab of a decoration; the values are VarList's price-rate names (type 0 and 3, 1 and 2).
/// </summary>
public enum ObjectType { LIVE = 0, STRUCTURE = 1, PLANT = 2, RIVER = 3 }
