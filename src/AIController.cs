using System.Linq;
using UnityEngine;

/// <summary>
/// Drives a computer snake. Smart snakes probe ahead to evade and defend their bodies; every
/// scanInterval each snake rescans its radar, heads for the nearest free food and shows its skill the
/// food and the heads around it.
/// </summary>
public class AIController : SnakeController
{
    Collider2D[] found = new Collider2D[256];
    float scanTime;
    float evadeTime;
    int evadeTries;
    float defendTime = float.NegativeInfinity;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (snake.smart)
            Probe();
        scanTime += Time.deltaTime;
        if (scanTime >= GameManager.instance.scanInterval)
        {
            scanTime = 0;
            skill.OnReScan();
            Scan();
        }
    }

    /// <summary>
    /// The point a snake's probe looks at: probeDistance ahead, farther when faster, times its scale.
    /// </summary>
    static Vector2 Ahead(Snake target)
    {
        var manager = GameManager.instance;
        var distance = (manager.probeDistance + manager.probeDistanceScale * target.moveSpeed) * target.scale;
        return target.head.position + target.velocity.normalized * distance;
    }

    /// <summary>
    /// The nearest border or other snake between the head and its probe goes to the skill first; else
    /// the snake turns away from it, at most evadeTriesLimit times within evadeTimeLimit.
    /// </summary>
    void Probe()
    {
        var manager = GameManager.instance;
        var controller = GameController.GetInstance();
        var head = snake.head.position;
        var ahead = Ahead(snake);
        var radius = manager.probeScale * snake.scale / 2;
        var min = new Vector2(Mathf.Min(head.x, ahead.x) - radius, Mathf.Min(head.y, ahead.y) - radius);
        var max = new Vector2(Mathf.Max(head.x, ahead.x) + radius, Mathf.Max(head.y, ahead.y) + radius);
        var count = controller.FindBlocks(min, max, found, 1 << snake.gameObject.layer);
        if (count == 0)
            return;
        var block = found.Take(count).OrderBy(c => Vector2.Distance(head, c.transform.position)).First();
        var handled = controller.IsBorder(block.gameObject)
            ? skill.OnEvadeForBorder(manager.worldRadius - Mathf.Max(Mathf.Abs(head.x), Mathf.Abs(head.y)))
            : skill.OnEvadeForSnake(Vector2.Distance(head, block.transform.position) - snake.scale / 2);
        if (handled)
            return;
        if (Time.time - evadeTime > manager.evadeTimeLimit)
            evadeTries = 0;
        if (evadeTries < manager.evadeTriesLimit)
        {
            evadeTries++;
            evadeTime = Time.time;
            snake.Turn(snake.head.AngleTo(block.transform) > 0 ? -90 : 90);
        }
    }

    void Scan()
    {
        var manager = GameManager.instance;
        var controller = GameController.GetInstance();
        var head = snake.head;
        var radar = manager.radarScale * snake.scale;
        Food nearest = null;
        var count = controller.FindFoods(head.position, radar, found);
        for (int i = 0; i < count; i++)
        {
            var food = found[i].GetComponent<Food>();
            if (food.eater == null && (nearest == null || Vector2.Distance(head.position, food.transform.position) < Vector2.Distance(head.position, nearest.transform.position)))
                nearest = food;
        }
        if (nearest != null)
        {
            snake.Turn(head.AngleTo(nearest.transform));
            skill.OnScanFood(nearest);
        }
        else
        {
            snake.Turn(Random.Range(-90f, 90f));
        }

        count = controller.FindBlocks(head.position, radar, found, 1 << snake.gameObject.layer);
        for (int i = 0; i < count; i++)
        {
            var other = found[i].GetComponent<Head>();
            if (other == null || !other.snake.alive)
                continue;
            skill.OnScanHead(other);
            // A head whose probe touches one of this snake's bodies threatens it.
            var threat = controller.FindBlock(Ahead(other.snake), manager.probeScale * other.snake.scale / 2, ~(1 << snake.gameObject.layer)) != null;
            if (snake.smart && threat && Time.time - defendTime > manager.defendTimeLimit)
            {
                defendTime = Time.time;
                skill.OnDefend();
            }
        }
    }
}
