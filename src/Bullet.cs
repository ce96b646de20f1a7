using UnityEngine;

/// <summary>
/// A cannon shot, built like a body. Once released it flies for bulletLifeTime and kills the live
/// snake it hits for its own snake; the border, a hit or the end of its life recycles it.
/// </summary>
public class Bullet : Body
{
    float lifeTime;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // A bullet still charging on the head has no velocity.
        if (velocity == Vector2.zero)
            return;
        lifeTime += Time.deltaTime;
        if (lifeTime > GameManager.instance.bulletLifeTime)
            Recycle();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var body = other.GetComponent<Body>();
        if (GameController.GetInstance().IsBorder(other.gameObject))
        {
            Recycle();
        }
        else if (body != null && !(body is Bullet) && body.snake.alive && body.snake != snake)
        {
            snake.Kill(body.snake);
            Recycle();
        }
    }

    void Recycle()
    {
        lifeTime = 0;
        GameController.GetInstance().RecycleBullet(this);
    }
}
