/*
 * Steers and moves a snake's head and reacts to its collisions. Turn only sets a target heading;
 * each Update moves the actual angle toward it by at most the snake's maxTurnAngle, and each
 * FixedUpdate turns that angle into a velocity at the snake's moveSpeed. Touching the border makes
 * the snake die, and touching a living body part of another snake calls that snake's Kill with
 * this snake.
 */
using UnityEngine;

public class Head : Body
{
    public float angle;
    public float targetAngle;
    public float scale;

    /// <summary>
    /// Shortest signed difference: angle 170 and target -170 give 20, not -340, so the clamp in
    /// OnUpdate turns 10 of it in one frame.
    /// </summary>
    public float turnAngle
    {
        get { return Mathf.DeltaAngle(angle, targetAngle); }
    }

    public static Head Create(Sprite sprite, Sprite shadowSprite)
    {
        var obj = GameObject.Instantiate(GameManager.instance.headPrefab);
        var head = obj.GetComponent<Head>();
        head.sprite = sprite;
        head.shadowSprite = shadowSprite;
        return head;
    }

    protected override void OnStart()
    {
        base.OnStart();
        index = 0;
        scale = 0;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        var deltaAngle = Mathf.Clamp(turnAngle, -snake.maxTurnAngle, snake.maxTurnAngle);
        angle = EzUtil.NormalizeAngle(angle + deltaAngle);
    }
	
    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        var direction = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        velocity = direction * snake.moveSpeed;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (GameController.GetInstance().IsBorder(other.gameObject))
        {
            snake.Die();
        }
        else
        {
            var body = other.GetComponent<Body>();
            if (body != null && body.snake.alive && body.snake != this.snake)
            {
                body.snake.Kill(this.snake);
            }
        }
    }

    public void Turn(float deltaAngle)
    {
        targetAngle = EzUtil.NormalizeAngle(angle + deltaAngle);
    }

    public void Reset()
    {
        Reset(GameManager.instance.RandomPosition());
    }

    /// <summary>
    /// Spawns facing into the quarter toward the origin: a position with x &gt; 0 and y &gt;= 0
    /// gets an integer heading from -180 to -91, and the exact origin falls through to any heading.
    /// </summary>
    public void Reset(Vector2 position)
    {
        scale = 0;
        transform.position = position;
        if (transform.position.x > 0 && transform.position.y >= 0)
        {
            angle = targetAngle = Random.Range(-180, -90);
        }
        else if (transform.position.x <= 0 && transform.position.y > 0)
        {
            angle = targetAngle = Random.Range(-90, 0);
        }
        else if (transform.position.x < 0 && transform.position.y <= 0)
        {
            angle = targetAngle = Random.Range(0, 90);
        }
        else if (transform.position.x >= 0 && transform.position.y < 0)
        {
            angle = targetAngle = Random.Range(90, 180);
        }
        else
        {
            angle = targetAngle = Random.Range(-180, 180);
        }
    }
}
