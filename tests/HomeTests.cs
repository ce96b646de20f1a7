using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : World
{
    [Fact]
    public void LaunchLoadsTheDataUnlocksFreeSkinsAndKeepsPlayerData()
    {
        Assert.Equal(1, Printed("Analytics: screen Home"));
        Assert.Equal(1, Printed("TaoLu: Gain"));
        Assert.Equal(10, Manager.skins.Count);
        Assert.Equal("red_body", Manager.skins["red"].bodySprites[0].name);
        Assert.Equal("Slinky", Manager.snakeNames[0]);
        Assert.Equal(new[] { "red", "orange", "yellow", "green", "blue" }, Manager.unlockedSkins);
        Assert.True(Manager.IsSkillUnlocked(0));
        Manager.GainCoins(40);
        Program.Start(prefsFile);
        Assert.Equal(40, GameManager.instance.playerCoins);
    }

    [Fact]
    public void AChineseSystemGetsChineseNamesAndTexts()
    {
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        try
        {
            Program.Start(prefsFile);
            Assert.Equal("小青", Manager.snakeNames[0]);
            Assert.Equal("游客", Localization.GetText("Guest"));
        }
        finally
        {
            Application.systemLanguage = SystemLanguage.English;
            Localization.Init();
        }
    }

    [Fact]
    public void TypedNameIsSavedAndAPasswordOnlySetsItsMode()
    {
        Run("type Canvas/Nickname Bob");
        Assert.Equal("Bob", PlayerPrefs.GetString("PlayerName"));
        Run("type Canvas/Nickname brave");
        Assert.True(Manager.IsBraveMode());
        Run("type Canvas/Nickname treasure");
        Assert.True(Manager.IsTreasureMode());
        Assert.Equal("Bob", PlayerPrefs.GetString("PlayerName"));
    }

    [Fact]
    public void PlayStartsARoundWithTheChosenNameSkinAndSkill()
    {
        Run("type Canvas/Nickname Bob");
        Manager.SelectSkin("green");
        Manager.UnlockSkill(2);
        Play();
        Assert.Equal(1, Printed("Scene: Game"));
        Assert.Equal("Bob", Player.name);
        Assert.Equal("green", Player.skin.name);
        Assert.IsType<SkillSneak>(Player.GetComponent<Skill>());
        Assert.Equal("sneak", Find<Image>("Canvas/SkillButton").sprite.name);
    }

    [Fact]
    public void AGuestPlaysAsGuestWithAnUnlockedRandomSkin()
    {
        Play();
        Assert.StartsWith("Guest", Player.name);
        Assert.Contains(Player.skin.name, Manager.unlockedSkins);
    }

    [Fact]
    public void ShopBadgeShowsWhileSomethingIsAffordable()
    {
        Run("wait 1");
        Assert.Null(GameObject.Find("Canvas/Shop/New"));
        Manager.GainCoins(100);
        Run("wait 1");
        Assert.NotNull(GameObject.Find("Canvas/Shop/New"));
    }

    [Fact]
    public void EscapeInTheShopGoesHomeAndAtHomeQuits()
    {
        Run("click Canvas/Shop", "wait 1", "key Escape down", "wait 40");
        Assert.Equal(2, Printed("Scene: Home"));
        Program.Execute("key Escape down");
        Assert.False(Program.Execute("wait 1"));
        Assert.Equal(1, Printed("Quit"));
    }

    [Fact]
    public void RateShareAndRewardLogAndCallTaoLu()
    {
        Run("click Canvas/Rate", "click Canvas/Share", "click Canvas/Reward");
        Assert.Equal(1, Printed("Analytics: event Home Rate  0"));
        Assert.Equal(1, Printed("TaoLu: Rate"));
        Assert.Equal(1, Printed("Analytics: event Home Share  0"));
        Assert.Equal(1, Printed("TaoLu: Share"));
        Assert.Equal(1, Printed("Analytics: event Reward Click  0"));
        Assert.Equal(1, Printed("TaoLu: Reward"));
        Assert.Null(GameObject.Find("Canvas/Reward"));
    }

    [Fact]
    public void HostCallsAddCoinsShareAtTheEndOfTheFrameAndMute()
    {
        Run("send GameManager OnRewardedFromTaoLu 30", "send GameManager OnGainedFromTaoLu 20");
        Assert.Equal(50, Manager.playerCoins);
        Assert.Equal(2, Printed("Sound: coin"));
        Assert.Equal(1, Printed("Analytics: event Coin Gain FromShare 20"));
        Run("send GameManager Share Hi Play! url Snake");
        Assert.Equal(0, Printed("Share: screenshot with \"Hi\" \"Play!\" url \"Snake\""));
        Run("wait 1");
        Assert.Equal(1, Printed("Share: screenshot with \"Hi\" \"Play!\" url \"Snake\""));
        Run("send GameManager OnToggleSound false", "send GameManager OnRewardedFromTaoLu 1");
        Assert.Equal(2, Printed("Sound: coin"));
    }
}
