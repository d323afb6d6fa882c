/*
 * Per-wave spawn settings read by wavespawn.startWave: prefab, interval in seconds, count.
 */
using System;

[Serializable]
public class wave : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject spawnCharacter;
    public int spawnInterval;
    public int spawnNumber;
    public wave()
    {
    }

    public void Main()
    {
    }
}
