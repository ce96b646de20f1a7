/*
 * Checks game rules through GameManager, GameController, Snake, Skill and skin objects, each test
 * on a freshly started world with empty player data. Some tests call Play to reach a running
 * round, then steer it through scripted input and frame waits with Run, or fill the player's snake
 * with food through Feed. Private static helpers are reached through reflection. Results are read
 * from object state, stored preferences and the lines the game prints.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RuleTests : World
{
    [Fact]
    public void ScoreComparerOrdersByScoreThenKills()
    {
        // The comparer sorts higher scores first: with score 10 against 20, the first snake
        // compares greater.
        Play();
        var snakes = Snakes;
        var comparer = new GameController.ScoreComparer();
        snakes[0].score = 10;
        snakes[1].score = 20;
        Assert.True(comparer.Compare(snakes[0], snakes[1]) > 0);
        // With equal scores of 20, more kills sort first (2 before 1), and equal kills give 0.
        snakes[0].score = 20;
        snakes[0].kills = 2;
        snakes[1].kills = 1;
        Assert.True(comparer.Compare(snakes[0], snakes[1]) < 0);
        snakes[1].kills = 2;
        Assert.Equal(0, comparer.Compare(snakes[0], snakes[1]));
    }

    [Fact]
    public void PickIndexDrawsEachIndexOnce()
    {
        var type = typeof(GameController);
        var indices = new ArrayList();
        // InitIndices and PickIndex are non-public statics, so they are invoked through
        // reflection; InitIndices fills the list with 5 indices.
        type.GetMethod("InitIndices", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { indices, 5 });
        var pick = type.GetMethod("PickIndex", BindingFlags.NonPublic | BindingFlags.Static);
        // Five draws must give each of 0 to 4 exactly once, and every draw removes its index, so
        // the list ends empty.
        var drawn = Enumerable.Range(0, 5).Select(i => (int)pick.Invoke(null, new object[] { indices })).ToArray();
        Assert.Equal(Enumerable.Range(0, 5), drawn.OrderBy(i => i));
        Assert.Empty(indices);
    }

    [Fact]
    public void SkinSpritesRepeatCyclicallyOrFallBackToTheTypeIndex()
    {
        // Zebra's body sprite for index 3 is zebra_body1, and its shadow falls back to the shared
        // "shadow" sprite.
        var zebra = Manager.skins["zebra"];
        Assert.Equal("zebra_body1", zebra.GetBodySprite(3).name);
        Assert.Equal("shadow", zebra.GetBodyShadowSprite(3).name);
        // Tiger gives tiger_body2 for index 2 and tiger_body1 for index 7, with matching shadow
        // names; the random skin has no body sprite at all.
        var tiger = Manager.skins["tiger"];
        Assert.Equal("tiger_body2", tiger.GetBodySprite(2).name);
        Assert.Equal("tiger_body1", tiger.GetBodySprite(7).name);
        Assert.Equal("tiger_body_shadow1", tiger.GetBodyShadowSprite(7).name);
        Assert.Equal("tiger_head_shadow", tiger.headShadowSprite.name);
        Assert.Null(Manager.skins["random"].GetBodySprite(0));
    }

    [Fact]
    public void UseCoinsRefusesShortFundsAndMaySpendToZero()
    {
        Manager.GainCoins(10);
        // A request above the balance returns -1 and spends nothing; spending exactly the balance
        // returns 0, and the stored PlayerCoins value becomes 0.
        Assert.Equal(-1, Manager.UseCoins(11));
        Assert.Equal(10, Manager.playerCoins);
        Assert.Equal(0, Manager.UseCoins(10));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void BuyingShortOfCoinsUnlocksAndSelectsNothing()
    {
        // Ten coins buy neither the gold skin nor skill 1, and skill 0 stays selected with the
        // balance unchanged.
        Manager.GainCoins(10);
        Assert.False(Manager.BuySkin("gold"));
        Assert.False(Manager.IsSkinUnlocked("gold"));
        Assert.False(Manager.IsSkinSelected("gold"));
        Assert.False(Manager.BuySkill(1));
        Assert.False(Manager.IsSkillUnlocked(1));
        Assert.True(Manager.IsSkillSelected(0));
        Assert.Equal(10, Manager.playerCoins);
    }

    [Fact]
    public void ModesExcludeEachOther()
    {
        // Normal mode holds after start, and each setter leaves exactly one mode true.
        Assert.True(Manager.IsNormalMode());
        Manager.SetBraveMode();
        Assert.True(Manager.IsBraveMode());
        Assert.False(Manager.IsNormalMode() || Manager.IsTreasureMode());
        Manager.SetTreasureMode();
        Assert.True(Manager.IsTreasureMode());
        Assert.False(Manager.IsNormalMode() || Manager.IsBraveMode());
        Manager.SetNormalMode();
        Assert.True(Manager.IsNormalMode());
    }

    [Fact]
    public void AnInterstitialShowsAfterEveryThirdGameOver()
    {
        // Six game overs print the interstitial line twice, once after every third.
        for (int i = 0; i < 6; i++)
            Manager.OnGameOver(1, 0, 0);
        Assert.Equal(2, Printed("TaoLu: ShowInterstitial"));
    }

    [Theory]
    [InlineData(5, 3, -180, -90)]
    [InlineData(-5, 3, -90, 0)]
    [InlineData(-5, -3, 0, 90)]
    [InlineData(5, -3, 90, 180)]
    [InlineData(0, 0, -180, 180)]
    public void HeadResetAimsIntoTheOppositeQuadrant(float x, float y, float min, float max)
    {
        Play();
        // Reset picks a random angle, so it is repeated 20 times. From (5, 3) the angle must land
        // in [-180, -91], facing away from the position. At the origin any angle is allowed, and
        // angle equals targetAngle, so the head does not turn.
        for (int i = 0; i < 20; i++)
        {
            Player.head.Reset(new Vector2(x, y));
            Assert.InRange(Player.head.angle, min, max - 1);
            Assert.Equal(Player.head.angle, Player.head.targetAngle);
        }
    }

    [Fact]
    public void SkillsStartOnlyWhenLongEnoughAndStopOnlyWhenActive()
    {
        // With no spawned food and no computer snakes, only the food given by Feed reaches the
        // player.
        Manager.UnlockSkill(1);
        Manager.maxFoodCount = 0;
        Manager.playerOnly = true;
        Play();
        var skill = Player.GetComponent<Skill>();
        // Deactivating an inactive skill prints no cannon sound, and a new, short snake cannot
        // activate.
        skill.Deactivate();
        Assert.Equal(0, Printed("Sound: cannon"));
        skill.Activate();
        Assert.False(skill.IsActivated());
        Feed(30);
        // After growing, a head scale of 2 blocks activation, while a scale of 0 lets it activate.
        Player.head.scale = 2;
        Assert.False(skill.IsActivatable());
        Player.head.scale = 0;
        skill.Activate();
        Assert.True(skill.IsActivated());
    }

    [Fact]
    public void SnakeGrowsToMaxLengthAndShrinksToInitLengthEndingTheSkill()
    {
        Manager.maxFoodCount = 0;
        Manager.playerOnly = true;
        Play();
        // Food of scale 1000 caps length at maxLength, and one more wait brings scale to maxScale,
        // to 3 decimals.
        Feed(1000);
        Assert.Equal(Manager.maxLength, Player.length);
        Run("wait 1");
        Assert.Equal(Manager.maxScale, Player.scale, 3);
        Run("key Space down", "wait 1");
        Assert.True(Player.IsRushing());
        // A huge shrink stops at initLength and ends the rush; after 60 more waits, scale has
        // fallen by shrinkSpeed.
        Player.Shrink(10000);
        Assert.Equal(Manager.initLength, Player.length);
        Assert.False(Player.IsRushing());
        Run("wait 60");
        Assert.Equal(Manager.maxScale - Manager.shrinkSpeed, Player.scale, 2);
    }

    [Fact]
    public void OnlySmartComputerSnakesTurnAwayFromTheBorderAhead()
    {
        // A large scanInterval keeps scans from turning snakes on their own during the waits.
        Manager.scanInterval = 1000;
        Play();
        foreach (var snake in new[] { Snakes.First(s => !s.isPlayer && s.smart), Snakes.First(s => !s.smart) })
        {
            // Each snake is placed at (13, 0) facing angle 0; only the smart one changes its
            // targetAngle.
            snake.head.transform.position = new Vector2(13, 0);
            snake.head.angle = snake.head.targetAngle = 0;
            Run("wait 2");
            Assert.Equal(snake.smart, snake.targetAngle != 0);
        }
    }
}
