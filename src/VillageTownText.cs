/*
 * Town name banner: Show plays the name animation and listens for its end, then OnAnimationDone
 * waits townNameHeadDisplayTime seconds before fading to fadeoutColor. Without a name animation,
 * nothing shows and no fade starts.
 */
using UnityEngine;

public class VillageTownText : MonoBehaviour
{
    public Color fadeoutColor;
	public Fading2D fadeOutAnimation;
	public Animation2D townNameAnimation;
	public float townNameHeadDisplayTime = 2f;
	
	public void Start ()
	{
	
	}

	public void Update ()
	{
	
	}
	
	public void Show()
	{
		if (townNameAnimation)
		{
			townNameAnimation.Show();
			townNameAnimation.Play(true);
			townNameAnimation.AddEventListener(gameObject);
		}
	}
	
	public void OnAnimationDone(Animation2D animation2D)
	{
		Invoke("HideTownNameHeader", townNameHeadDisplayTime);
	}
	
	private void HideTownNameHeader()
	{
        fadeOutAnimation.FadeInto(fadeoutColor, 60.0f, FadeType.FADEOUT);
    }
}
