// Stand-in for the UnbiasedTime plugin (a cheat-proof clock): here the host's game clock, EngineHost.Now.
using System;
using UnityEngine;

public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();
    public DateTime Now() => EngineHost.Now;
}
