/*
 * Turns axis input into a steering target for the snake and maps the Skill button or Space key to
 * the skill, after the base controller's update has run.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerController : SnakeController
{
    protected override void OnUpdate()
    {
        base.OnUpdate();

        var inputVector = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"),
                                      CrossPlatformInputManager.GetAxis("Vertical"));
        // Only a nonzero input changes the target. When the stick is released, the last heading is
        // kept instead of snapping to Atan2(0, 0).
        if (inputVector.magnitude > Mathf.Epsilon)
            snake.targetAngle = EzUtil.NormalizeAngle(Mathf.Atan2(inputVector.y, inputVector.x) * Mathf.Rad2Deg);
        if (CrossPlatformInputManager.GetButtonDown("Skill") || Input.GetKeyDown(KeyCode.Space))
            skill.Activate();
        else if (CrossPlatformInputManager.GetButtonUp("Skill") || Input.GetKeyUp(KeyCode.Space))
            skill.Deactivate();
    }
}
