/// <summary>
/// The only kind; a new ThingKind's kind defaults to OBJECT.
/// </summary>
public enum ThingKindType { OBJECT }
