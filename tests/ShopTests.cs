/*
 * Opens the shop with a given balance and clicks skill and skin tiles, then checks unlocks,
 * selection, balance, tile markers and printed lines. A tile selects an owned item, buys one the
 * balance covers, or else prints the Earn line.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : World
{
    /// <summary>
    /// Path prefix shared by every skin tile in the shop.
    /// </summary>
    const string Skins = "Canvas/Mask/Viewport/SkinPanel/";

    void Open(int coins)
    {
        Manager.GainCoins(coins);
        // Coins are added before the shop opens.
        Run("click Canvas/Shop", "wait 2");
    }

    [Fact]
    public void SkillTilesSelectOwnedBuyAffordableElseEarn()
    {
        // 250 coins cannot buy the cannon, so it stays locked. Sneak is bought, and the balance
        // drops to 50, a cost of 200.
        Open(250);
        Run("click Canvas/SkillPanel/SkillCannon", "wait 1");
        Assert.False(Manager.IsSkillUnlocked(1));
        Assert.Equal(1, Printed("TaoLu: Earn"));
        Assert.Equal("locked", Find<Image>("Canvas/SkillPanel/SkillCannon/Marker").sprite.name);
        Run("click Canvas/SkillPanel/SkillSneak", "wait 1");
        Assert.True(Manager.IsSkillSelected(2));
        Assert.Equal(50, Manager.playerCoins);
        Assert.Equal("selected", Find<Image>("Canvas/SkillPanel/SkillSneak/Marker").sprite.name);
        // Selecting the owned rush skill removes the sneak marker and logs an analytics event.
        Run("click Canvas/SkillPanel/SkillRush", "wait 1");
        Assert.True(Manager.IsSkillSelected(0));
        Assert.Null(GameObject.Find("Canvas/SkillPanel/SkillSneak/Marker"));
        Assert.Equal(1, Printed("Analytics: event Shop Select Skill0 0"));
    }

    [Fact]
    public void SkinTilesSelectOwnedBuyAffordableElseEarn()
    {
        // 150 coins fall short of gold's shown 500 cost. Purple leaves 50, so it costs 100, and
        // its coin label disappears once bought.
        Open(150);
        Assert.NotNull(GameObject.Find(Skins + "random/Random"));
        Assert.Equal("500", Find<Text>(Skins + "gold/Coin/Cost").text);
        Run("click " + Skins + "gold", "wait 1");
        Assert.False(Manager.IsSkinUnlocked("gold"));
        Assert.Equal(1, Printed("TaoLu: Earn"));
        Run("click " + Skins + "purple", "wait 1");
        Assert.True(Manager.IsSkinSelected("purple"));
        Assert.Equal(50, Manager.playerCoins);
        Assert.Null(GameObject.Find(Skins + "purple/Coin"));
        Assert.Equal("selected", Find<Image>(Skins + "purple/Marker").sprite.name);
        Run("click " + Skins + "red", "wait 1");
        Assert.True(Manager.IsSkinSelected("red"));
        Assert.Equal(1, Printed("Analytics: event Shop Select Skin_red 0"));
    }
}
