/// <summary>
/// Sneak skill tied to the snake's sneaking flag. Each tick costs one body weight, and defending
/// does nothing.
/// </summary>
public class SkillSneak : Skill
{
    public override bool IsActivated()
    {
        return snake.IsSneaking();
    }

    protected override void OnActivate()
    {
        snake.StartSneak();
        if (snake.isPlayer)
            GameController.GetInstance().PlaySound(4, 1);
    }

    protected override void OnDeactivate()
    {
        snake.StopSneak();
    }

    protected override void OnConsume()
    {
        snake.Shrink(snake.bodyWeight);
    }

    public override bool OnEvadeForBorder(float distance)
    {
        if (!IsActivated())
            return false;
        // Calls OnDeactivate directly because the skill is already known to be active, and reports
        // the border as handled.
        OnDeactivate();
        return true;
    }

    public override bool OnEvadeForSnake(float distance)
    {
        if (IsActivated())
            return true;
        // Sneaking starts only when another snake is within safeDistance and the skill is
        // activatable; true signals an evasion.
        if (distance > GameManager.instance.safeDistance || !IsActivatable())
            return false;
        OnActivate();
        return true;
    }

    public override void OnDefend() { }
}
