/*
 * Lets the guide system lift a UI element out of its normal place in the hierarchy and later put
 * it back. Start registers the cell with GuideController when autoRegiest is set, and TryRegister
 * does the same on request. SetSourceDataBeforeLeave must run before MoveLayer, because
 * ResetToSource and SetMoveLayerEqualSourceTransform restore from the parent, sibling index,
 * scale, position and canvas sorting order it saves. SetRectTransform caches the RectTransform and
 * the optional Canvas that the other methods share.
 */
using UnityEngine;

public class GuideCellController : MonoBehaviour
{
    /// <summary>
    /// 引导ID
    /// </summary>
    public int GuideId;
    /// <summary>
    /// 是否自动注册
    /// </summary>
    public bool autoRegiest;

    /// <summary>
    /// 是不是图片内容，判断是不是需要修改位置大小
    /// </summary>
    [HideInInspector]
    public bool IsCard;
    /// <summary>
    /// 自己的矩形图
    /// </summary>
    [HideInInspector]
    public RectTransform SelfRectTransform;

    /// <summary>
    /// 源父物体
    /// </summary>
    private RectTransform sourceParent;
    /// <summary>
    /// 源层级
    /// </summary>
    private int sourecSiblingIndex;
    /// <summary>
    /// 进入引导层以前的画布层级
    /// </summary>
    private int SourceCanvasLayer;

    /// <summary>
    /// 源缩放
    /// </summary>
    private Vector3 sourceScale = Vector3.one;
    /// <summary>
    /// 源位置
    /// </summary>
    private Vector3 sourcePosition = Vector3.zero;
    /// <summary>
    /// 自己的画布
    /// </summary>
    private Canvas selfCanvas;

    void Start()
    {
        // Caching before registration means SelfRectTransform is already filled when
        // GuideController receives this cell.
        SetRectTransform();
        if (autoRegiest)
        {
            Singleton<GuideController>.Instance.RegisterInGuideArray(this);
        }
    }
    void Update()
    {

    }

    /// <summary>
    /// 移动前设置好原始数据
    /// </summary>
    public void SetSourceDataBeforeLeave()
    {
        // If this runs before Start, selfCanvas would still be null and the canvas sorting order
        // would not be saved.
        SetRectTransform();
        sourceParent = this.transform.parent as RectTransform;
        sourecSiblingIndex = this.transform.GetSiblingIndex();
        sourceScale = this.transform.localScale;
        sourcePosition = this.transform.localPosition;
        if (selfCanvas != null)
        {
            // Only objects with their own Canvas save a sorting order; otherwise SourceCanvasLayer
            // keeps its previous value, 0 by default.
            SourceCanvasLayer = selfCanvas.sortingOrder;
        }
    }
    /// <summary>
    /// 重置为源样子
    /// </summary>
    public void ResetToSource()
    {
        // SetParent keeps the world position, so cards (IsCard) get a local position and scale
        // recomputed from where they now are instead of the saved values.
        this.transform.SetParent(sourceParent);
        this.transform.SetSiblingIndex(sourecSiblingIndex);
        if (!IsCard)//如果是卡片，不需要设置一下这两个属性
        {
            this.transform.localScale = sourceScale;
            this.transform.localPosition = sourcePosition;
            if (selfCanvas != null)
            {
                selfCanvas.sortingOrder = SourceCanvasLayer;
            }
        }
    }
    /// <summary>
    /// 移动层级至目标物体下
    /// </summary>
    /// <param name="target"></param>
    /// <param name="guideCanvasLayer"></param>
    public void MoveLayer(RectTransform target,int guideCanvasLayer)
    {
        // SetParent keeps the world position, so the cell stays where it was on screen while it
        // moves under the guide target.
        this.transform.SetParent(target);

        if (selfCanvas != null)
        {
            // One above the guide layer draws the cell over the guide overlay: for a guide layer
            // of 300, the cell gets 301.
            selfCanvas.sortingOrder = guideCanvasLayer+1;
        }
    }
    /// <summary>
    /// 设置移动层级和源的transform一样
    /// </summary>
    /// <param name="moveLayer"></param>
    public RectTransform SetMoveLayerEqualSourceTransform(RectTransform moveLayer)
    {
        // Needs sourceParent from SetSourceDataBeforeLeave. The layer fills the old parent: it is
        // anchored at zero, sized to the parent's sizeDelta and given unit scale.
        moveLayer.transform.SetParent(sourceParent);
        moveLayer.anchoredPosition = Vector2.zero;
        moveLayer.sizeDelta = sourceParent.sizeDelta;
        moveLayer.transform.localScale = Vector3.one;
        return moveLayer;
    }
    /// <summary>
    /// 注册到引导管理器（不能自动注册才使用的情况）
    /// </summary>
    public void TryRegister()
    {
        Singleton<GuideController>.Instance.RegisterInGuideArray(this);
    }
    /// <summary>
    /// 设置自己和他们的transform时常用的内容（保证空引用检测）
    /// </summary>
    private void SetRectTransform()
    {
        // Both values are only filled while they are null. The as cast leaves SelfRectTransform
        // null when the transform is not a RectTransform.
        if (SelfRectTransform == null)
        {
            SelfRectTransform = this.transform as RectTransform;
        }
        if (selfCanvas == null)
        {
            selfCanvas = this.gameObject.GetComponent<Canvas>();
        }
    }
}
