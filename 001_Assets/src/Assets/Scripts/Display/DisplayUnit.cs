/*
 * Base for positioned on-screen units. DisplayUnitDisplay applies position plus offset, optional
 * swipe-scroll shift, scale and colour to all child sprites, then sets renderer visibility.
 * Sorting-order helpers shift or rebase every child renderer, including inactive ones.
 */
using UnityEngine;

// 画面に表示するユニットの基底クラス
public class DisplayUnit : MonoBehaviour
{
	public bool Enabled;
	public Vector2 Position;
	public Vector2 PositionOffset;
	public Vector2 Scale = new Vector2(1f, 1f);
	public Color UnitColor = new Color(1f, 1f, 1f, 1f);
	public TextureMapPartsGroup FosterParent;//パーツ入れ替え時に仮登録する一時親クラス
	private SwipeScroll swipeScroll;

	// 表示
	public void DisplayUnitDisplay()
	{
		Vector2 position = Position + PositionOffset;
		bool active = true;
		if (swipeScroll != null)
		{
			active = swipeScroll.CheckUnitActive(position);
			swipeScroll.AdaptScroll(ref position);
		}
		transform.localPosition = position;
		transform.localScale = Scale;

		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
		{
			spriteRenderer.color = UnitColor;
		}

		// Runs before the out-of-range check, so a hidden unit is not turned back on by a subclass
		// override.
		SetRendererEnabled();

		// スクロール範囲外は表示しない
		if (!active)
		{
			foreach (Renderer unitRenderer in GetComponentsInChildren<Renderer>())
			{
				unitRenderer.enabled = false;
			}
		}
	}

	// Renderer有効設定
	public virtual void SetRendererEnabled()
	{
		renderer.enabled = Enabled;
	}

	public virtual void Finish()
	{
		Destroy(gameObject);
	}

	public virtual void AddSortingOrder(int sortingOrderOffset)
	{
		foreach (Renderer unitRenderer in GetComponentsInChildren<Renderer>(true))
		{
			unitRenderer.sortingOrder += sortingOrderOffset;
		}
	}

	public virtual void AdjustSortingOrder(int sortingOrderBase)
	{
		foreach (Renderer unitRenderer in GetComponentsInChildren<Renderer>(true))
		{
			// Keeps the last three digits and replaces the base. For example, 1905 with base 3000
			// becomes 3905.
			unitRenderer.sortingOrder = (unitRenderer.sortingOrder % 1000) + sortingOrderBase;
		}
	}

	// スワイプスクロールに連動させる
	public void LinkSwipeScroll(SwipeScroll swipeScroll)
	{
		this.swipeScroll = swipeScroll;
	}
}
