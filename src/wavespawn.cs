/*
 * When wavecontroller calls startWave with an index into waves, this object spawns that wave's
 * prefab at its position, one every spawnInterval seconds. The static activeSpawners counter goes
 * up when a spawner starts and down when its loop ends. wavecontroller waits for that counter to
 * reach zero.
 */
using System;
using System.Collections;

[Serializable]
public class wavespawn : UnityEngine.MonoBehaviour
{
    private UnityEngine.GameObject spawnCharacter;
    private int spawnInterval;
    private int spawnNumber;
    private int spawned;
    public static int activeSpawners = 0;
    public wave[] waves;
    public wavespawn()
    {
    }

    public virtual void Start()
    {
        // Every spawner resets both shared counters at start, so they begin at zero whatever a
        // previous scene left.
        wavespawn.activeSpawners = 0;
        enemydamagereceiver.activeEnemies = 0;
    }

    public virtual void startWave(int numWave)
    {
        this.spawnCharacter = this.waves[numWave].spawnCharacter;
        this.spawnNumber = this.waves[numWave].spawnNumber;
        this.spawnInterval = this.waves[numWave].spawnInterval;
        wavespawn.activeSpawners = (wavespawn.activeSpawners + 1);
        this.StartCoroutine_Auto(this.spawn());
    }

    public virtual IEnumerator spawn()
    {
        while (this.spawned < this.spawnNumber)
        {
            UnityEngine.Object.Instantiate(this.spawnCharacter, this.transform.position, this.transform.rotation);
            this.spawned = (this.spawned + 1);
            yield return new UnityEngine.WaitForSeconds(this.spawnInterval);
        }
        wavespawn.activeSpawners = (wavespawn.activeSpawners - 1);
        this.spawned = 0;
    }

    public virtual void OnDrawGizmos()
    {
        UnityEngine.Gizmos.DrawIcon(this.transform.position, "SpawnPoint.tif");
    }

    public void Main()
    {
    }
}
