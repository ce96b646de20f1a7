/*
 * Cannon skill. Activating spawns a bullet that rides on the snake's head while each consume tick
 * enlarges the head, and deactivating launches the bullet. With no bullet, the head shrinks by
 * chargeScale each frame until it reaches the snake's scale. Only then is head.scale reset to 0,
 * which IsActivatable requires before another shot. Scan and defend callbacks fire at once and
 * release at the end of the frame.
 */
using UnityEngine;

public class SkillCannon : Skill
{
    Bullet bullet;

    float fireTime;

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (IsActivated())
        {
            bullet.transform.localPosition = snake.head.transform.localPosition;
            bullet.transform.localScale = snake.head.transform.localScale;
            bullet.rotation = snake.head.rotation;
        }
        else if (snake.head.scale > snake.scale)
        {
            snake.head.scale /= GameManager.instance.chargeScale;
            snake.head.transform.localScale = new Vector3(snake.head.scale, snake.head.scale, 1);
        }
        else
        {
            snake.head.scale = 0;
            snake.head.transform.localScale = new Vector3(snake.scale, snake.scale, 1);
        }
    }

    public override bool IsActivated()
    {
        return bullet != null;
    }

    public override bool IsActivatable()
    {
        // A head.scale of 0 marks the head as fully shrunk back after the previous shot.
        return base.IsActivatable() && snake.head.scale == 0;
    }

    protected override void OnActivate()
    {
        bullet = GameController.GetInstance().CreateBullet(snake);
        // Starting the charge at the snake's scale makes head.scale nonzero, which blocks a new
        // shot until the shrink in OnUpdate returns it to 0.
        snake.head.scale = snake.scale;
    }

    protected override void OnDeactivate()
    {
        // Copies the snake's layer onto the bullet and sets it moving at twice the snake's
        // velocity; clearing the field stops OnUpdate from carrying it.
        bullet.gameObject.layer = snake.gameObject.layer;
        bullet.velocity = snake.velocity * 2;
        bullet = null;
        if (snake.isPlayer)
            GameController.GetInstance().PlaySound(5, 1);
    }

    protected override void OnCancel()
    {
        // Hands the bullet to RecycleBullet instead of launching it.
        GameController.GetInstance().RecycleBullet(bullet);
        bullet = null;
    }

    protected override void OnConsume()
    {
        snake.Shrink(snake.bodyWeight);
        // Each tick costs one body weight of length and multiplies the head scale. For example,
        // chargeScale 1.2 from scale 1 gives 1.2 and then 1.44.
        snake.head.scale *= GameManager.instance.chargeScale;
        snake.head.transform.localScale = new Vector3(snake.head.scale, snake.head.scale, 1);
    }

    public override void OnScanHead(Head head)
    {
        base.OnScanHead(head);
        Fire();
    }

    void Fire()
    {
        fireTime = Time.time;
        Activate();
        StartCoroutine(AutoDeactivate());
    }

    System.Collections.IEnumerator AutoDeactivate()
    {
        // Deactivation is deferred to the end of the frame, so a scanned or defensive shot is
        // launched in the frame it was created.
        yield return new WaitForEndOfFrame();
        Deactivate();
    }

    public override void OnDefend()
    {
        base.OnDefend();
        // Defending always turns, but fires only if defendFireInterval seconds have passed since
        // the last Fire.
        if (Time.time - fireTime > GameManager.instance.defendFireInterval)
            Fire();
    }
}
