using UnityEngine;

/// <summary>
/// Base of the controllers: steers its snake and uses its skill while the snake lives.
/// </summary>
public class SnakeController : MonoBehaviour
{
    protected Snake snake;
    protected Skill skill;

    void Awake()
    {
        snake = GetComponent<Snake>();
        skill = GetComponent<Skill>();
    }

    void Update()
    {
        if (snake.alive)
            OnUpdate();
    }

    protected virtual void OnUpdate()
    {
    }
}
