/*
 * Walks the menus as a player would, through Game's typed commands, and reads the screen as the
 * text of the GUI calls drawn, each with its rectangle and content. Alongside the screen it checks
 * PlayerPrefs, the store's money and slots, and what the score server recorded. Tests that read
 * the leaderboard first seed a score server with scores of known ages, so each of the day, week
 * and all-time lists has fixed contents.
 */
using UnityEngine;
using Xunit;

// The title screen, name entry, the store, the leaderboard.
public class MenuTests
{
    [Fact]
    public void TitleShowsTheLogoThenTheMenuAndStartLoadsTheGame()
    {
        Game.Load(0);
        // Screen joins the drawn calls with newlines, so a string spanning two lines expects those
        // two calls back to back in that order.
        Assert.Contains("DrawTexture (0, 0, 600, 450) \"[logo]\"\nLabel (490, 390, 100, 20) \"Loading...\"", Game.Screen);
        Game.Run("wait 3");
        Assert.Contains("Button (240, 200, 120, 40) \"Start\"\nButton (115, 200, 120, 40) \"About\"\nButton (365, 200, 120, 40) \"Controls\"", Game.Screen);
        Assert.Contains("Created by Northwind Studio", Game.Screen);
        Game.Run("click Controls");
        Assert.Contains("escape - pause/free cursor", Game.Screen);
        // Controls replaces the credits text; it does not draw on top of it.
        Assert.DoesNotContain("Northwind", Game.Screen);
        Game.Run("click Start", "wait 0.1");
        Assert.NotNull(GameObject.FindWithTag("ScoreCounter"));
    }

    [Fact]
    public void NameEntryKeepsTheNameSendsStartGameAndShowsTheHighScores()
    {
        // A score set 0 days ago falls inside every range, so Seeded tops the list that shows
        // before any name is entered.
        var server = Game.Server((0, "Seeded", 77));
        Game.Load(1);
        Game.Run("wait 0.1");
        // Name entry holds game time at a standstill.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Box (215, 55, 170, 80) \"Submit Name to Continue\"", Game.Screen);
        Assert.Contains("\"1   \t\tSeeded\"", Game.Screen);
        Assert.Contains("\t77\"", Game.Screen);
        Game.Run("type Ada the Fourteenth", "click Submit", "click I'm Ready");
        // The 18 typed characters are saved as their first 14.
        Assert.Equal("Ada the Fourte", PlayerPrefs.GetString("Player Name"));
        // The server recorded exactly one startGame, carrying the name as it was saved.
        Assert.Equal(new[] { "Ada the Fourte" }, server.started);
        Assert.True(store.storeActive);

        Game.Load(1);
        // The reload shows the name kept in PlayerPrefs. Submitting an empty name saves Anonymous,
        // and the game stays paused into the store guide.
        Assert.Contains("TextField (225, 80, 150, 20) \"Ada the Fourte\"", Game.Screen);
        Game.Run("type", "click Submit", "wait 0.02");
        Assert.Equal("Anonymous", PlayerPrefs.GetString("Player Name"));
        Assert.Contains("\"CubeShooter Arcade - Store Guide\"", Game.Screen);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void StoreBuysSellsCancelsAndHandsTheWeaponsToThePlayer()
    {
        var shop = Game.Shop();
        Game.Run("click Select Primary");
        Assert.Contains("Grid (50, 95, 100, 50) \"Shotgun\"\nGrid (150, 95, 100, 50) \"Rifle\"\nSelected (250, 95, 100, 50) \"None\"", Game.Screen);
        Game.Run("click Shotgun", "click Purchase", "wait 0.02");
        // Money goes from 150 to 50 for the shotgun and back to 150 on the sale. Purchase followed
        // by Cancel leaves it at 150 and closes the store.
        Assert.Equal(50, shop.money);
        Assert.Contains("\"Primary:\\nShotgun\"", Game.Screen);
        Game.Run("click Sell");
        Assert.Equal(150, shop.money);
        Game.Run("click Purchase", "click Cancel");
        Assert.Equal(150, shop.money);
        Assert.False(store.storeActive);

        Game.Run("press tab", "click Select Primary", "click Shotgun", "click Purchase", "click Done");
        var weapons = Game.Get<playerweapons>("MainCamera").weapons;
        // Done puts the bought gun in slot 1 behind the pistol, leaves the pistol drawn and starts
        // game time again.
        Assert.Equal(new[] { "Pistol", "Shotgun", "nullWeapon", "nullWeapon" }, new[] { weapons[0].name, weapons[1].name, weapons[2].name, weapons[3].name });
        Assert.True(Game.Get<launcherscript>(weapons[0]).gunActive);
        Assert.Equal(1, Time.timeScale);

        Game.Run("press q", "click Select Primary", "click Shotgun", "click Buy Ammo");
        // A clip costs 20, taking money from 50 to 30 and clips from 2 to 3. Sell and then Cancel
        // undo both the clip and the sale: clips 2, money 50, shotgun still owned.
        Assert.Equal(3, Game.Get<launcherscript>(weapons[1]).clips);
        Assert.Equal(30, shop.money);
        Game.Run("click Sell", "click Cancel");
        Assert.Equal((2, 50, true), (Game.Get<launcherscript>(weapons[1]).clips, shop.money, Game.Get<weaponstats>(weapons[1]).purchased));
        Game.Run("press q", "click Select Primary", "click Shotgun", "click Buy Ammo");
        Game.Run("click None", "click Equip", "click Shotgun", "click Sell", "press tab");
        // This time the sale goes through and tab leaves the store keeping it: money goes from 50
        // down to 30 for the clip and up to 80 after the sale, and slot 1 is empty.
        Assert.Equal(80, shop.money);
        Assert.Equal("nullWeapon", weapons[1].name);
        Assert.False(store.storeActive);
    }

    [Fact]
    public void LeaderboardTakesTheScoreAndShowsTheTopAndTheRankOfEachRange()
    {
        // Scores are seeded at 8, 2 and 0 days old, so the week holds Recent and Fresh, the day
        // holds only Fresh, and all time holds all three.
        var server = Game.Server((8, "Ancient", 500), (2, "Recent", 5), (0, "Fresh", 20));
        Game.Begin();
        // The first wave comes 8 s after play begins, so at 8.5 s there is an enemy to kill for a
        // score. The 400 damage to the player then ends the game.
        Game.Run("wait 8.5");
        Game.Damage(Game.Tagged("Enemy")[0], 1000f);
        Game.Run("wait 0.1");
        Game.Damage(GameObject.FindWithTag("Player"), 400f);
        Game.Run("wait 0.1");
        Assert.Contains("\"This Week's High Scores\"", Game.Screen);
        Assert.Contains("\"1   \t\tFresh\"", Game.Screen);
        Assert.Contains("\"2   \t\tTester\"", Game.Screen);
        Assert.Contains("\"3   \t\tRecent\"", Game.Screen);
        Assert.Contains("\"4   \t\t\"", Game.Screen);
        // The server's rank is 1 plus the scores strictly above the player's. Ranks 2 for the week
        // and 3 for all time put Tester's score between Recent's 5 and Fresh's 20. Rows with no
        // entry are still drawn, with an empty name.
        Assert.Contains("\"You are ranked # 2\"", Game.Screen);
        Game.Run("click Today", "wait 0.1");
        Assert.Contains("\"Today's High Scores\"", Game.Screen);
        Assert.Contains("\"3   \t\t\"", Game.Screen);
        Game.Run("click All Time", "wait 0.1");
        Assert.Contains("\"1   \t\tAncient\"", Game.Screen);
        Assert.Contains("\"You are ranked # 3\"", Game.Screen);
    }
}
