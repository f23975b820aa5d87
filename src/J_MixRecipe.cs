using System;

[Serializable]
public class J_MixRecipe
{
    // Slot i needs resourceRequireCount[i] creatures of that type and index.
    public int[] resourceLiveType;
    public int[] resourceLiveIndex;
    public int[] resourceRequireCount;
    public float hatchSpendSeconds;
}
