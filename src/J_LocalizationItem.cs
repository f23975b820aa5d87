/*
 * One text pair; on a duplicate key the later value wins.
 */
using System;

[Serializable]
public class J_LocalizationItem
{
    public string key;
    public string value;
}
