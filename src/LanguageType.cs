/// <summary>
/// Saved as its int value; the name is the file under Resources/Localization.
/// </summary>
public enum LanguageType { KOREAN, ENGLISH }
