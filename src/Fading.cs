/*
 * Draws a full-screen texture on every GUI pass, shifting alpha by fadeSpeed per second and
 * clamping it to 0–1; a negative speed fades it out of view.
 */
using UnityEngine;

public class Fading : MonoBehaviour
{
	public Texture2D fadeOutTexture;
	
	private float fadeSpeed = -2.0f;
	private float alpha = 1.0f;
	private int drawDepth = -1000;

	void OnGUI ()
	{
		alpha += fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
		GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth;
		GUI.DrawTexture (new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
	}
	
	public float Fade(float speed)
	{
		fadeSpeed = speed;
		// Returns the duration in seconds; for example, speed -2 gives 0.5.
		return 1.0f / Mathf.Abs(fadeSpeed);
	}

	void OnLevelWasLoaded()
	{
		Fade(-2.0f);
	}
}
