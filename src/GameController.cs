/*
 * Runs one round of the game: it finds scene objects, builds layer masks and spawns the player in
 * Start, then each frame tops up food and AI snakes, revives dead snakes, re-ranks the leaderboard
 * when flagged and handles the Escape key. Food, bullets, toasts and the three hint kinds are
 * drawn from per-type stacks of inactive objects; each Create/Show call pops one or instantiates a
 * prefab, and the matching Recycle call deactivates it and pushes it back. foodCount and the snake
 * list are the shared state that the spawners, recyclers and leaderboard all read. Collision
 * queries use the masks built in Start, so they need Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Orders snakes for the leaderboard with higher score first and, on equal scores, more kills
	/// first; negating the culture comparer's result reverses its ascending order, e.g. scores 10
	/// and 5 give -(+1), so 10 sorts ahead.
	/// </summary>
	public class ScoreComparer : IComparer {
		private System.Collections.Comparer _comparer = new System.Collections.Comparer(System.Globalization.CultureInfo.CurrentCulture);
		public int Compare(object x , object y) {
			Snake left = x as Snake;
			Snake right = y as Snake;
			return left.score == right.score ? -_comparer.Compare(left.kills , right.kills) : -_comparer.Compare(left.score , right.score);
		}
	}

	/// <summary>
	/// Filled on the first GetInstance call by finding the object tagged GameController, then
	/// reused.
	/// </summary>
	private static GameController _instance;

	public Snake player;
	public string playerName;
	public int foodCount;
	public int sneakCount;
	public int cannonCount;
	public int smartCount;
	public Transform leaderboard;

	public int sneakLayer;
	public int borderLayer;
	public int foodLayerMask;
	public int snakeLayerMask;
	public int blockLayerMask;

	private AudioSource audioSource;
	private Transform foodParent;
	private Transform snakeParent;
	private Transform bulletParent;
	private Transform toastParent;
	private Transform coinHintParent;
	private Transform killsHintParent;
	private Transform comboHintParent;
	private GameObject recordObject;
	private GameOvePanel gameOverPanel;
	private float backTime = 0f;
	private bool gameOver = false;
	/// <summary>
	/// Holds the player and every AI snake; its order after sorting is the leaderboard rank order.
	/// </summary>
	private ArrayList snakes = new ArrayList();
	/// <summary>
	/// Pools of unused skin and name indices for AI snakes; PickIndex removes each entry it
	/// returns, so no index is handed out twice.
	/// </summary>
	private ArrayList skinIndices = new ArrayList();
	private ArrayList nameIndices = new ArrayList();
	private IComparer scoreComparer = new ScoreComparer();
	private Stack foodPool = new Stack();
	private Stack bulletPool = new Stack();
	private Stack toastPool = new Stack();
	private Stack coinHintPool = new Stack();
	private Stack killsHintPool = new Stack();
	private Stack comboHintPool = new Stack();
	/// <summary>
	/// Starts true so the first Update ranks the player; set again whenever scores or the snake
	/// list change.
	/// </summary>
	private bool dirtyRecord = true;

	public static GameController GetInstance() {
		if (_instance == null) {
			_instance = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController>();
		}
		return _instance;
	}

	private static void InitIndices(ArrayList indices, int count) {
		for (int i = 0 ; i < count ; ++i) {
			indices.Add(i);
		}
	}

	private static int PickIndex(ArrayList indices) {
		// Picks a random position in the list (the upper bound of the int Range is exclusive) and
		// removes it, so later picks come from what remains.
		int i = UnityEngine.Random.Range(0 , indices.Count);
		int index = (Int32)indices[i];
		indices.RemoveAt(i);

		return index;
	}

	// Use this for initialization
	void Start () {
		GoogleAnalyticsV4.instance.LogScreen("Game");

		audioSource = GetComponent<AudioSource>();

		snakeLayerMask = 0;
		sneakLayer = LayerMask.NameToLayer("Sneak");
		borderLayer = LayerMask.NameToLayer("Border");
		foodLayerMask = LayerMask.GetMask("Food");
		Transform canvas = GameObject.Find("Canvas").transform;
		this.gameOverPanel = canvas.Find("GameOverPanel").GetComponent<GameOvePanel>();

		// Snake layers are taken as a block of maxSnakes layers ending at Snake0 and counting
		// down; e.g. if Snake0 is layer 20 and maxSnakes is 3, bits 20, 19 and 18 are set.
		int maxLayer = LayerMask.NameToLayer("Snake0");
		for (int i = maxLayer ; i > maxLayer - GameManager.instance.maxSnakes; --i) {
			snakeLayerMask |= 1 << i;
		}

		// Anything that blocks movement or spawning: every snake layer plus the border layer.
		blockLayerMask = snakeLayerMask | (1 << borderLayer);

		foodParent = GameObject.Find("Foods").transform;
		snakeParent = GameObject.Find("Snakes").transform;
		bulletParent = GameObject.Find("Bullets").transform;
		toastParent = GameObject.Find("Canvas/Toasts").transform;
		coinHintParent = GameObject.Find("Canvas/CoinPanel").transform;
		killsHintParent = GameObject.Find("Canvas/KillsHints").transform;
		comboHintParent = GameObject.Find ("Canvas/ComboHints").transform;

		Skin playerSkin = GameManager.instance.playerSkin;
		InitIndices(skinIndices, GameManager.instance.skinConfigs.Length);
		// RemoveAt drops skin index 0 by position, and Remove then drops the player's skin by
		// value, so AI snakes never share the player's skin or use skin 0.
		skinIndices.RemoveAt(0);
		skinIndices.Remove(playerSkin.index);
		InitIndices(nameIndices, GameManager.instance.snakeNames.Length);

		recordObject = leaderboard.FindChild("Record").gameObject;

		// Player
		playerName = GameManager.instance.playerName;
		if (string.IsNullOrEmpty(playerName)) {
			// Gives a nameless player a guest name with a random nine-digit suffix.
			playerName = Localization.GetText("Guest") + UnityEngine.Random.Range(123456789 , 987654321);
		}
		player = Snake.Create(snakeParent , playerName , playerSkin , GameManager.instance.playerSkill.name , GameManager.instance.RandomPosition() , true , true);
		snakes.Add(player);

		// Hint
		if (GameManager.instance.IsBraveMode()) {
			ShowToast(Localization.GetText("BraveHint"));
		} else if (GameManager.instance.IsTreasureMode()) {
			ShowToast(Localization.GetText("TreasureHint"));
		}
	}
	
	// Update is called once per frame
	void Update () {
		// At most one food and one AI snake are added per frame, so the arena fills up gradually
		// over several frames.
		GenerateFood();
		GenerateSnake();
		RebornSnakes();
		UpdateRecords();

		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (gameOverPanel.IsOpened()) {
				GoHome();
			} else {
				// 双击退出
				if ((Time.time - backTime) > 1.0f) {
					backTime = Time.time;
					ShowToast(Localization.GetText("BackHint"));
				} else {
					backTime = 0f;
					GoHome();
				}
			}
		}
	}

	public void SetDirtyRecord() {
		dirtyRecord = true;
	}

	/// <summary>
	/// Clones the hidden Record template into the leaderboard and passes the current snake list
	/// count to Init along with the colour and name.
	/// </summary>
	public Record CreateRecord(Color color , string name , bool isPlayer) {
		GameObject obj = GameObject.Instantiate(recordObject);
		obj.transform.SetParent(leaderboard, false);
		obj.SetActive(true);
		obj.name = name;
		Record record = obj.GetComponent<Record>();
		record.Init(color , name , snakes.Count , isPlayer);

		return record;
	}

	private void UpdateRecords() {
		if (dirtyRecord) {
			// Re-sorting only when flagged avoids sorting every frame; ranks handed to each snake
			// are 1-based.
			snakes.Sort(scoreComparer);
			for (int i = 0 ; i < snakes.Count ; ++i) {
				Snake snake = snakes[i] as Snake;
				snake.UpdateRecord(i + 1);
			}
			dirtyRecord = false;
		}
	}

	/// <summary>
	/// Does not change foodCount; GenerateFood and GenerateCorpse count the food themselves. Coins
	/// keep their own sprite colour.
	/// </summary>
	public Food CreateFood(Vector2 position , float scale , Color color) {
		Food food = null;
		if (foodPool.Count > 0) {
			food = foodPool.Pop() as Food;
			food.gameObject.SetActive(true);
		} else {
			GameObject obj = GameObject.Instantiate(GameManager.instance.foodPrefab);
			obj.transform.parent = foodParent;
			food = obj.GetComponent<Food>();
		}

		food.transform.position = position;
		food.transform.localScale = new Vector3(scale , scale , 1f);
		if (food.IsCoin() == false) {
			food.GetComponent<SpriteRenderer>().color = color;
		}
		food.scale = scale;

		return food;
	}

	public void RecycleFood(Food food) {
		// Clears eater and owner and restores the Food layer so a reused object carries nothing
		// over from its last use.
		food.eater = null;
		food.owner = null;
		food.gameObject.layer = LayerMask.NameToLayer("Food");
		food.gameObject.SetActive(false);
		foodPool.Push(food);
	}

	public void GenerateFood() {
		// foodCount includes corpse food, so corpses delay random food until the total falls below
		// the limit again.
		if (foodCount < GameManager.instance.maxFoodCount) {
			this.CreateFood(GameManager.instance.RandomPosition() , GameManager.instance.RandomFoodScale() , GameManager.instance.RandomFoodColor());
			++foodCount;
		}
	}

	public void DestroyFood(Food food) {
		--foodCount;
		RecycleFood(food);
	}

	public void GenerateCorpse(Snake owner , Vector2 position , float scale , Color color) {
		Food food = CreateFood(position , scale , color);
		food.owner = owner;
		++foodCount;
	}

	public void GenerateSnake() {
		Vector2 position;
		// Spawns only if a random point is clear; otherwise it simply tries again next frame.
		if ((GameManager.instance.playerOnly == false) && (snakes.Count < GameManager.instance.maxSnakes) && FindBornPoint(out position)) {
			string name = GameManager.instance.snakeNames[PickIndex(nameIndices)];
			string skin = GameManager.instance.skinConfigs[PickIndex(skinIndices)].name;
			Skin skinAsset = GameManager.instance.skins[skin];
			string skillName = "SkillRush";
			// The counters use post-increment inside an else-if chain; e.g. with 2 cannons and 1
			// sneak allowed, snakes 1 and 2 get SkillCannon, snake 3 gets SkillSneak and later
			// ones get SkillRush. sneakCount only grows once the cannon quota is used up, and none
			// of these counters are decremented here.
			if (cannonCount++ < GameManager.instance.maxCannonCount) {
				skillName = "SkillCannon";
			} else if (sneakCount++ < GameManager.instance.maxSneakCount) {
				skillName = "SkillSneak";
			}
			// Only the first maxSmartCount AI snakes are created with the smart flag set.
			Snake snake = Snake.Create(snakeParent , name , skinAsset , skillName , position , (smartCount++ < GameManager.instance.maxSmartCount) , false);
			snakes.Add(snake);
			dirtyRecord = true;
		}
	}

	private void RebornSnakes() {
		// A dead AI snake whose random spawn point is blocked stays dead until a later frame finds
		// a clear point. A dead player triggers GameOver on every frame.
		foreach (Snake snake in snakes) {
			if (snake.alive == false) {
				if (snake == player) {
					GameOver();
				} else {
					Vector2 position;
					if (FindBornPoint(out position)) {
						snake.Reborn(position);
					}
				}
			}
		}
	}

	/// <summary>
	/// The bullet takes the tail sprites and the head's position and scale from the firing snake.
	/// </summary>
	public Bullet CreateBullet(Snake snake) {
		Bullet bullet = null;
		if (bulletPool.Count > 0) {
			bullet = bulletPool.Pop() as Bullet;
			bullet.gameObject.SetActive(true);
		} else {
			GameObject bulletObject = GameObject.Instantiate(GameManager.instance.bulletPrefab);
			bullet = bulletObject.GetComponent<Bullet>();
			bullet.transform.SetParent(bulletParent);
		}

		bullet.snake = snake;
		bullet.name = snake.name;
		bullet.sprite = snake.lastBody.sprite;
		bullet.shadowSprite = snake.lastBody.shadowSprite;
		bullet.transform.localPosition = snake.head.transform.localPosition;
		bullet.transform.localScale = snake.head.transform.localScale;

		return bullet;
	}

	public void RecycleBullet(Bullet bullet) {
		bullet.gameObject.SetActive(false);
		bullet.velocity = Vector2.zero;
		// Restores the prefab's layer and zero velocity so a pooled bullet starts like a fresh
		// one.
		bullet.gameObject.layer = GameManager.instance.bulletPrefab.layer;
		bulletPool.Push(bullet);
	}

	public void ShowToast(string message) {
		Toast toast = null;
		if (toastPool.Count > 0) {
			toast = toastPool.Pop() as Toast;
			toast.gameObject.SetActive(true);
		} else {
			GameObject obj = GameObject.Instantiate(GameManager.instance.toastPrefab);
			toast = obj.GetComponent<Toast>();
			// SetParent with false keeps the prefab's local UI layout under the canvas parent; the
			// hint pools below follow the same pattern.
			toast.transform.SetParent(toastParent, false);
		}
		toast.Show(message);
	}

	public void RecycleToast(Toast toast) {
		toast.gameObject.SetActive(false);
		toast.Reset();
		toastPool.Push(toast);
	}

	public void ShowCoinHint() {
		CoinHint coinHint = null;
		if (coinHintPool.Count > 0) {
			coinHint = coinHintPool.Pop() as CoinHint;
			coinHint.gameObject.SetActive(true);
		} else {
			GameObject obj = GameObject.Instantiate(GameManager.instance.coinHintPrefab);
			coinHint = obj.GetComponent<CoinHint>();
			coinHint.transform.SetParent(coinHintParent, false);
		}
		coinHint.Show();
	}
	
	public void RecycleCoinHint(CoinHint coinHint) {
		coinHint.gameObject.SetActive(false);
		coinHint.Reset();
		coinHintPool.Push(coinHint);
	}

	public void ShowKillsHint(string text , Color color) {
		KillsHint killsHint = null;
		if (killsHintPool.Count > 0) {
			killsHint = killsHintPool.Pop() as KillsHint;
			killsHint.gameObject.SetActive(true);
		} else {
			GameObject obj = GameObject.Instantiate(GameManager.instance.killsHintPrefab);
			killsHint = obj.GetComponent<KillsHint>();
			killsHint.transform.SetParent(killsHintParent, false);
		}
		killsHint.Show(text, color);
		// Each kills hint also plays sound 0 at full volume.
		this.PlaySound(0, 1f);
	}
	
	public void RecycleKillsHint(KillsHint killsHint) {
		killsHint.gameObject.SetActive(false);
		killsHint.Reset();
		killsHintPool.Push(killsHint);
	}

	public void ShowComboHint(int combo) {
		ComboHint comboHint = null;
		if (comboHintPool.Count > 0) {
			comboHint = comboHintPool.Pop() as ComboHint;
			comboHint.gameObject.SetActive(true);
		} else {
			GameObject obj = GameObject.Instantiate(GameManager.instance.comboHintPrefab);
			comboHint = obj.GetComponent<ComboHint>();
			comboHint.transform.SetParent(comboHintParent, false);
		}
		comboHint.Show(combo);
	}

	public void RecycleComboHint(ComboHint comboHint) {
		comboHint.gameObject.SetActive(false);
		comboHint.Reset();
		comboHintPool.Push(comboHint);
	}

	public void GoHome() {
		GameManager.instance.SwitchScene("Home");
	}

	/// <summary>
	/// Runs every frame while the player is dead. The first call opens the panel and reports rank,
	/// score and kills; once the panel has been closed (see Restart), later calls revive the player
	/// at the first clear point found and clear gameOver.
	/// </summary>
	public void GameOver() {
		if (gameOverPanel.IsOpened() == false) {
			if (gameOver) {
				Vector2 position;
				if (FindBornPoint(out position)) {
					player.Reborn(position);
					gameOver = false;
				}
			} else {
				gameOver = true;
				this.gameOverPanel.Open();
				this.PlaySound(2);
				GameManager.instance.OnGameOver(player.rank , player.score , player.kills);
			}
		}
	}

	public void Restart() {
		// Closing the panel lets the next GameOver call revive the player.
		this.gameOverPanel.Close();
	}

	public void ReliveGame() {

	}

	/// <summary>
	/// Makes one attempt: a random point is free only if no blocking collider lies within
	/// bornDistance of it.
	/// </summary>
	public bool FindBornPoint(out Vector2 position) {
		position = GameManager.instance.RandomPosition();
		return (FindBlock(position , GameManager.instance.bornDistance) == null);
	}

	public Vector2 FindBornPoint() {
		Vector2 position;
		while (FindBornPoint(out position) == false);
		return position;
	}

	public bool IsBorder(GameObject obj) {
		return (obj.layer == borderLayer);
	}

	/// <summary>
	/// Layers whose bits are set in layerMask are removed from the block mask for this query; the
	/// default 0 removes nothing.
	/// </summary>
	public Collider2D FindBlock(Vector2 position , float radius , int layerMask = 0) {
		return Physics2D.OverlapCircle(position, radius, blockLayerMask & ~layerMask);
	}

	public Collider2D FindBlock(Vector2 pointA , Vector2 pointB , int layerMask = 0) {
		return Physics2D.OverlapArea(pointA, pointB, blockLayerMask & ~layerMask);
	}

	/// <summary>
	/// Non-allocating form: fills the caller's array and returns how many colliders were written.
	/// </summary>
	public int FindBlocks(Vector2 position , float radius , Collider2D[] c2ds , int layerMask = 0) {
		return Physics2D.OverlapCircleNonAlloc(position, radius, c2ds, blockLayerMask & ~layerMask);
	}

	public int FindBlocks(Vector2 pointA , Vector2 pointB , Collider2D[] c2ds , int layerMask = 0) {
		return Physics2D.OverlapAreaNonAlloc(pointA, pointB, c2ds, blockLayerMask & ~layerMask);
	}

	public Collider2D FindFood(Vector2 position , float radius) {
		return Physics2D.OverlapCircle(position, radius, foodLayerMask);
	}

	public int FindFoods(Vector2 position , float radius , Collider2D[] c2ds) {
		return Physics2D.OverlapCircleNonAlloc(position, radius, c2ds, foodLayerMask);
	}

	public void PlaySound(int index , float volumeScale = 1f) {
		GameManager.instance.PlaySound(index, volumeScale);
	}
}
