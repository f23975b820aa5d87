using System;

/// <summary>
/// The table is loaded, but no code reads an entry's fields.
/// </summary>
[Serializable]
public class J_SkillInfo
{
}
