using UnityEngine;

/// <summary>
/// One slot of the drum display: a bullet, a lucky (gold) bullet, a spent shell, or empty.
/// </summary>
public class UIBullet : MonoBehaviour
{
	public Sprite normalBullet;
	public Sprite luckyBullet;
	public Sprite bulletShell;

	private SpriteRenderer spriteRenderer;

	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void MakeNormal()
	{
		Show(normalBullet);
	}

	public void MakeGold()
	{
		Show(luckyBullet);
	}

	public void OnPrepareBulletShell()
	{
		spriteRenderer.sprite = bulletShell;
	}

	public void MakeEmpty()
	{
		spriteRenderer.enabled = false;
	}

	private void Show(Sprite sprite)
	{
		spriteRenderer.sprite = sprite;
		spriteRenderer.enabled = true;
	}
}
