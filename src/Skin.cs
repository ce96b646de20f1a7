/*
 * Holds a skin's sprites and color, built from a skin config by looking up sprites named after the
 * skin in the game manager's sprite table. A random skin keeps only its index, name, type and
 * cost, so its sprite arrays stay null and the getters return null. The body getters map any
 * segment index onto the available sprites.
 */
using UnityEngine;

[System.Serializable]
public class Skin
{
    public int index;
    public string name;
    public int type;
    public int cost;
    public Sprite headSprite;
    public Sprite headShadowSprite;
    public Sprite[] bodySprites;
    public Sprite[] bodyShadowSprites;
    public int bodySpriteType;
    public Color color;

    public Skin(int index, GameManager.SkinConfig config)
    {
        this.index = index;
        name = config.name;
        type = config.type;
        cost = config.cost;
        if (!IsRandom())
        {
            headSprite = GameManager.instance.skinSprites[name + "_head"];
            // Type 0 and below share the generic shadow sprite for the head and every segment;
            // other types use their own name_head_shadow and name_body_shadow sprites and numbered
            // variants.
            headShadowSprite = GameManager.instance.skinSprites[type > 0 ? name + "_head_shadow" : "shadow"];
            bodySprites = new Sprite[config.bodySpriteCount];
            bodySprites[0] = GameManager.instance.skinSprites[name + "_body"];
            bodyShadowSprites = new Sprite[config.bodySpriteCount];
            bodyShadowSprites[0] = GameManager.instance.skinSprites[type > 0 ? name + "_body_shadow" : "shadow"];
            for (int i = 1; i < bodySprites.Length; ++i)
            {
                // Extra frames carry a suffix from 1. For example, a count of 3 loads name_body,
                // name_body1 and name_body2.
                bodySprites[i] = GameManager.instance.skinSprites[name + "_body" + i];
                bodyShadowSprites[i] = GameManager.instance.skinSprites[type > 0 ? name + "_body_shadow" + i : "shadow"];
            }
            bodySpriteType = config.bodySpriteType;
            color = GameUtil.HexStringToColor(config.hexColor);
        }
    }

    public bool IsRandom()
    {
        return name == GameManager.RANDOM_SKIN;
    }

    public Sprite GetBodySprite(int index)
    {
        if (bodySprites == null)
            return null;
        // A negative bodySpriteType cycles through the sprites, so index 5 of 3 uses sprite 2.
        // Otherwise, any index past the end uses sprite bodySpriteType for the rest of the body.
        if (bodySpriteType < 0)
            index %= bodySprites.Length;
        else if (index >= bodySprites.Length)
            index = bodySpriteType;
        return bodySprites[index];
    }

    public Sprite GetBodyShadowSprite(int index)
    {
        if (bodyShadowSprites == null)
            return null;
        if (bodySpriteType < 0)
            index %= bodyShadowSprites.Length;
        else if (index >= bodyShadowSprites.Length)
            index = bodySpriteType;
        return bodyShadowSprites[index];
    }
}
