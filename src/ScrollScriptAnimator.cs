/*
 * A two-page scroll: clicking its 2D collider advances the page and replays the animator's
 * triggers, and clicking past the last page loads MainLevel.
 */
using UnityEngine;

public class ScrollScriptAnimator : MonoBehaviour {
	private int page;
	private int maxPage;
	private Animator animator;

	public Sprite page1;
	public Sprite page2;
	private SpriteRenderer childSpriteRenderer;
	void Awake() 
	{
		animator = GetComponentInParent<Animator>();
		childSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
		page = 1;
		maxPage = 2;
	}

	void OnGUI() 
	{

	}
	
	void Update() 
	{
		// Once page passes maxPage no case matches, so the last sprite stays while the level
		// loads.
		switch(page)
		{
		case 1: childSpriteRenderer.sprite = page1; break;
		case 2: childSpriteRenderer.sprite = page2; break;
		}
		if (Input.GetMouseButtonDown(0))
		{
			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		    
			if(collider2D.OverlapPoint(pos)) 
			{
				page++;

				if (page <= maxPage)
				{
					animator.SetTrigger("Disappear");
					animator.SetTrigger("Popup");
				}
				else
				{
					Application.LoadLevel("MainLevel");
				}
			}
		}
	}
}
