/*
 * Plays enemy scenarios on the level scripts through the Game helper. Each test loads a level,
 * most of them through Game.Quiet so that only the enemies the test places are present. Melee and
 * launcher enemies are copies of the characters from the first wave spawner's first two waves,
 * placed at chosen spots and headings. Game time advances with wait commands, and each check then
 * reads positions, flags, clone counts by name, health, score or what the GUI drew. The waits put
 * each check clearly before or after the moment it tests.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The spawner, the melee and launcher enemies, enemy damage, the explosion, the radar and the gizmos.
public class EnemyTests
{
    static GameObject Melee => Game.Wave(0, 0).spawnCharacter;
    static GameObject Launcher => Game.Wave(0, 1).spawnCharacter;
    static Vector3 Place(Component c) => c.transform.position;

    [Fact]
    public void SpawnerSpawnsEverySpawnTimeUntilItHasSpawnedSpawnNumberPlusOne()
    {
        Game.Load(0);
        var thing = new GameObject("Thing");
        Engine.Prefab(thing);
        var spawner = new GameObject("Spawner").AddComponent<spawn>();
        spawner.SpawnCharacter = thing;
        spawner.SpawnTime = 2;
        spawner.spawnNumber = 2;
        // Counts are read at 1, 3, 5, 7 and 9 s, each midway between spawns 2 s apart, so a
        // frame's timing cannot move a spawn across a check. The count reaches three clones, which
        // is spawnNumber 2 plus one, and then stays there.
        foreach (var expected in new[] { 1, 2, 3, 3, 3 })
        {
            Game.Run("wait 1");
            Assert.Equal(expected, Game.Count("Thing(Clone)"));
            Game.Run("wait 1");
        }
    }

    [Fact]
    public void MeleeEnemyPatrolsTheWaypointsThenChasesAndHitsThePlayerItSees()
    {
        Game.Quiet();
        // Yaw 225 points the enemy's forward along (-1, 0, -1), straight at the origin from (30,
        // 30), and both waypoints lie on that diagonal. The 90 to 99 health range needs at least
        // one landed hit and allows at most ten points lost.
        var ai = Game.Get<enemyainew>(Game.Spawn(Melee, 30, 30, 225));
        Game.Run("wait 0.1");
        Assert.Equal(new Vector3(20, 0, 20), Place(ai.wayPoint));
        Assert.False(ai.isChasing);
        Game.Run("wait 2");
        Assert.Equal(new Vector3(-20, 0, -20), Place(ai.wayPoint));
        Game.Run("wait 1");
        Assert.True(ai.isChasing);
        Game.Run("wait 6");
        Assert.True(ai.isAttacking);
        Assert.InRange(Game.Get<healthmanager>("Player").currentHealth, 90, 99);
    }

    [Fact]
    public void MeleeEnemyGoesForADecoyItSeesAndBreaksIt()
    {
        Game.Quiet();
        // The decoy is a copy of the Special launcher's projectile with 2 hit points. The enemy at
        // (0, 25) with yaw 180 looks down -z, straight at it.
        var decoy = Game.Spawn(Game.Get<launcherscript>("Special").projectile.gameObject, 0, 10);
        Game.Get<damagereceiver>(decoy).hitPoints = 2;
        var ai = Game.Get<enemyainew>(Game.Spawn(Melee, 0, 25, 180));
        Game.Run("wait 0.1");
        Assert.Same(decoy.transform, ai.target);
        Game.Run("wait 4");
        // This uses == instead of Assert.Null because a destroyed UnityEngine.Object compares
        // equal to null while the test still holds the reference.
        Assert.True(decoy == null);
        Assert.Equal(100, Game.Get<healthmanager>("Player").currentHealth);
    }

    [Fact]
    public void EnemySensesEndAtViewRangeViewAngleAndHearRangeAndStunAndSmokeWearOff()
    {
        Game.Quiet();
        // Ahead faces the origin from 20 away. Far faces it from 31. Aside stands 15 away with the
        // origin at right angles to its facing. Behind has its back to it at 6. Only ahead and
        // behind should chase, which puts the limits of sight and hearing between those distances
        // and angles.
        var ahead = Game.Get<enemyainew>(Game.Spawn(Melee, 0, 20, 180));
        var far = Game.Get<enemyainew>(Game.Spawn(Melee, 31, 0, 270));
        var aside = Game.Get<enemyainew>(Game.Spawn(Melee, -15, 0, 0));
        var behind = Game.Get<enemyainew>(Game.Spawn(Melee, 0, -6, 180));
        Game.Run("wait 0.05");
        Assert.Equal((true, false, false, true), (ahead.isChasing, far.isChasing, aside.isChasing, behind.isChasing));
        float Moved(string wait)
        {
            var from = Place(ahead);
            Game.Run(wait);
            return Vector3.Distance(from, Place(ahead));
        }
        // The stunned enemy covers 0.4 to 0.6 in 0.5 s, about 1 per second. After the 1 s stun has
        // run out, the same 0.5 s span gives 2.3 to 2.6, near 5 per second.
        ahead.SendMessage("stun", 1f);
        Assert.InRange(Moved("wait 0.5"), 0.4f, 0.6f);
        Moved("wait 1");
        Assert.InRange(Moved("wait 0.5"), 2.3f, 2.6f);
        // Under 1 s of smoke the enemy covers 3.5 to 5.1 in 0.5 s, roughly 7 to 10 per second, and
        // stops chasing. Its speed is back near 5 per second once the smoke has worn off.
        ahead.SendMessage("smoke", 1f);
        Assert.InRange(Moved("wait 0.5"), 3.5f, 5.1f);
        Assert.False(ahead.isChasing);
        Moved("wait 1");
        Assert.InRange(Moved("wait 0.5"), 2f, 2.6f);
    }

    [Fact]
    public void LauncherEnemyTurnsToThePlayerAndFiresAtMostEveryAttackSpeed()
    {
        Game.Quiet();
        // The launcher starts 20 degrees off the line to the origin and must end facing down -z,
        // at about 180. Bolt counts of 1 at 1.45 s and 2 at 2.45 s put its firing interval between
        // those times.
        var ai = Game.Get<enemyailauncher>(Game.Spawn(Launcher, 0, 10, 160));
        Game.Run("wait 0.05");
        Assert.True(ai.isAttacking);
        Assert.Equal(1, Game.Count("Bolt(Clone)"));
        Game.Run("wait 1.4");
        Assert.Equal(1, Game.Count("Bolt(Clone)"));
        Game.Run("wait 1");
        Assert.Equal(2, Game.Count("Bolt(Clone)"));
        Assert.InRange(ai.transform.eulerAngles.y, 179, 181);
    }

    [Fact]
    public void EnemyDetonatesAfterItsDelayAndPaysPointsTimesTheMultiplierOnce()
    {
        Game.Quiet();
        var score = Game.Get<scoring>("ScoreCounter");
        int money = Game.Get<store>("ScoreCounter").money, hits = (int)scoring.shotsHit;
        var enemy = Game.Spawn(Melee, 0, 60);
        Game.Get<enemydamagereceiver>(enemy).detonationDelay = 1;
        score.numMultiplier = 10;
        Game.Run("wait 0.1");
        // These static counters carry over from earlier tests, so they are read after the first
        // 0.1 s and checked as differences. The expected drop of one in activeEnemies means this
        // enemy is already counted at that point.
        int active = enemydamagereceiver.activeEnemies, killed = enemydamagereceiver.enemiesKilled;
        enemy.SendMessage("accuracy");
        // Three hits go in before the detonation, so the checks show that the payout and the kill
        // are counted once and not once per hit.
        Game.Damage(enemy, 60f);
        Game.Damage(enemy, 60f);
        Game.Damage(enemy, 60f);
        // Checking at 0.9 s and 1.1 s after the damage brackets the 1 s detonationDelay.
        Game.Run("wait 0.9");
        Assert.True(enemy != null);
        Game.Run("wait 0.2");
        Assert.True(enemy == null);
        Assert.Equal((12, money + 12, hits + 1), (score.score, Game.Get<store>("ScoreCounter").money, (int)scoring.shotsHit));
        Assert.Equal((active - 1, killed + 1), (enemydamagereceiver.activeEnemies, enemydamagereceiver.enemiesKilled));
        Assert.Equal((1, 1), (Game.Count("Explosion(Clone)"), Game.Count("DeadCube(Clone)")));
    }

    [Fact]
    public void ExplosionDamageFallsOffWithDistancePushesBodiesAwayAndGoes()
    {
        Game.Quiet();
        GameObject Target(float x)
        {
            var target = new GameObject("Target");
            target.transform.position = new Vector3(x, 0, -40);
            target.AddComponent<BoxCollider>();
            target.AddComponent<Rigidbody>();
            target.AddComponent<damagereceiver>().hitPoints = 1000;
            return target;
        }
        // The blast at (0, -40) has targets 3 and 6 away along x. The 50 points lost by near,
        // checked to one decimal, and the untouched beyond show that the reach of the damage ends
        // between them.
        GameObject near = Target(3), beyond = Target(6);
        Game.Spawn(Game.Get<enemydamagereceiver>(Melee).explosion.gameObject, 0, -40);
        Game.Run("wait 0.05");
        Assert.Equal(950, Game.Get<damagereceiver>(near).hitPoints, 1);
        Assert.Equal(1000, Game.Get<damagereceiver>(beyond).hitPoints);
        // In the stub Rigidbody, a body that sinks below the ground has its velocity zeroed. So
        // near stops between 4 and 6 instead of sliding on, and beyond, which was never pushed,
        // stays at exactly 6.
        Game.Run("wait 2");
        Assert.InRange(Place(near.transform).x, 4, 6);
        Assert.Equal(6, Place(beyond.transform).x);
        Assert.Equal(1, Game.Count("Explosion(Clone)"));
        Game.Run("wait 0.6");
        Assert.Equal(0, Game.Count("Explosion(Clone)"));
    }

    [Fact]
    public void RadarShowsABlipPerEnemyInRangeAndMarksTheChasingOnes()
    {
        Game.Quiet();
        Game.Spawn(Melee, 0, 20);
        Game.Spawn(Melee, 10, 0, 270);
        Game.Spawn(Melee, 0, 200);
        Game.Run("wait 0.02");
        // The background's y of 360 is 450 minus 90, the bottom-left corner of the 600 by 450
        // screen. The asserted blips fit 0.3 pixel per unit around the box centre (45, 405): the
        // enemy at z 20 is 6 pixels above it and the chasing one at x 10 is 3 pixels to its right.
        Assert.Contains("DrawTexture (0, 360, 90, 90) \"[radarBG]\"", Game.Screen);
        Assert.Contains("DrawTexture (45, 399, 4, 4) \"[blip]\"", Game.Screen);
        Assert.Contains("DrawTexture (48, 405, 4, 4) \"[blipChasing]\"", Game.Screen);
        // The pattern "blip" also matches "blipChasing", so the count of 2 covers both blips, and
        // the enemy 200 away has none.
        Assert.Equal(2, Regex.Matches(Game.Screen, "blip").Count);
        var radar = Game.Get<radarnew>("MainCamera");
        // 510 is 600 minus 90, which puts the box in the top-right corner.
        radar.radarLocation = radarLocationValues.topRight;
        radar.setMapLocation();
        Game.Run("wait 0.02");
        Assert.Contains("DrawTexture (510, 0, 90, 90) \"[radarBG]\"", Game.Screen);
    }

    [Fact]
    public void GizmosDrawTheRayAlongTheFacingAndTheSpawnPointIcon()
    {
        Game.Load(1);
        var ray = new GameObject("Ray");
        ray.transform.rotation = Quaternion.Euler(0, 90, 0);
        ray.AddComponent<drawray>().OnDrawGizmosSelected();
        var drawn = Gizmos.drawn.Last();
        // Yaw 90 turns forward from +z to +x, so the ray drawn along the facing has its whole
        // 50000 length in x and none in z.
        Assert.Equal((50000, 0), (Mathf.Round(drawn.ray.x), Mathf.Round(drawn.ray.z)));
        ((wavespawn)Object.FindObjectsOfType(typeof(wavespawn))[0]).OnDrawGizmos();
        Assert.Equal((new Vector3(-30, 0, 40), "SpawnPoint.tif"), (Gizmos.drawn.Last().at, Gizmos.drawn.Last().icon));
    }
}
