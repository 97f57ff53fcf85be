/*
 * Fades a CG sprite from clear to opaque white and a story TextMesh from clear to opaque black.
 * StartFadeIn resets both colors and enables Update, which runs the fade and then disables the
 * component.
 */
using UnityEngine;

public class ScenarioFadeIn : MonoBehaviour
{
	[HideInInspector]
	public SpriteRenderer CG;
	private float speed = 0.025f;
	[HideInInspector]
	public TextMesh StoryLines;

	void Awake(){
		Color _tmpC = new Vector4 (1.0f, 1.0f, 1.0f, 0.0f);
		StoryLines.color = _tmpC;
		CG.color = _tmpC;
		enabled = false;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Both alphas rise from 0 by 0.025 per frame, so the fade takes 40 frames.
		CG.color = Vector4.MoveTowards (CG.color, Vector4.one, speed);
		StoryLines.color = Vector4.MoveTowards (StoryLines.color, new Vector4 (0.0f, 0.0f, 0.0f, 1.0f), speed);

		if (CG.color.a >= 0.999f) {
			enabled = false;
		}
	}

	public void StartFadeIn ()
	{
		initColor ();
		enabled = true;
	}

	private void initColor ()
	{
		CG.color = new Vector4 (1.0f, 1.0f, 1.0f, 0.0f);
		StoryLines.color = Vector4.zero;
	}
}
