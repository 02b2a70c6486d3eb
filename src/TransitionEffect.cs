/*
 * Runs a sprite fade as a persistent singleton and can load a scene when a fade finishes. The
 * instance property finds or creates the object, and Awake keeps the first one and destroys any
 * later duplicates. SetData builds a large sprite from the TBlack texture and leaves it hidden.
 * FadeIn ramps the sprite's alpha from 0 to 1 and FadeOut ramps it from 1 to 0, each over
 * fadeDuration seconds. The Start methods set nextScene before they start a fade.
 */
using UnityEngine;
using System.Collections;

public class TransitionEffect : MonoBehaviour 
{
	private SpriteRenderer sr;

	public static TransitionEffect _instance;
	public float sceneDuration;
	
	public static TransitionEffect instance {
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<TransitionEffect>();
				
				if(_instance == null)
				{					
					GameObject g = new GameObject("TransitionManager");	
					print("awake call");
					_instance = g.AddComponent<TransitionEffect>();
					if(_instance.sr == null) _instance.SetData(); //Awake has already called SetData when it made this the instance
				}
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
	
	private void Awake()
	{
		if(_instance == null)
		{
			print("awake tm");
			//if this is the first instance, make it the singleton
			_instance = this;
			DontDestroyOnLoad(this);
			
			SetData();
		}
		else
		{
			//destory duplicate gameobject
			if(this != _instance)
			{
				Destroy(gameObject);
			}
		}
	}

	void SetData()
	{
		Texture2D t = Resources.Load("TBlack") as Texture2D;
		
		gameObject.AddComponent<SpriteRenderer>();
		
		gameObject.transform.SetPositionZ(-6f);
		sr = GetComponent<SpriteRenderer>();
		fadeDuration = 1;
		
		Sprite s = Sprite.Create(t, t.GetRect(), new Vector2(0.5f, 0.5f));
		sr.sprite = s;
		
		sr.enabled = false;
		gameObject.transform.localScale = new Vector3(70,80,1);
		
		if(intro)
			StartCoroutine(FadeIn(0f));
		else if(introGame)
		{
			sr.enabled = false;
		}
	}
	

	
    public float fadeDuration = 1;
    public string nextScene = string.Empty;
	
	public bool intro, outro, introGame;
    IEnumerator FadeIn(float time)
    {
		yield return new WaitForSeconds(time);
		renderer.enabled = true;
		sr = GetComponent<SpriteRenderer>();
        Color initialColor = sr.color;

        for (float t = 0f; t < 1;)
        {
            float alpha = Mathf.Lerp(0f, 1f, t);
            sr.color = new Color(initialColor.r, initialColor.g, initialColor.b, alpha);

            yield return null;
            // Each frame t grows by deltaTime/fadeDuration, so a fadeDuration of 1 at 60 fps takes
            // about 60 frames. A fadeDuration of 0 makes the step infinite, which ends the loop
            // after one frame.
            t += Time.deltaTime * (1 / fadeDuration);
        }

        if (nextScene != string.Empty)
        {
            Application.LoadLevel(nextScene);
        }
        yield return null;
    }

    public void StartFadeIn()
    {
        StartCoroutine(FadeIn(0));
    }
	
	public void StartFadeIn(float time, string targetScene)
	{
		nextScene = targetScene;
		StartCoroutine(FadeIn(time));
		
	}

    public void StartFadeOut(float timer, string targetScene)
    {
        nextScene = targetScene;
        StartCoroutine(FadeOut(timer));
    }
	
	public void StartFadeOut()
	{
		StartCoroutine(FadeOut(0f));
	}

    IEnumerator FadeOut(float time)
    {
		// The scene is captured at the start, so a later call that changes nextScene cannot
		// redirect this fade.
		string scene = nextScene;
		renderer.enabled = true;
        Color initialColor = sr.color;

        // The delay is counted down frame by frame, and a delay of 0 or less goes straight to the
        // fade.
        while ((time -= Time.deltaTime) > 0)
        {
            yield return null;
        }
		
        for (float t = 0f; t < 1; )
        {
            float alpha = Mathf.Lerp(1f, 0f, t);
            sr.color = new Color(initialColor.r, initialColor.g, initialColor.b, alpha);
            yield return null;
            t += Time.deltaTime * (1 / fadeDuration);
        }
		renderer.enabled = false;
		if (scene != string.Empty)
		{
			Application.LoadLevel(scene);
		}
		yield return null;
    }

	void Update()
	{
	}
}
