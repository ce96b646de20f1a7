/// <summary>
/// Rush skill whose active state is the snake's own rushing flag. It starts when the snake scans
/// food that has an owner, and plays sound 3 only for the player.
/// </summary>
public class SkillRush : Skill
{
    public override bool IsActivated()
    {
        return snake.IsRushing();
    }

    protected override void OnActivate()
    {
        snake.StartRush();
        if (snake.isPlayer)
            GameController.GetInstance().PlaySound(3, 1);
    }

    protected override void OnDeactivate()
    {
        snake.StopRush();
    }

    public override void OnScanFood(Food food)
    {
        if (food.owner != null)
            Activate();
    }
}
