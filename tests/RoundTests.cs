using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : World
{
    static void Die()
    {
        Player.head.transform.position = new Vector2(Manager.worldRadius, 0);
        Run("wait 2");
    }

    static GameObject Panel
    {
        get { return GameObject.Find("Canvas/GameOverPanel"); }
    }

    [Fact]
    public void AxesTurnTheHeadTowardTheInputCappedPerFrame()
    {
        Play();
        var head = Player.head;
        var before = head.angle;
        Run("axis Horizontal -1", "wait 1");
        Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(before, head.angle)), 0.01f, Player.maxTurnAngle + 0.001f);
        Run("wait 20");
        Assert.Equal(180, head.angle, 3);
        Assert.True(head.velocity.x < 0);
    }

    [Fact]
    public void FoodNearTheHeadIsEatenAndGrowsTheSnake()
    {
        Manager.maxFoodCount = 30;
        Manager.playerOnly = true;
        Play();
        Assert.Equal(30, Controller.foodCount);
        var score = Player.score;
        Feed(10);
        Assert.Equal(score + 50, Player.score);
        Assert.Equal(7, Player.length);
        Assert.True(Player.scale > Manager.initScale);
        Assert.Equal(30, Controller.foodCount);
    }

    [Fact]
    public void ComputerSnakesSpawnDistinctRoamAndAreReborn()
    {
        Play();
        var others = Snakes.Where(s => !s.isPlayer).ToArray();
        Assert.Equal(8, others.Length);
        Assert.Equal(8, others.Select(s => s.name).Distinct().Count());
        Assert.Equal(9, Snakes.Select(s => s.skin.name).Distinct().Count());
        Assert.Single(others, s => s.GetComponent<Skill>() is SkillSneak);
        Assert.Equal(2, others.Count(s => s.smart));
        var start = others[0].head.position;
        others[0].Die();
        Run("wait 60");
        Assert.True(others[0].alive);
        Assert.NotEqual(start, others[0].head.position);
        Run("wait 300");
        Assert.Contains(others, s => s.score > 0);
    }

    [Fact]
    public void RushDoublesSpeedAndPaysLength()
    {
        Manager.maxFoodCount = 0;
        Manager.playerOnly = true;
        Play();
        Feed(30);
        var length = Player.length;
        var speed = Player.moveSpeed;
        Run("key Space down", "wait 1");
        Assert.Equal(speed * Manager.rushScale, Player.moveSpeed, 3);
        Assert.Equal(1, Printed("Sound: rush"));
        Run("wait 90");
        Assert.True(Player.length < length);
        Run("key Space up", "wait 1");
        Assert.False(Player.IsRushing());
    }

    [Fact]
    public void SneakMovesBodiesToTheSneakLayerTinted()
    {
        Manager.UnlockSkill(2);
        Play();
        Feed(30);
        Run("button Skill down", "wait 1");
        var body = Player.lastBody;
        Assert.Equal(LayerMask.NameToLayer("Sneak"), body.gameObject.layer);
        Assert.Equal(Manager.sneakColor.a, body.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1, Printed("Sound: sneak"));
        Run("button Skill up", "wait 1");
        Assert.Equal(Player.gameObject.layer, body.gameObject.layer);
    }

    [Fact]
    public void CannonChargesABulletOnTheHeadAndFiresOnRelease()
    {
        Manager.UnlockSkill(1);
        Play();
        Feed(30);
        Run("key Space down", "wait 40");
        var bullet = GameObject.Find("Bullets").transform.GetChild(0).GetComponent<Bullet>();
        Assert.Equal(Vector2.zero, bullet.velocity);
        Assert.True(Player.head.scale > Player.scale);
        Run("key Space up", "wait 1");
        Assert.NotEqual(Vector2.zero, bullet.velocity);
        Assert.Equal(Player.gameObject.layer, bullet.gameObject.layer);
        Assert.Equal(1, Printed("Sound: cannon"));
    }

    [Fact]
    public void AHeadIntoAnotherBodyDiesAndTheOtherGetsTheKillAndCombo()
    {
        Play();
        var victims = Snakes.Where(s => !s.isPlayer).Take(2).ToArray();
        foreach (var victim in victims)
        {
            var tail = Player.lastBody.position;
            victim.head.transform.position = tail + (tail - Player.head.position).normalized * 0.3f;
            Run("wait 1");
        }
        Assert.Equal(2, Player.kills);
        Assert.Equal(2, Printed("Sound: kill"));
        var foods = GameObject.Find("Foods").transform;
        Assert.Equal(5, Enumerable.Range(0, foods.childCount).Count(i => foods.GetChild(i).GetComponent<Food>().owner == victims[1]));
        Assert.Equal("You killed " + victims[1].name, GameObject.Find("Canvas/KillsHints").transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("2 kills combo!", Find<Text>("Canvas/ComboHints/ComboHint(Clone)").text);
    }

    [Fact]
    public void AHeadIntoTwoBodiesAtOnceGivesOneKill()
    {
        Play();
        var victim = Snakes.First(s => !s.isPlayer);
        var last = Player.lastBody;
        victim.head.transform.position = (last.position + last.prevBody.position) / 2;
        Run("wait 1");
        Assert.False(victim.alive);
        Assert.Equal(1, Player.kills);
        Assert.Equal(1, Printed("Sound: kill"));
        Assert.Null(GameObject.Find("Canvas/ComboHints/ComboHint(Clone)"));
    }

    [Fact]
    public void LeaderboardSortsByScoreAndTintsThePlayersRow()
    {
        Play();
        Feed(10);
        var ranked = Snakes.OrderBy(s => s.rank).ToArray();
        Assert.Equal(Enumerable.Range(1, 9), ranked.Select(s => s.rank));
        // Rows show the scores as they were sorted.
        var scores = ranked.Select(s => int.Parse(Find<Text>("Canvas/Leaderboard/" + s.name + "/Score").text)).ToArray();
        Assert.Equal(scores.OrderByDescending(s => s), scores);
        var row = GameObject.Find("Canvas/Leaderboard/" + Player.name);
        Assert.Equal(-30 * (Player.rank - 1), row.transform.localPosition.y, 3);
        Assert.Equal(0.25f, row.GetComponent<Image>().color.a);
        Assert.Null(GameObject.Find("Canvas/Leaderboard/" + ranked.First(s => !s.isPlayer).name).GetComponent<Image>());
        Assert.Equal(Player.score.ToString(), Find<Text>("Canvas/Score").text);
    }

    [Fact]
    public void GameOverOpensThePanelCountsUpAndEarnsCoins()
    {
        Play();
        Feed(20);
        var score = Player.score;
        Die();
        Assert.False(Player.alive);
        Assert.NotNull(Panel);
        Run("wait 70");
        Assert.Equal(score.ToString(), Find<Text>("Canvas/GameOverPanel/InnerPanel/Score/Text").text);
        Assert.Equal("0", Find<Text>("Canvas/GameOverPanel/InnerPanel/Kills/Text").text);
        Assert.Equal(Mathf.RoundToInt(score * Manager.scoreGainCoinsRatio), Manager.playerCoins);
        Assert.Equal(1, Printed("Sound: gameover"));
        Assert.Equal(1, Printed("Analytics: event Score GameOver " + score + " 0"));
    }

    [Fact]
    public void RestartClosesThePanelAndThePlayerIsReborn()
    {
        Play();
        Die();
        Run("click Canvas/GameOverPanel/InnerPanel/Restart", "wait 30");
        Assert.Null(Panel);
        Assert.True(Player.alive);
        Assert.Equal(Manager.initLength, Player.length);
    }

    [Fact]
    public void EscapeShowsTheBackHintThenGoesHome()
    {
        Play();
        Run("key Escape down", "wait 1");
        Assert.Equal("Press back again to go home", Find<Text>("Canvas/Toasts/Toast(Clone)").text);
        Run("key Escape down", "wait 40");
        Assert.Equal(2, Printed("Scene: Home"));
    }

    [Fact]
    public void EscapeOrHomeOnTheGameOverPanelGoesHome()
    {
        Play();
        Die();
        Run("key Escape down", "wait 40");
        Assert.Equal(2, Printed("Scene: Home"));
        Play();
        Die();
        Run("click Canvas/GameOverPanel/InnerPanel/Home", "wait 40");
        Assert.Equal(3, Printed("Scene: Home"));
    }

    [Fact]
    public void BraveModeGivesEveryComputerSnakeACannon()
    {
        Run("type Canvas/Nickname brave");
        Play();
        Assert.Equal("Brave mode: every snake has a cannon!", Find<Text>("Canvas/Toasts/Toast(Clone)").text);
        Assert.All(Snakes.Where(s => !s.isPlayer), s => Assert.IsType<SkillCannon>(s.GetComponent<Skill>()));
    }

    [Fact]
    public void TreasureModeFoodIsCoinsThatThePlayerCollects()
    {
        Run("type Canvas/Nickname treasure");
        Play();
        Assert.Equal("Treasure mode: every food is a coin!", Find<Text>("Canvas/Toasts/Toast(Clone)").text);
        Assert.True(GameObject.Find("Foods").GetComponentInChildren<Food>().IsCoin());
        var coins = Manager.playerCoins;
        Feed(1);
        Assert.NotNull(GameObject.Find("Canvas/CoinPanel/CoinHint(Clone)"));
        Run("wait 70");
        Assert.True(Manager.playerCoins > coins);
    }
}
