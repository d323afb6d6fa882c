/*
 * Checks single rules by writing public fields of the game's scripts directly, then waiting a
 * frame or sending a message so the scripts act on them. The assertions compare exact numbers, so
 * each test fixes the inputs that would otherwise depend on play.
 */
using UnityEngine;
using Xunit;

// The rules the jobs rest on: the multiplier, the end-of-game bonuses, the store's checks, the launcher's reload.
public class RuleTests
{
    [Fact]
    public void MultiplierTiersFollowTheStreakWhichKillsRaiseToItsMaxAndTimeWearsDown()
    {
        Game.Begin();
        var score = Game.Get<scoring>("ScoreCounter");
        // Tiers are read after a short wait; 9 still gives 1, so the first step comes at 10.
        foreach (var (streak, multiplier) in new[] { (9, 1f), (10, 1.2f), (15, 1.4f), (21, 1.6f), (28, 1.8f), (36, 2f) })
        {
            score.numMultiplier = streak;
            Game.Run("wait 0.02");
            Assert.Equal(multiplier, scoring.multiplier);
        }
        // A scored kill adds one to the streak, but never beyond numMultiplierMax.
        score.SendMessage("addScore", 1);
        Assert.Equal(37, score.numMultiplier);
        score.numMultiplier = score.numMultiplierMax;
        score.SendMessage("addScore", 1);
        Assert.Equal(score.numMultiplierMax, score.numMultiplier);
        // After 8.5 s the wave is running, and 5.1 s later a streak of 12 has worn down to 11.
        Game.Run("wait 8.5");
        score.numMultiplier = 12;
        Game.Run("wait 5.1");
        Assert.Equal(11, score.numMultiplier);
    }

    [Fact]
    public void TimeBonusIsCappedAndTheAccuracyBonusNeedsFiftyShots()
    {
        // Both runs leave 100 points and a time bonus of 3; 49 shots end at 300 and 50 shots at
        // the same half accuracy end at 800, so the accuracy bonus counts only from 50 shots.
        foreach (var (fired, expected) in new[] { (49f, 300), (50f, 800) })
        {
            Game.Begin();
            // Waiting 9 s puts the game inside the first wave before end is sent.
            Game.Run("wait 9");
            var score = Game.Get<scoring>("ScoreCounter");
            score.score = 100;
            scoring.shotsFired = fired;
            scoring.shotsHit = fired / 2;
            Game.Run("wait 0.02");
            score.SendMessage("end");
            Assert.Equal((3f, expected), (score.timeBonus, score.score));
        }
    }

    [Fact]
    public void StoreSellsOnlyWhatTheMoneyCoversHealthBetweenWavesAndAmmoUpToMaxClips()
    {
        var shop = Game.Shop();
        var health = Game.Get<healthmanager>("Player");
        // At full health, clicking Health leaves the money at 150.
        Game.Run("click Health: $50");
        Assert.Equal(150, shop.money);
        Game.Damage(health.gameObject, 200f);
        // After 200 damage (50 taken), the $50 and $75 buys restore 100 health and take 125 of the
        // money, and the price rises to 100.
        Game.Run("click Health: $50", "click Health: $75");
        Assert.Equal((100f, 25, 100), (health.currentHealth, shop.money, shop.healthCost));
        Game.Run("click Cancel");
        Game.Damage(health.gameObject, 200f);
        // Cancel gives back the health money and resets the price to 150 and $50, while health
        // stays at the 50 the new damage left.
        Game.Run("press tab", "click Health: $" + shop.healthCost, "click Cancel");
        Assert.Equal((50f, 150, 50), (health.currentHealth, shop.money, shop.healthCost));
        Game.Run("press tab", "click Health: $50", "click Health: $75");
        Game.Damage(health.gameObject, 200f);
        // With 25 left, neither the $100 health nor the shotgun can be bought, so health and money
        // stay and the Purchase button is still shown.
        Game.Run("click Health: $100", "click Select Primary", "click Shotgun", "click Purchase");
        Assert.Equal((50f, 25), (health.currentHealth, shop.money));
        Assert.Contains("\"Purchase\"", Game.Screen);

        shop.money = 1000;
        // Inside a wave the store offers no health, and four Buy Ammo clicks end at 5 clips.
        Game.Run("click Purchase", "click Done", "wait 8.5", "press tab", "click Select Primary", "click Shotgun");
        Assert.DoesNotContain("Health: $", Game.Screen);
        Game.Run("click Buy Ammo", "click Buy Ammo", "click Buy Ammo", "click Buy Ammo");
        Assert.Equal((5, 840), (Game.Get<launcherscript>(Game.Tagged("Primary")[0]).clips, shop.money));
    }

    [Fact]
    public void LauncherReloadsAnEmptyClipFromItsClipsOnlyWhileItHasSome()
    {
        Game.Shop();
        Game.Run("click Select Primary", "click Shotgun", "click Purchase", "click Done", "press 2");
        var shotgun = Game.Get<launcherscript>(Game.Tagged("Primary")[0]);
        // One shell and one clip left: the shot empties the gun, the clip is still held a second
        // later, and by 1.6 s the reload has turned it into six shells.
        shotgun.bulletsLeft = 1;
        shotgun.clips = 1;
        Game.Run("press mouse0", "wait 1");
        Assert.Equal((0, 1), (shotgun.bulletsLeft, shotgun.clips));
        Game.Run("wait 0.6");
        Assert.Equal((6, 0), (shotgun.bulletsLeft, shotgun.clips));
        shotgun.bulletsLeft = 1;
        // With no clips, neither the automatic reload nor R refills the gun, and a further press
        // spawns no pellets, so the count stays at the 12 from the two earlier shots.
        Game.Run("press mouse0", "wait 2", "press r", "wait 2");
        Assert.Equal(0, shotgun.bulletsLeft);
        Game.Run("press mouse0");
        Assert.Equal(12, Game.Count("Bullet(Clone)"));

        var pistol = Game.Get<launcherscript>("Sidearm");
        Game.Run("press 1");
        // The sidearm refills to 12 within 1.1 s of emptying and still reports one clip.
        pistol.bulletsLeft = 1;
        Game.Run("press mouse0", "wait 1.1");
        Assert.Equal((12, 1), (pistol.bulletsLeft, pistol.clips));
    }
}
