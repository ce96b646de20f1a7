using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One snake: a head and a chain of bodies, each tracking the one before it, with a skill, a
/// controller and a leaderboard record. Eaten food adds weight, and each bodyWeight of it adds a body.
/// </summary>
public class Snake : MonoBehaviour
{
    public Skin skin;
    public Head head;
    public bool isPlayer;
    public bool smart;
    public bool alive;
    public int score;
    public int kills;
    public int rank;
    public float scale;

    Skill skill;
    Record record;
    List<Body> bodies = new List<Body>();
    Collider2D[] foods = new Collider2D[64];
    float weight;
    float trackTime;
    float killTime;
    int combo;
    bool rushing;
    bool sneaking;

    public static Snake Create(Transform parent, string name, Skin skin, string skillName, Vector2 position, bool smart, bool isPlayer)
    {
        var obj = Instantiate(GameManager.instance.snakePrefab);
        obj.transform.SetParent(parent, false);
        obj.name = name;
        // Each snake gets a layer of its own, counting down from "Snake0" in the order of creation.
        obj.layer = LayerMask.NameToLayer("Snake0") - (parent.childCount - 1);
        var snake = obj.GetComponent<Snake>();
        snake.skin = skin;
        snake.smart = smart;
        snake.isPlayer = isPlayer;
        snake.skill = (Skill)obj.AddComponent(System.Type.GetType(skillName));
        if (isPlayer)
            obj.AddComponent<PlayerController>();
        else
            obj.AddComponent<AIController>();
        snake.head = Head.Create(skin.headSprite, skin.headShadowSprite);
        snake.head.transform.SetParent(obj.transform, false);
        snake.head.gameObject.layer = obj.layer;
        snake.record = GameController.GetInstance().CreateRecord(skin.color, name, isPlayer);
        snake.Reborn(position);
        return snake;
    }

    public int length
    {
        get { return bodies.Count; }
    }

    public Body lastBody
    {
        get { return bodies.Count > 0 ? bodies[bodies.Count - 1] : head; }
    }

    public float bodyWeight
    {
        get { return GameManager.instance.bodyWeight; }
    }

    /// <summary>
    /// Slows by slowSpeed for each body grown; rushing multiplies by rushScale.
    /// </summary>
    public float moveSpeed
    {
        get
        {
            var manager = GameManager.instance;
            var speed = manager.moveSpeed - manager.slowSpeed * (length - manager.initLength);
            return rushing ? speed * manager.rushScale : speed;
        }
    }

    public float maxTurnAngle
    {
        get { return Mathf.Lerp(GameManager.instance.maxTurnAngle, GameManager.instance.minTurnAngle, growth); }
    }

    /// <summary>
    /// 0 at initScale to 1 at maxScale.
    /// </summary>
    float growth
    {
        get { return (scale - GameManager.instance.initScale) / (GameManager.instance.maxScale - GameManager.instance.initScale); }
    }

    public Vector2 velocity
    {
        get { return head.velocity; }
    }

    public float targetAngle
    {
        get { return head.targetAngle; }
        set { head.targetAngle = value; }
    }

    public float turnAngle
    {
        get { return head.turnAngle; }
    }

    public void Turn(float deltaAngle)
    {
        head.Turn(deltaAngle);
    }

    void Update()
    {
        if (!alive)
            return;
        var manager = GameManager.instance;
        // Scale follows length: it grows at once with each body and shrinks back at shrinkSpeed.
        var targetScale = Mathf.Min(manager.maxScale, manager.initScale + (length - manager.initLength) * manager.growSpeed);
        scale = scale < targetScale ? targetScale : Mathf.Max(targetScale, scale - manager.shrinkSpeed * Time.deltaTime);
        // A head that is charging a cannon shot has a scale of its own.
        if (head.scale == 0)
            head.transform.localScale = new Vector3(scale, scale, 1);
        foreach (var body in bodies)
            body.transform.localScale = new Vector3(scale, scale, 1);

        trackTime += Time.deltaTime;
        if (trackTime >= Mathf.Lerp(manager.initTrackInterval, manager.maxTrackInterval, growth))
        {
            trackTime = 0;
            foreach (var body in bodies)
                body.Track();
        }

        var count = GameController.GetInstance().FindFoods(head.position, scale, foods);
        for (int i = 0; i < count; i++)
        {
            var food = foods[i].GetComponent<Food>();
            if (food.eater == null)
                food.eater = this;
        }
    }

    void AddBody()
    {
        var body = Body.Create(skin.GetBodySprite(length), skin.GetBodyShadowSprite(length));
        body.transform.SetParent(transform, false);
        body.gameObject.layer = gameObject.layer;
        body.index = length + 1;
        body.target = lastBody.transform;
        lastBody.nextBody = body;
        // A new body starts on the one before it and falls behind as that one moves on.
        body.transform.position = lastBody.transform.position;
        body.transform.localScale = new Vector3(scale, scale, 1);
        if (sneaking)
            body.StartSneak();
        bodies.Add(body);
    }

    void RemoveBody()
    {
        var body = lastBody;
        bodies.Remove(body);
        lastBody.nextBody = null;
        Destroy(body.gameObject);
    }

    public void Eat(Food food)
    {
        var manager = GameManager.instance;
        score += Mathf.RoundToInt(food.scale * manager.scoreScale);
        weight += food.scale;
        while (weight >= bodyWeight && length < manager.maxLength)
        {
            weight -= bodyWeight;
            AddBody();
        }
        GameController.GetInstance().SetDirtyRecord();
    }

    /// <summary>
    /// Pays weight: a tail body goes for each bodyWeight owed, and at initLength the skill is
    /// exhausted.
    /// </summary>
    public void Shrink(float weight)
    {
        this.weight -= weight;
        while (this.weight < 0 && length > GameManager.instance.initLength)
        {
            this.weight += bodyWeight;
            RemoveBody();
        }
        if (length <= GameManager.instance.initLength)
        {
            this.weight = Mathf.Max(this.weight, 0);
            skill.OnExhaused();
        }
    }

    /// <summary>
    /// Each body becomes a piece of corpse food; the player earns coins for its kills and score.
    /// </summary>
    public void Die()
    {
        if (!alive)
            return;
        alive = false;
        skill.Cancel();
        var manager = GameManager.instance;
        var controller = GameController.GetInstance();
        foreach (var body in bodies)
        {
            controller.GenerateCorpse(this, body.position, manager.corpseScale, skin.color);
            Destroy(body.gameObject);
        }
        bodies.Clear();
        head.gameObject.SetActive(false);
        if (isPlayer)
            manager.GainCoins(Mathf.RoundToInt(kills * manager.killsGainCoinsRatio + score * manager.scoreGainCoinsRatio));
        controller.SetDirtyRecord();
    }

    /// <summary>
    /// Kills within comboInterval of the one before make a combo; the player sees hints of both.
    /// </summary>
    public void Kill(Snake victim)
    {
        if (!victim.alive)
            return;
        var controller = GameController.GetInstance();
        victim.Die();
        kills++;
        combo = Time.time - killTime < GameManager.instance.comboInterval ? combo + 1 : 1;
        killTime = Time.time;
        if (isPlayer)
        {
            controller.ShowKillsHint(string.Format(Localization.GetText("KillsHint"), victim.name), victim.skin.color);
            if (combo > 1)
                controller.ShowComboHint(combo);
        }
        controller.SetDirtyRecord();
    }

    public void Reborn(Vector2 position)
    {
        var manager = GameManager.instance;
        alive = true;
        score = 0;
        kills = 0;
        weight = 0;
        killTime = float.NegativeInfinity;
        scale = manager.initScale;
        head.gameObject.SetActive(true);
        head.Reset(position);
        head.nextBody = null;
        while (length < manager.initLength)
            AddBody();
        GameController.GetInstance().SetDirtyRecord();
    }

    public void UpdateRecord(int rank)
    {
        this.rank = rank;
        record.UpdateRecord(rank, kills, score);
    }

    public bool IsRushing()
    {
        return rushing;
    }

    public void StartRush()
    {
        rushing = true;
    }

    public void StopRush()
    {
        rushing = false;
    }

    public bool IsSneaking()
    {
        return sneaking;
    }

    public void StartSneak()
    {
        sneaking = true;
        foreach (var body in bodies)
            body.StartSneak();
    }

    public void StopSneak()
    {
        sneaking = false;
        foreach (var body in bodies)
            body.StopSneak();
    }
}
