/*
 * Runs the main menu through scripted GameRun commands and checks the UI texts, the log and static
 * game state such as Player.instance, Inventory, LevelList and BowList. Many tests set that state
 * directly before clicking, so the menu must pick up values it did not write itself. Persistence
 * is checked by starting another GameRun on the same DataPath and reading the static state again.
 * Store purchases fail unless the test marks the next one as paid.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's jobs: start, language, challenges panel, bow selection, shop, abilities, ad, clearing data, rating.</summary>
public class MenuTests
{
    /// <summary>
    /// GameObject.Find skips inactive objects, so both helpers throw NullReferenceException on a
    /// hidden or missing path instead of returning a default.
    /// </summary>
    static float Fill(string path) { return GameObject.Find(path).GetComponent<Image>().fillAmount; }
    static bool On(string button) { return GameObject.Find(button).GetComponent<Button>().interactable; }

    [Fact]
    public void StartCreatesTheSaveFilesAndASecondRunReadsThemBack()
    {
        var run = new GameRun().Do("wait 2");
        foreach (var f in new[] { "profiles.amt", "levels.amt", "itemstorage.amt" })
            Assert.True(File.Exists(Path.Combine(run.DataPath, f)), f);
        // A newly created profile is a level-1 Guest with no coins and an empty experience bar, 0
        // wide.
        Assert.Equal("Guest", run.Text("HUD/PlayerName"));
        Assert.Equal("1", run.Text("HUD/PlayerLevel"));
        Assert.Equal("0", run.Text("HUD/PlayerCoins"));
        Assert.Equal("Version 1.0", run.Text("HUD/Version"));
        Assert.Equal(0, ((RectTransform)GameObject.Find("HUD/ExpBar/Bar").transform).sizeDelta.x);
        Assert.Equal("Practice", run.Text("Menu/ButtonPractice/Text"));
        Assert.Contains("AudioSource: play music_1", run.Log);
        Assert.Contains("[Inventory] Bow AMT Starter added", run.Log);
        run.NoErrors();

        // The device sign-in gave the profile its backend id; the next start reads it from the files.
        var again = new GameRun(dataPath: run.DataPath);
        // The missing "Creating new" line shows the second start found the files, and the profile
        // line carries the id player-1 that the first start obtained.
        Assert.DoesNotContain("Creating new", again.Log);
        Assert.Contains("[Profiles] Perfil actual cargado: Guest (player-1)", again.Log);
        Assert.Contains("[Inventory] Item storage data loaded", again.Log);
        again.NoErrors();

        // A second Init keeps what is not saved yet; a levels file with fewer levels gains the new ones.
        Inventory.AddProArrows(3);
        Inventory.Init();
        Assert.Equal(3, Inventory.CountProArrows());
        LevelList.Select("practice_01").BestScore = 77;
        // Replaces levels.amt with a BinaryFormatter list holding only practice_01 at best score
        // 77. The next start must keep that 77 and still supply challenge_03.
        using (var f = File.Create(Path.Combine(run.DataPath, "levels.amt")))
            new BinaryFormatter().Serialize(f, new List<Level> { LevelList.Select("practice_01") });
        new GameRun(dataPath: run.DataPath).NoErrors();
        Assert.Equal(77, LevelList.Select("practice_01").BestScore);
        Assert.NotNull(LevelList.Select("challenge_03"));
    }

    [Fact]
    public void LanguageFlagOpensTheChoiceAndAPickRerendersTheTexts()
    {
        // Starting with Spanish set shows the Spanish texts with the language list closed.
        var run = new GameRun(language: "Spanish");
        Assert.Equal("Practicar", run.Text("Menu/ButtonPractice/Text"));
        Assert.False(run.Active("Languages/eng"));
        // Clicking the current flag opens the other choices without changing any text.
        run.Do("click spa");
        Assert.True(run.Active("Languages/eng") && run.Active("Languages/por"));
        Assert.Equal("Practicar", run.Text("Menu/ButtonPractice/Text"));
        // The pick re-renders the texts at once and closes the list, so spa is no longer active.
        run.Do("click por");
        Assert.Equal("Praticar", run.Text("Menu/ButtonPractice/Text"));
        Assert.Equal("Bem-vindo", run.Text("Menu/Welcome"));
        Assert.False(run.Active("Languages/spa"));
        // Clicking the current flag por reopens the list, and eng then switches the texts to
        // English.
        run.Do("click por\nclick eng");
        Assert.Equal("Settings", run.Text("Menu/ButtonSettings/Text"));
        run.NoErrors();
    }

    [Fact]
    public void ChallengesPanelLocksByLevelAndShowsEachChallengesOwnRules()
    {
        // The new profile is level 1, so challenge_01 shows its lock and challenge_02's button is
        // not interactable.
        var run = new GameRun().Do("wait 1\nclick ButtonChallenges");
        Assert.True(run.Active("challenge_01/Bloqueado"));
        Assert.Equal("Reach level 4 to unlock.", run.Text("challenge_03/Bloqueado/Text"));
        Assert.False(On("challenge_02"));
        Assert.Equal("Hit the Targets", run.Text("ChallengesPanel/ChallengeTitle"));

        // Level 2 (50 exp) opens the first two; the third waits for level 4.
        Player.instance.Exp = 50;
        LevelList.Select("challenge_02").BestScore = 120;
        // Closing and reopening makes the panel read the changed Exp and BestScore.
        run.Do("click ChallengesPanel/ButtonClose\nclick ButtonChallenges");
        Assert.False(run.Active("challenge_01/Bloqueado"));
        Assert.True(On("challenge_02"));
        Assert.False(On("challenge_03"));
        run.Do("click challenge_02");
        Assert.Equal("Infinite Desert", run.Text("ChallengesPanel/ChallengeTitle"));
        Assert.StartsWith("How big is the desert?", run.Text("ChallengesPanel/Rules"));
        // The rules end with the challenge's time limit, which is 40 for challenge_02.
        Assert.EndsWith("Time: 40", run.Text("ChallengesPanel/Rules"));
        Assert.Equal("Best Score: 120", run.Text("ChallengesPanel/BestScore"));

        // Issue 7, mend 1: each button shows its own challenge's rules.
        Player.instance.Exp = 250;
        run.Do("click ChallengesPanel/ButtonClose\nclick ButtonChallenges\nclick challenge_03");
        Assert.Equal("Breaking Bottles", run.Text("ChallengesPanel/ChallengeTitle"));
        Assert.StartsWith("Flying bottles?", run.Text("ChallengesPanel/Rules"));
        run.Do("click challenge_01");
        // Clicking a challenge sets GameController.sceneToPlay as well as the shown title and
        // rules.
        Assert.Equal("challenge_01", GameController.sceneToPlay);
        Assert.StartsWith("Targets are going up and down!", run.Text("ChallengesPanel/Rules"));
        run.NoErrors();
    }

    [Fact]
    public void SelectBowShowsOwnedBowsWithStatBarsAndTheAimOptions()
    {
        var run = new GameRun().Do("wait 1");
        // 600 coins cover the 500 price of AMT Escuela, so two bows are owned: AMT Starter and AMT
        // Escuela.
        Player.instance.Coins = 600;
        run.Do("click ButtonShop\nclick CategoryBows/ButtonNext\nclick ButtonBuy\nclick ShopPanel/ButtonClose");
        run.Do("click ButtonChallenges\nclick ButtonPlayChallenge");
        Assert.True(run.Active("SelectGear"));
        // Start looks from index 10 and steps on to the first owned bow after the first slot.
        // Issue 7, mend 2: the bars are filled in proportion (AMT Escuela: power 25 of 60).
        Assert.Equal("AMT Escuela", run.Text("SelectGear/BowName"));
        var bow = BowList.Select("amt_escuela");
        // Power is divided by 60 and the other stats by 10. Escuela's 25 power gives 25 / 60 ≈
        // 0.417, checked to three places.
        Assert.Equal(25 / 60f, Fill("SelectGear/Stats/PowerBar"), 3);
        Assert.Equal(bow.BaseStability / 10f, Fill("SelectGear/Stats/StabilityBar"), 3);
        Assert.Equal(bow.BaseReloading / 10f, Fill("SelectGear/Stats/ReloadBar"), 3);
        Assert.True(Fill("SelectGear/Stats/StabilityBar") > 0 && Fill("SelectGear/Stats/ReloadBar") > 0);
        // Only owned bows are offered: next skips the unowned ones and wraps to the first.
        run.Do("click SelectGear/ButtonNext");
        // With two owned bows, each Next alternates between them. Starter's 20 power fills 20 / 60
        // ≈ 0.333.
        Assert.Equal("AMT Starter", run.Text("SelectGear/BowName"));
        Assert.Equal(20 / 60f, Fill("SelectGear/Stats/PowerBar"), 3);
        run.Do("click SelectGear/ButtonNext");
        Assert.Equal("AMT Escuela", run.Text("SelectGear/BowName"));

        // No gyroscope here: the status shows and the buttons stay the aim.
        Assert.False(run.Active("SelectGear/GyroStatus"));
        // Choosing gyro aim with no gyroscope shows the status and leaves the aim option at
        // Buttons.
        run.Do("click ButtonAimGyro");
        Assert.True(run.Active("SelectGear/GyroStatus"));
        Assert.Equal(GameSettings.AimOptions.Buttons, GameSettings.GetAimOption());
        run.NoErrors();
        // PlayButton stores the shown bow as SelectedBow and loads challenge_01.
        run.Do("click PlayButton");
        Assert.Equal("amt_escuela", Player.instance.SelectedBow.Id);
        Assert.Equal("challenge_01", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ShopBuysABowWithCoinsAndArrowsAndCoinsForMoneyOnlyWhenPaid()
    {
        var run = new GameRun().Do("wait 1");
        Player.instance.Coins = 600;
        run.Do("click ButtonShop");
        Assert.Equal("AMT Starter", run.Text("ShopPanel/ItemTitle"));
        Assert.False(On("ButtonBuy")); // owned already
        run.Do("click CategoryBows/ButtonNext");
        // The second bow costs 500 coins, so the buy button turns on with 600.
        Assert.Equal("500", run.Text("BuyWithCoins/Price"));
        // Issue 7, mend 2: AMT Escuela's power 25 of 60.
        Assert.Equal(25 / 60f, Fill("ShopPanel/Stats/PowerBar"), 3);
        Assert.True(Fill("ShopPanel/Stats/StabilityBar") > 0 && Fill("ShopPanel/Stats/ReloadBar") > 0);
        Assert.True(On("ButtonBuy"));
        run.Do("click ButtonBuy");
        // 600 - 500 leaves 100 coins, and the button turns off because the bow is now owned.
        Assert.Equal("100", run.Text("HUD/PlayerCoins"));
        Assert.True(Inventory.IsBowOwned("amt_escuela"));
        Assert.False(On("ButtonBuy"));
        Assert.Contains("[ShopManager] Compraste el arco AMT Escuela", run.Log);

        run.Do("click ButtonArrows\nclick CategoryArrows/ButtonNext\nclick CategoryArrows/ButtonNext");
        Assert.Equal("Zero Wind", run.Text("ShopPanel/ItemTitle"));
        // An unpaid purchase fails with the product id plus a _google suffix, and no arrows are
        // added.
        run.Do("click ButtonBuyArrows");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'arrow_zero_wind_100_google'", run.Log);
        Assert.Equal("In your inventory: 0", run.Text("CategoryArrows/InInventory"));
        // Paid only through the test's own call: the game's paid branch adds 100 Zero Wind arrows and saves them.
        UnityEngine.Purchasing.UnityPurchasing.SetNextPurchasePaidForTest();
        run.Do("click ButtonBuyArrows");
        // The paid purchase logs the id without the suffix and adds 100 Zero Wind arrows.
        Assert.Contains("[IAPManager] ProcessPurchase: PASS. Product: 'arrow_zero_wind_100'", run.Log);
        Assert.Equal(100, Inventory.CountProArrows());
        run.Do("click ButtonCoins\nclick ButtonCoins1");
        // The coin pack is not marked as paid, so it fails and the coins stay at 100.
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'coins_1_google'", run.Log);
        Assert.Equal("100", run.Text("HUD/PlayerCoins"));
        run.NoErrors();

        // The bought bow and arrows are read back by the next start.
        new GameRun(dataPath: run.DataPath);
        Assert.True(Inventory.IsBowOwned("amt_escuela"));
        Assert.Equal(100, Inventory.CountProArrows());
    }

    [Fact]
    public void ShopBuyButtonStaysOffWithTooFewCoins()
    {
        var run = new GameRun().Do("wait 1");
        // 499 is one coin short of the 500 price.
        Player.instance.Coins = 499;
        run.Do("click ButtonShop\nclick CategoryBows/ButtonNext");
        Assert.False(On("ButtonBuy"));
        run.Do("click ButtonBuy");
        // The refusal appears in GameHost.Output, because a button that is not interactable never
        // reaches the game.
        Assert.Contains("button ButtonBuy is not interactable", GameHost.Output);
        Assert.False(Inventory.IsBowOwned("amt_escuela"));
        Assert.Equal(499, Player.instance.Coins);
        Player.instance.Coins = 500; // exactly the price is enough
        // Moving away and back makes the shop compare the price with the new 500 coins.
        run.Do("click CategoryBows/ButtonPrevious\nclick CategoryBows/ButtonNext");
        Assert.True(On("ButtonBuy"));
    }

    [Fact]
    public void AbilitiesSpendPointsAndSave()
    {
        var run = new GameRun().Do("wait 1");
        Player.instance.Exp = 150; // level 3: three points
        run.Do("click ButtonAbilities");
        Assert.Equal(1f, GameObject.Find("CanvasAbilities").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("You have 3 point(s) to spend.", run.Text("CanvasAbilities/PointsToSpend"));
        // All three points are spent, two on Agility and one on Focus, so Strength's up button
        // turns off.
        run.Do("click Agility/Up\nclick Agility/Up\nclick Focus/Up");
        Assert.False(On("Strength/Up")); // no points left
        // Down returns one Agility point. Saving then keeps Agility 1 and Focus 1 and leaves 1
        // point unspent, which the menu notice shows.
        run.Do("click Agility/Down\nclick Focus/Info");
        Assert.Equal("1", run.Text("Agility/Value"));
        Assert.Equal("Focus - Reduces involuntary hand movement.", run.Text("CanvasAbilities/Info"));
        run.Do("click CanvasAbilities/ButtonSave");
        Assert.Equal(1, Player.instance.Agility);
        Assert.Equal(1, Player.instance.Focus);
        Assert.Equal("1", run.Text("AvisoPuntosParaGastar/Text"));
        Assert.Contains("Backend: SAVE_PLAYER_DATA", run.Log);
        // Saving writes the profile and sends SAVE_PLAYER_DATA, then hides the panel by setting
        // its alpha to 0.
        Assert.Equal(0f, GameObject.Find("CanvasAbilities").GetComponent<CanvasGroup>().alpha);

        // A point given and the panel closed unsaved: reopened, no down button takes one away.
        run.Do("click ButtonAbilities\nclick Agility/Up\nclick CanvasAbilities/ButtonClose\nclick ButtonAbilities");
        Assert.False(On("Agility/Down"));
        run.NoErrors();
    }

    [Fact]
    public void SavingAbilitiesWithNoChangeSavesNothing()
    {
        var run = new GameRun().Do("wait 1");
        // Only log lines written after this count are searched, so save lines from the start
        // itself cannot match.
        int saves = Engine.LogLines.Count;
        // A point given and taken back is no change either.
        run.Do("click ButtonAbilities\nclick Agility/Up\nclick Agility/Down\nclick CanvasAbilities/ButtonSave");
        var after = string.Join("\n", Engine.LogLines.GetRange(saves, Engine.LogLines.Count - saves));
        Assert.Contains("[Habilities Panel] Ningun cambio realizado. Ignorando Save.", after);
        Assert.DoesNotContain("[Profiles] Saved", after);
        Assert.DoesNotContain("SAVE_PLAYER_DATA", after);
        Assert.Equal(0, Player.instance.Agility);
    }

    [Fact]
    public void RewardedAdGivesFiveZeroWindArrowsAndAMessage()
    {
        var run = new GameRun().Do("wait 1\nclick ButtonViewAd");
        // The inventory count is 5 arrows, and the message text is checked exactly as it appears.
        Assert.Equal(5, Inventory.CountProArrows());
        Assert.Equal("Added 10 Zero Wind arrows to your inventory.", run.Text("MessagesManager/Message"));
        Assert.Contains("AudioSource: play win_notification_2", run.Log);
        run.Do("wait 1\nclick ButtonShop\nclick ButtonArrows");
        Assert.Equal("In your inventory: 5", run.Text("CategoryArrows/InInventory"));
        run.NoErrors();
        // A new run on the same data folder must read the 5 arrows back, which proves the reward
        // was saved.
        new GameRun(dataPath: run.DataPath);
        Assert.Equal(5, Inventory.CountProArrows());
    }

    [Fact]
    public void ClearDataResetsTheLocalFilesAndClearCloudDataDeletesTheSave()
    {
        // Gives Clear Data something to undo: 5 ad arrows and one saved Agility point.
        var run = new GameRun().Do("wait 1\nclick ButtonViewAd\nclick ButtonAbilities\nclick Agility/Up\nclick CanvasAbilities/ButtonSave");
        Assert.Equal(1, Player.instance.Agility);
        // Clear Data deletes the files and writes new ones. profiles.amt exists again, Agility is
        // 0, no arrows are left, and the level-1 point is unspent again.
        run.Do("click ButtonSettings\nclick ButtonClearData");
        Assert.Contains("[GameController] Deleted profiles.amt", run.Log);
        Assert.Equal(0, Player.instance.Agility);
        Assert.Equal(0, Inventory.CountProArrows());
        Assert.Equal("1", run.Text("AvisoPuntosParaGastar/Text"));
        Assert.True(File.Exists(Path.Combine(run.DataPath, "profiles.amt")));

        run.Do("click ButtonClearCloudData\nwait 0.5");
        Assert.Contains("[GameSparksManager] Deleted player data from GameSparks...", run.Log);
        run.NoErrors();
        // The backend holds no save now: the next start makes a new one.
        var again = new GameRun(dataPath: run.DataPath).Do("wait 1");
        Assert.Contains("There is no data for this player in GameSparks", again.Log);
    }

    [Fact]
    public void RateAppOpensTheStoreLink()
    {
        var run = new GameRun().Do("click ButtonSettings\nclick ButtonRateApp");
        // Only the store link's prefix is checked, not the app id after "id=".
        Assert.Contains("Application.OpenURL: market://details?id=", run.Log);
        run.NoErrors();
    }
}
