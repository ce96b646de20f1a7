using UnityEngine;

/// <summary>
/// A piece of food, or of a dead snake's corpse (owner). Once a snake claims it as its eater, it is
/// sucked to that snake's head and eaten there; an eater that dies lets it go.
/// </summary>
public class Food : MonoBehaviour
{
    public Snake owner;
    public Snake eater;
    public float scale;

    public bool IsCoin()
    {
        return GetComponent<SpriteRenderer>().sprite == GameManager.instance.coinSprite;
    }

    void Update()
    {
        if (eater == null)
            return;
        if (!eater.alive)
        {
            eater = null;
            return;
        }
        var head = eater.head.transform.position;
        transform.position = Vector2.MoveTowards(transform.position, head, GameManager.instance.suckSpeed * Time.deltaTime);
        if (Vector2.Distance(transform.position, head) < eater.scale / 2)
        {
            var controller = GameController.GetInstance();
            eater.Eat(this);
            if (IsCoin() && eater.isPlayer)
                controller.ShowCoinHint();
            controller.DestroyFood(this);
        }
    }
}
