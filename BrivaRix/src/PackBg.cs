/*
 * Shows a pack background texture and its particle effect, both looked up by resource id in
 * ResourceManager. InitBg fades the image in over two seconds, and Hide fades it out and then
 * recycles the object to the pool. The effect is created only for unlocked packs. SetBgBlur(false)
 * reads back the id stored by InitBg.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class PackBg : MonoBehaviour
{
    [SerializeField]
    RawImage Bg;

    //粒子特效
    public GameObject EffectObj;
    public string PackBgResouseId;
    public void InitBg(string bgResouseId, bool isLock, int effect =0 )
    {
        PackBgResouseId = bgResouseId;
        //使用资源id 来加载所对应的贴图路径

        if (ResourceManager.TexturePool(bgResouseId) != null)
        {
            Bg.texture = ResourceManager.TexturePool(bgResouseId).texture;
        }
        // A second call destroys the earlier effect first, so a reused background shows only its
        // own.
        if (EffectObj != null)
        {
            Destroy(EffectObj);
            EffectObj = null;
        }
        // Locked backgrounds get no effect object.
        if (ResourceManager.EffectPool(bgResouseId)!=null && !isLock)
        {
            GameObject EffectPerfabs = ResourceManager.EffectPool(bgResouseId);
            EffectObj = UnityEngine.Object.Instantiate(EffectPerfabs);
            EffectObj.transform.parent = this.transform;
            EffectObj.SetActive(false);
            EffectObj.transform.localPosition = Vector3.zero;
            EffectObj.transform.localRotation = Quaternion.identity;
            EffectObj.transform.localScale = Vector3.one;
        }
       

        // The alpha is reset to 0 before the tween so that every call fades in from transparent.
        Bg.color = new Color(1, 1, 1, 0);
        if (EffectObj!= null)
        {
            EffectObj.SetActive(true);
        }
        Bg.DOColor(new Color(1, 1, 1, 1), 2f);
        SetBgBlur(isLock);
    }

    public void SetEffectObjcetShow(bool isShow)
    {
        if (EffectObj != null)
        {
            EffectObj.gameObject.SetActive(isShow);
        }
    }
    /// <summary>
    /// 设置背景是否模糊
    /// </summary>
    public void SetBgBlur(bool isBlur)
    {
        if (Bg != null)
        {
            if (isBlur)
            {
                Bg.GetComponent<TextureBlur>().BlurTexture();
            }
            else
            {
                // This reassigns the pooled texture for PackBgResouseId, so InitBg must already
                // have stored that id.
                Bg.texture = ResourceManager.TexturePool(PackBgResouseId).texture;
            }
        }
    }



    public void Hide()
    {
        if (EffectObj!=null)
        {
            EffectObj.SetActive(false);
        }
        // The object returns to the pool only when the one-second fade finishes.
        Bg.DOColor(new Color(1, 1, 1, 0), 1f).SetEase(Ease.OutExpo).OnComplete(()=> {
            GameObjectPoolManager.Recycle(base.gameObject, true);
        });
    }




}
