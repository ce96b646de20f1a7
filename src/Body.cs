/*
 * A snake segment that wraps a Rigidbody2D, its own sprite and a child shadow sprite. Each segment
 * steers toward its target transform at the owning snake's speed. Sneaking swaps its physics layer
 * and tint. The shadow is moved to a fixed offset every frame and every physics step.
 */
using UnityEngine;

public class Body : MonoBehaviour
{
	public int index;
	public Body nextBody;
	public Transform target;
	public Transform shadow;

	// Component
	protected Snake _snake;
	protected Rigidbody2D body2D;
	protected SpriteRenderer spriteRenderer;
	protected SpriteRenderer shadowSpriteRenderer;

	/// <summary>
	/// Looked up lazily from the parent's Snake component on first read, so the body must sit under
	/// a Snake unless this is set explicitly.
	/// </summary>
	public Snake snake
	{
		get
		{
			if (null == _snake)
			{
				_snake = transform.parent.GetComponent<Snake>();
			}

			return _snake;
		}

		set
		{
			_snake = value;
		}
	}

	public Sprite sprite
	{
		get
		{
			return spriteRenderer.sprite;
		}

		set
		{
			spriteRenderer.sprite = value;
		}
	}

	public Sprite shadowSprite
	{
		get
		{
			return shadowSpriteRenderer.sprite;
		}

		set
		{
			shadowSpriteRenderer.sprite = value;
		}
	}
	
	public Vector2 position
	{
		get
		{
			return transform.position;
		}
		
		set
		{
			transform.position = value;
		}
	}

	public float rotation
	{
		get
		{
			return body2D.rotation;
		}
		
		set
		{
			body2D.rotation = value;
		}
	}

	public Vector2 velocity
	{
		get
		{
			return body2D.velocity;
		}
		
		set
		{
			body2D.velocity = value;
			// Setting a velocity also turns the body to face it, so each Track call reorients the
			// segment.
			body2D.rotation = GameUtil.Angle(value);
		}
	}

	public Body prevBody
	{
		get
		{
			// The segment ahead is whichever Body sits on target; this is null when there is no
			// target or the target has no Body.
			return target != null ? target.GetComponent<Body>() : null;
		}
	}

	public static Body Create(Sprite sprite, Sprite shadowSprite)
	{
		GameObject bodyObject = GameObject.Instantiate(GameManager.instance.bodyPrefab);
		Body body = bodyObject.GetComponent<Body>();
		body.sprite = sprite;
		body.shadowSprite = shadowSprite;
		return body;
	}

	void Awake()
	{
		body2D = GetComponent<Rigidbody2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		// The prefab needs a direct child named Shadow, or the next line throws.
		shadow = transform.Find("Shadow");
		shadowSpriteRenderer = shadow.GetComponent<SpriteRenderer>();
	}

	// Use this for initialization
	void Start ()
	{
		OnStart();
	}
	
	// Update is called once per frame
	void Update ()
	{
		OnUpdate();
	}

	void FixedUpdate()
	{
		OnFixedUpdate();
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnUpdate()
	{
        shadow.transform.position = transform.position + GameManager.instance.shadowOffset;
	}

	protected virtual void OnFixedUpdate()
	{
        shadow.transform.position = transform.position + GameManager.instance.shadowOffset;
	}

	public void Track()
	{
		if (target != null)
		{
			// For example, a target offset of (3,4) normalizes to (0.6,0.8) before scaling, so
			// speed stays moveSpeed at any distance.
			Vector2 direction = target.position - transform.position;
			velocity = direction.normalized * snake.moveSpeed;
		}
	}

	public bool IsSneaking()
	{
		// Sneaking is inferred only from the layer differing from the snake's, which is why
		// StopSneak copies the snake's layer back.
		return gameObject.layer != snake.gameObject.layer;
	}

	public void StartSneak()
	{
		gameObject.layer = GameController.GetInstance().sneakLayer;
        spriteRenderer.color = GameManager.instance.sneakColor;
	}

	public void StopSneak()
	{
		gameObject.layer = snake.gameObject.layer;
        spriteRenderer.color = Color.white;
	}

	public float AngleOf(Transform target)
	{
		Vector2 distance = target.position - transform.position;
		return GameUtil.Angle(distance);
	}
	
	public float AngleTo(Transform target)
	{
        // Unlike AngleOf, this also passes the current velocity, so the result depends on the
        // heading.
        Vector2 distance = target.position - transform.position;
		return GameUtil.Angle(velocity, distance);
	}
	
	public float AngleTo(Body body)
	{
		return GameUtil.Angle(velocity, body.velocity);
	}
}
