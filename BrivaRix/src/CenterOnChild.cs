/*
 * Scrolls a ScrollRect so that a given item's center lines up with the viewport's center, tweening
 * normalizedPosition over 0.1 seconds. Init must run first to store the scroll view, its content
 * and viewport, and a completion callback. CenterOnItem puts both centers into the scroll view's
 * local space and turns their difference into a normalized offset. It clamps that offset to 0..1
 * and tweens to it, then runs the callback when the tween finishes, but only if the callback's
 * target is still non-null.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class CenterOnChild : MonoBehaviour 
{
	private ScrollRect scrollView;
	private RectTransform contentTransform;
	private RectTransform viewPointTransform;
	private Action callback;

	private void Start()
	{
		
	}

	private void Update()
	{

	}

	/// <summary>
	/// Content and viewport are read once here, so reassigning them on the ScrollRect later is not
	/// picked up.
	/// </summary>
	public void Init(ScrollRect temp, Action fun)
	{
		scrollView = temp;
		contentTransform = scrollView.content;
		viewPointTransform = scrollView.viewport;
		callback = fun;
	}

	public void CenterOnItem(RectTransform target)
	{
		// item's center in scrollView's local space
		Vector3 itemCenterPos = GetWorldPointInWidget(scrollView.GetComponent<RectTransform>(), GetWidgetWorldPoint(target));
		Debug.Log("Item Anchor Pos In Scroll: " + itemCenterPos);
		
		// the center locate in global center of scrollView
		Vector3 targetPos = GetWorldPointInWidget(scrollView.GetComponent<RectTransform>(), GetWidgetWorldPoint(viewPointTransform));
		Debug.Log("Target Anchor Pos In Scroll: " + targetPos);
		
		// so the move step is
		Vector3 moveStep = targetPos - itemCenterPos;
		// Dropping z leaves only the planar move. Example: content 1000 wide, viewport 400 wide
		// and moveStep.x -150 give -150/600 = -0.25, so normalizedPosition.x 0.5 becomes 0.75.
		moveStep.z = 0;
	
		//content与viewport的差值作为归一化总单位
		Vector2 normalizedOffset = new Vector2(moveStep.x / (contentTransform.rect.width - viewPointTransform.rect.width),
		                                       moveStep.y / (contentTransform.rect.height - viewPointTransform.rect.height));

		//获取scrollview的归一化坐标
		normalizedOffset= scrollView.normalizedPosition - normalizedOffset;

		//归一化最大1最小0
		normalizedOffset.x =Mathf.Clamp01(normalizedOffset.x);
		// Items near either end stop at the scroll limit instead of reaching the exact center.
		normalizedOffset.y =Mathf.Clamp01(normalizedOffset.y);

		//tween滑动
		DOTween.To(() => scrollView.normalizedPosition , x => scrollView.normalizedPosition  = x , normalizedOffset ,0.1f).OnComplete(()=>{
			PlayCallback();
		});
	}

	private void PlayCallback()
	{
		//检查callback是否活着
		if (callback != null && callback.Target != null)
		{
			callback();
		}
	}

	// for bugs of Unity UI
	private Vector3 GetWidgetWorldPoint(RectTransform target)
	{
		// Moves from the pivot to the rect's center: pivot (0,0) and size 200x100 give an offset
		// of (100,50).
		var pivotOffset = new Vector3((0.5f - target.pivot.x) * target.rect.size.x, (0.5f - target.pivot.y) * target.rect.size.y, 0f);
		var localPosition = target.localPosition + pivotOffset;
		return target.parent.TransformPoint(localPosition);
	}
	
	// Encapsulate the scaling
	private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
	{
		// Using the scroll view's own transform includes its scaling, so both centers are compared
		// in one space.
		return target.InverseTransformPoint(worldPoint); 
	}
	
}
