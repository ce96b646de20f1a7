/*
 * Base behavior for a snake skill. Unity's Awake, Start and Update forward to the virtual OnAwake,
 * OnStart and OnUpdate hooks, and while the skill reports itself active the snake pays a cost once
 * per consumeInterval seconds. Activate and Deactivate guard the OnActivate and OnDeactivate hooks
 * by the current state. The scan, evade and defend callbacks let other code react to what the
 * snake meets.
 */
using UnityEngine;

public class Skill : MonoBehaviour
{
    protected Snake snake;

    protected float consumeInterval;
    /// <summary>
    /// Seconds accumulated toward the next cost; the value is not reset between activations.
    /// </summary>
    float consumeTime;

    void Awake()
    {
        snake = GetComponent<Snake>();
        consumeInterval = GameManager.instance.skillConsumeInterval;
        consumeTime = 0;
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        if (IsActivated())
            Consume();
        OnUpdate();
    }

    protected virtual void OnAwake() { }

    protected virtual void OnStart() { }

    protected virtual void OnUpdate() { }

    public virtual bool IsActivatable()
    {
        return snake.length > GameManager.instance.initLength;
    }

    public virtual bool IsActivated()
    {
        return false;
    }

    public virtual void Activate()
    {
        // A snake still at its starting length cannot start a skill, and an already active skill
        // is not started twice.
        if (!IsActivated() && IsActivatable())
            OnActivate();
    }

    public virtual void Deactivate()
    {
        if (IsActivated())
            OnDeactivate();
    }

    public virtual void Cancel()
    {
        if (IsActivated())
            OnCancel();
    }

    protected virtual void OnActivate() { }

    protected virtual void OnDeactivate() { }

    /// <summary>
    /// By default cancelling is an ordinary deactivation; subclasses may drop the effect instead.
    /// </summary>
    protected virtual void OnCancel()
    {
        OnDeactivate();
    }

    protected virtual void Consume()
    {
        consumeTime += Time.deltaTime;
        if (consumeTime > consumeInterval)
        {
            OnConsume();
            // Subtracting carries the overshoot forward. For example, interval 0.5 and an
            // accumulated 0.52 leave 0.02 toward the next tick.
            consumeTime -= consumeInterval;
        }
    }

    protected virtual void OnConsume()
    {
        snake.Shrink(snake.scale);
    }

    public virtual void OnExhaused()
    {
        Deactivate();
    }

    public virtual bool OnEvadeForBorder(float distance) { return false; }

    public virtual bool OnEvadeForSnake(float distance) { return false; }

    public virtual void OnReScan()
    {
        Deactivate();
    }

    public virtual void OnScanHead(Head head) { }

    public virtual void OnScanFood(Food food) { }

    /// <summary>
    /// Turns 90 degrees toward the current turn direction; a zero or negative turn angle gives -90.
    /// </summary>
    public virtual void OnDefend()
    {
        if (snake.turnAngle > 0)
            snake.Turn(90);
        else
            snake.Turn(-90);
    }
}
