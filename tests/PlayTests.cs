/*
 * Drives whole play sessions through the Game helper, which sets up a session, feeds scripted
 * input and waits, applies damage, and exposes the drawn screen as text. The tests then check that
 * screen text and the public fields of the game's scripts. Each test starts from Game.Begin or
 * Game.Shop and issues its commands in order, so every assertion depends on the time already
 * waited. Static fields such as scoring.timeup, store.storeActive and healthmanager.damageTaken
 * are read directly, not through an instance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Waves, score and the end of the game, weapon handling, the launcher weapon, player health, pause and the cursor.
public class PlayTests
{
    [Fact]
    public void WavesCountDownSpawnFromBothSpawnersAndEndWhenAllAreKilled()
    {
        Game.Begin();
        // The waits add up on one clock: the announcement shows by 2.5 s, the "3..." count by 4.5
        // s, "Wave Start!" by 7.5 s and the wave label by 8.5 s.
        Game.Run("wait 2.5");
        Assert.Contains("\"Starting Wave 1!\"", Game.Screen);
        Game.Run("wait 2");
        Assert.Contains("\"3...\"", Game.Screen);
        Game.Run("wait 3");
        Assert.Contains("\"Wave Start!\"", Game.Screen);
        Game.Run("wait 1");
        Assert.Contains("\"Wave 1\"", Game.Screen);
        // Positions are rounded to the nearest ten, so one enemy near x = -30 and one near x = 30
        // shows that each spawner has produced an enemy; the sequence comparison also relies on
        // the order Tagged returns them in.
        Assert.Equal(new[] { -30f, 30f }, Game.Tagged("Enemy").Select(e => Mathf.Round(e.transform.position.x / 10) * 10));
        Game.Run("wait 4");
        // Four seconds later two more enemies have appeared, giving four.
        Assert.Equal(4, Game.Tagged("Enemy").Length);
        foreach (var enemy in Game.Tagged("Enemy")) Game.Damage(enemy, 1000f);
        Game.Run("wait 3");
        var shop = Game.Get<store>("ScoreCounter");
        // The wave's earnings stay in waveMoney until the wave is declared complete and are added
        // a second later: 150 + 40 = 190.
        Assert.Equal((150, 40), (shop.money, shop.waveMoney));
        Assert.Contains("\"Wave 1\"", Game.Screen);
        Game.Run("wait 1");
        Assert.Contains("\"Wave 1 Complete!\"", Game.Screen);
        Assert.Equal(190, shop.money);
        Game.Run("wait 2");
        Assert.Contains("\"Starting Wave 2!\"", Game.Screen);
        // Kills everything once a second for at most 90 seconds and stops as soon as the static
        // timeup flag is set, so the later waves end early and the game is won with curWave at 3.
        for (int second = 0; second < 90 && !scoring.timeup; second++)
        {
            foreach (var enemy in Game.Tagged("Enemy")) Game.Damage(enemy, 1000f);
            Game.Run("wait 1");
        }
        Assert.Contains("\"Congratulations, You Won!", Game.Screen);
        Assert.Equal(3, Game.Get<wavecontroller>("ScoreCounter").curWave);
    }

    [Fact]
    public void KillsScorePointsAndTheClockRunsOnlyInAWave()
    {
        Game.Begin();
        var score = Game.Get<scoring>("ScoreCounter");
        // remainingTime is read before the first wave starts; the label still shows that value at
        // 7.5 s, so the clock has not counted down yet.
        int left = score.remainingTime;
        Game.Run("wait 7.5");
        Assert.Contains("\"Time Left: " + left + "\"", Game.Screen);
        Game.Run("wait 3");
        // Three more seconds inside the wave take three or four off, depending on where the
        // whole-second ticks fall.
        Assert.InRange(score.remainingTime, left - 4, left - 3);
        Assert.Contains("\"Time Left: " + score.remainingTime + "\"", Game.Screen);
        Game.Damage(Game.Tagged("Enemy")[0], 1000f);
        Game.Run("wait 0.1");
        // One kill in a fresh game scores 10, drawn in the box at (10, 10, 100, 20).
        Assert.Contains("Box (10, 10, 100, 20) \"Score: 10\"", Game.Screen);
    }

    [Fact]
    public void DeathIsGameOverAndTryAgainIsAFreshGameThatATimeOutWins()
    {
        Game.Begin();
        // Damage is taken at a quarter, so 400 removes the full 100 health.
        Game.Damage(GameObject.FindWithTag("Player"), 400f);
        Game.Run("wait 0.1");
        Assert.Contains("\"Game Over! \\n \\n Your Score was 0", Game.Screen);
        Game.Run("press tab");
        // While the game is over, Tab does not open the store.
        Assert.False(store.storeActive);
        // Try again starts over through the name entry and store screens; health is then raised so
        // the player survives until the clock runs out, which counts as a win with a time bonus of
        // 1.
        Game.Run("click Try again?", "type Tester", "click Submit", "click I'm Ready", "click Done");
        Game.Get<healthmanager>("Player").currentHealth = 10000;
        Game.Run("wait 68.5");
        Assert.Contains("\"Congratulations, You Won! \\n \\n Your Score was 0\\n Time Bonus : 1", Game.Screen);
        Assert.True(Game.Get<scoring>("ScoreCounter").timeout);
        Game.Run("click Play Again?", "wait 0.1");
        Assert.Contains("\"Submit Name to Continue\"", Game.Screen);
        // Play Again returns to the name prompt and clears the static timeup flag.
        Assert.False(scoring.timeup);
    }

    [Fact]
    public void NumberKeysSelectUnlockedWeaponsOutsideTheStoreAndFire1Fires()
    {
        // The money is raised so that both purchases go through.
        var shop = Game.Shop();
        shop.money = 1000;
        Game.Run("click Select Primary", "click Shotgun", "click Purchase", "click Select Secondary", "click Rifle", "click Purchase", "click Done");
        var weapons = Game.Get<playerweapons>("MainCamera").weapons;
        launcherscript Gun(int slot) => Game.Get<launcherscript>(weapons[slot]);
        Game.Run("hold mouse0", "wait 1", "release mouse0");
        // Holding mouse0 for a second on the first slot's gun leaves it 11 bullets.
        Assert.Equal(11, Gun(0).bulletsLeft);
        // Left Ctrl fires as well as the mouse, and switching to slot 3 deactivates the first gun.
        Game.Run("press 3", "hold left ctrl", "wait 0.5", "release left ctrl");
        Assert.Equal(25, Gun(2).bulletsLeft);
        Assert.False(Gun(0).gunActive);
        // Pressing 4 with no special bought leaves the third gun active.
        Game.Run("press 4");
        Assert.True(Gun(2).gunActive);
        // The Tab in between opens the store, where number keys do not select a weapon and the
        // crosshair is hidden.
        Game.Run("press 2", "press tab", "press 1");
        Assert.False(Gun(0).gunActive);
        Assert.DoesNotContain("[crosshair]", Game.Screen);
        Game.Run("press tab");
        Assert.Contains("[crosshair]", Game.Screen);
        // The Lock and Unlock messages decide whether slot 2 can be selected.
        weapons[1].SendMessage("Lock");
        Game.Run("press 2");
        Assert.False(Gun(1).gunActive);
        weapons[1].SendMessage("Unlock");
        Game.Run("press 2");
        Assert.True(Gun(1).gunActive);
    }

    [Fact]
    public void LauncherFiresItsShotsAlongItsFacingReloadsAndShowsItsFlash()
    {
        var shop = Game.Shop();
        // Slot 2 holds the shotgun, and only the selected weapon's renderer is enabled.
        Game.Run("click Select Primary", "click Shotgun", "click Purchase", "click Select Special", "click Decoy Launcher", "click Purchase", "click Done", "press 2");
        var weapons = Game.Get<playerweapons>("MainCamera").weapons;
        var shotgun = Game.Get<launcherscript>(weapons[1]);
        Assert.True(Game.Get<Renderer>(weapons[1]).enabled);
        Assert.False(Game.Get<Renderer>(weapons[0]).enabled);
        Game.Run("press mouse0");
        // One trigger pull spawns six pellets, each moving at 30 along z with its own x velocity,
        // and costs one shell (6 to 5).
        Assert.Equal(6, Game.Count("Bullet(Clone)"));
        var bullets = Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().Where(b => b.name == "Bullet(Clone)").ToList();
        Assert.All(bullets, b => Assert.Equal(30, b.velocity.z));
        Assert.Equal(6, bullets.Select(b => b.velocity.x).Distinct().Count());
        Assert.Equal(5, shotgun.bulletsLeft);
        // Firing sets the spread to its maximum; 0.02 s later the flash is off and the spread has
        // dropped by one spDecRate step, while a second press in that window spawns nothing.
        Assert.Equal(shotgun.maxSpread, shotgun.shotSpread, 3);
        Assert.True(shotgun.muzzleFlash.enabled);
        Assert.True(Game.Get<AudioSource>(weapons[1]).isPlaying);
        Game.Run("press mouse0", "wait 0.02");
        Assert.Equal(6, Game.Count("Bullet(Clone)"));
        Assert.False(shotgun.muzzleFlash.enabled);
        Assert.Equal(shotgun.maxSpread - shotgun.spDecRate, shotgun.shotSpread, 3);
        // The aiming message sets the spread to aimSpread at once.
        weapons[1].SendMessage("aiming");
        Assert.Equal(shotgun.aimSpread, shotgun.shotSpread);

        // Two presses 1.5 s apart leave a single decoy; once it is destroyed, another press
        // launches a new one and leaves the launcher with 2 clips.
        Game.Run("press 4", "press mouse0", "wait 1.5", "press mouse0");
        Assert.Equal(1, Game.Count("Decoy(Clone)"));
        // Object.Destroy takes effect at the end of the frame, hence the wait before firing again.
        Object.Destroy(GameObject.FindWithTag("Decoy"));
        Game.Run("wait 0.1", "press mouse0");
        Assert.Equal(1, Game.Count("Decoy(Clone)"));
        Assert.Equal(2, Game.Get<launcherscript>(weapons[3]).clips);
    }

    [Fact]
    public void DamageTakesAQuarterOffHealthSlowsTimeUnder10AndEndsTheGameAt0()
    {
        Game.Begin();
        // A quarter of the damage is taken, rounded down: 42 takes 10 (100 to 90) and 328 takes 82
        // (90 to 8).
        var health = Game.Get<healthmanager>("Player");
        var audio = Game.Get<AudioSource>("ScoreCounter");
        int taken = healthmanager.damageTaken;
        Game.Damage(health.gameObject, 42f);
        Game.Run("wait 0.1");
        Assert.Contains("Box (490, 395, 100, 20) \"Health: 90\"", Game.Screen);
        Assert.Equal(taken + 10, healthmanager.damageTaken);
        Game.Damage(health.gameObject, 328f);
        Game.Run("wait 0.1");
        // Below 10 health, time slows to 0.86 and the score counter's audio pitch drops to 0.5; at
        // 10 both return to 1.
        Assert.Equal((8f, 0.86f, 0.5f), (health.currentHealth, Time.timeScale, audio.pitch));
        health.currentHealth = 10;
        Game.Run("wait 0.1");
        Assert.Equal((1f, 1f), (Time.timeScale, audio.pitch));
        // 40 takes the last 10, so health reaches 0 and the game ends as failed.
        Game.Damage(health.gameObject, 40f);
        Game.Run("wait 0.1");
        Assert.True(scoring.failed && scoring.timeup);
        Assert.Equal(0, health.currentHealth);
    }

    [Fact]
    public void EscapePausesAndAClickPlays()
    {
        Game.Begin();
        Game.Run("wait 0.1");
        // The GUIText near the top centre marks play; pausing moves it to the middle of the
        // screen.
        Assert.Contains("GUIText (0.5, 0.1, 0) UpperCenter", Game.Screen);
        Game.Run("press escape");
        float paused = Time.time;
        Game.Run("wait 1");
        // A timeScale of 0 freezes Time.time, so a one-second wait leaves it unchanged.
        Assert.Equal((0f, paused), (Time.timeScale, Time.time));
        Assert.Contains("GUIText (0.5, 0.5, 0) MiddleCenter", Game.Screen);
        Game.Run("press mouse0");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("GUIText (0.5, 0.1, 0) UpperCenter", Game.Screen);
        // Tab releases the cursor lock, and the second Tab restores it.
        Game.Run("press tab");
        Assert.False(Screen.lockCursor || lockcursor.canLock);
        Game.Run("press tab");
        Assert.True(Screen.lockCursor && lockcursor.canLock);
    }
}
