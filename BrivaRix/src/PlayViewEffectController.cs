/*
 * Spawns pooled effect objects under a parent transform and sets their sorting layers. Each Add
 * method looks up a prefab by name in ResourceManager.EffectPool, or takes a given object. It
 * writes the target layer into the prefab's ParticleLayerSet and then takes an instance from
 * GameObjectPoolManager. The instance is placed as the parent's first child at local zero with
 * unit scale. BaseLayer, which PlayViewController copies from the play window, is the base for the
 * layers that SetParticleRenderLayer computes. Only the timed AddParticle returns its instance to
 * the pool by itself.
 */
using UnityEngine;
using BrivaRix.CallaVikView;
using DG.Tweening;
using System;

/// <summary>
/// 闯关界面表现控制类继承基础表现管理类
/// </summary>
public class PlayViewEffectController : Singleton<PlayViewEffectController>
{
    /// <summary>
    /// 当前界面层级
    /// </summary>
    public int BaseLayer = 200;
    # region 粒子实例化和刷新层级
    /// <summary>
    /// 检查背景列是否包含指定名称
    /// </summary>
    /// <param name="BgResourcesId">背景名称.</param>
    public bool CheckBgContains(string BgResourcesId)
    {
        // EffectPool returns a GameObject, which converts to true only when a prefab exists for
        // the name.
        return ResourceManager.EffectPool(BgResourcesId);
    }
    /// <summary>
    /// 根据资源ID添加粒子背景
    /// </summary>
    /// <returns>The bg particle and target layer.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="name">Name.</param>
    /// <param name="baseLayer">Base layer.</param>
    public Transform AddBgParticleAndTargetLayer(Transform parent, string name, int baseLayer = 0)
    {
        // Find looks for a direct child with this name. Spawned effects are renamed to it, so a
        // second call for the same parent returns null instead of adding a duplicate.
        if (parent.Find(name) == null && ResourceManager.EffectPool(name) != null)
        {
            // The layer is written to the prefab before the instance is taken from the pool. With
            // the default baseLayer the target is 0.
            SetLayer(name, baseLayer);
            GameObject effect = GameObjectPoolManager.GetObj(ResourceManager.EffectPool(name));

            if (effect != null)
            {
                effect.name = name;
                effect.transform.SetParent(parent);
                // The effect is placed first among the parent's children, at local zero with unit
                // scale.
                effect.transform.SetAsFirstSibling();
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localScale = Vector3.one;
                return effect.transform;
            }
        }
        return null;
    }
    /// <summary>
    /// 根据资源ID添加粒子和关闭时间
    /// </summary>
    /// <returns>The particle.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="name">Name.</param>
    /// <param name="closeTime">Close time.</param>
    /// <param name="callBack">Call back.</param>
    public Transform AddParticle(Transform parent, string name, float closeTime, Action callBack = null)
    {
        if (ResourceManager.EffectPool(name) != null)
        {
            // The sorting layer comes from the name table below instead of a passed value.
            SetParticleRenderLayer(name);

            GameObject effect = GameObjectPoolManager.GetObj(ResourceManager.EffectPool(name));

            if (effect != null)
            {
                effect.transform.SetParent(parent);
                effect.transform.SetAsFirstSibling();
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localScale = Vector3.one;
                // After closeTime seconds the instance goes back to the pool and only then is
                // callBack run. The returned transform is only valid until that point.
                TimeUpdateMgr.Instance.AddWaitSecondToPlay(closeTime, () =>
                {
                    GameObjectPoolManager.Recycle(effect);
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
                return effect.transform;
            }
        }
        return null;
    }
    /// <summary>
    /// 根据资源ID添加粒子
    /// </summary>
    /// <returns>The particle.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="name">Name.</param>
    public Transform AddParticle(Transform parent, string name)
    {
        // Unlike AddParticleAndTargetLayer, this overload does not check for an existing child, so
        // repeated calls stack instances.
        if (ResourceManager.EffectPool(name) != null)
        {
            SetParticleRenderLayer(name);
            GameObject effect = GameObjectPoolManager.GetObj(ResourceManager.EffectPool(name));

            if (effect != null)
            {
                effect.name = name;
                effect.transform.SetParent(parent);
                effect.transform.SetAsFirstSibling();
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localScale = Vector3.one;
                return effect.transform;
            }
        }
        return null;
    }
    /// <summary>
    /// 根据资源ID添加粒子和目标Layer
    /// </summary>
    /// <returns>The particle and target layer.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="name">Name.</param>
    /// <param name="baseLayer">Base layer.</param>
    public Transform AddParticleAndTargetLayer(Transform parent, string name, int baseLayer = 0)
    {
        if (parent.Find(name) == null && ResourceManager.EffectPool(name) != null)
        {
            SetLayer(name, baseLayer);
            GameObject effect = GameObjectPoolManager.GetObj(ResourceManager.EffectPool(name));

            if (effect != null)
            {
                effect.name = name;
                effect.transform.SetParent(parent);
                effect.transform.SetAsFirstSibling();
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localScale = Vector3.one;
                return effect.transform;
            }
        }
        return null;
    }
    /// <summary>
    /// 根据资源ID添加粒子和目标Layer
    /// </summary>
    /// <returns>The particle and target layer.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="obj">Object.</param>
    /// <param name="baseLayer">Base layer.</param>
    public Transform AddParticleAndTargetLayer(Transform parent, GameObject obj, int baseLayer = 0)
    {
        // The duplicate check uses obj.name, and the clone is renamed to match so the next check
        // finds it.
        if (parent.Find(obj.name) == null)
        {
            // The layer is set on the passed object itself before the pool returns a clone of it.
            SetLayer(obj, baseLayer);
            GameObject clone = GameObjectPoolManager.GetObj(obj);
            if (clone != null)
            {
                clone.name = obj.name;
                clone.transform.SetParent(parent);
                clone.transform.SetAsFirstSibling();
                clone.transform.localPosition = Vector3.zero;
                clone.transform.localScale = Vector3.one;
                return clone.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据指定的ID设置粒子Layer
    /// </summary>
    /// <param name="name">Name.</param>
    private void SetParticleRenderLayer(string name)
    {
        // Every name listed here and any unlisted name gets BaseLayer + 5, which is 205 for the
        // default 200. Only the two guide effects differ: they sit one above the guide canvas, so
        // a guide layer of 300 gives 301.
        int targetLayer = BaseLayer + 5;
        switch (name)
        {
            case "PlayEffect_Combo_01":
                targetLayer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_02":
                targetLayer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_03":
                targetLayer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_04":
                targetLayer = BaseLayer + 5;
                break;
            case "PlayEffect_Combo_05":
                targetLayer = BaseLayer + 5;
                break;
            case "PlayEffect_Theme_01":
                targetLayer = BaseLayer + 5;
                break;
            case "PlayUI_Extra_Collect_01":
                targetLayer = BaseLayer + 5;
                break;
            case "PlayUI_Extra_Full_01":
                targetLayer = BaseLayer + 5;
                break;
            case "PlayUI_HintTips_01":
                targetLayer = BaseLayer + 5;
                break;
            case "PlayUI_SuperHint_Particle_01":
                targetLayer = BaseLayer + 5;
                break;
            case "Guide_Click_Effect_01":
                targetLayer = GuideController.Instance.GetCanvasLayer() + 1;
                break;
            case "Guide_Drag_Effect_01":
                targetLayer = GuideController.Instance.GetCanvasLayer() + 1;
                break;
            default:
                break;
        }
        SetLayer(name, targetLayer);
    }
    /// <summary>
    /// 根据指定的ID设置Layer
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="baseLayerNumber">Base layer number.</param>
    private void SetLayer(string name, int baseLayerNumber)
    {
        // A missing prefab or one without ParticleLayerSet leaves everything unchanged.
        if (ResourceManager.EffectPool(name) != null)
        {
            GameObject prefab = ResourceManager.EffectPool(name);
            ParticleLayerSet tempLayer = prefab.GetComponent<ParticleLayerSet>();
            if (tempLayer != null)
            {
                tempLayer.TargetLayer = baseLayerNumber;
                // ParticleLayerSet.SetTargetLowLayer is called right after TargetLayer is set, so
                // the new value is the one it works from.
                tempLayer.SetTargetLowLayer();
            }
        }
    }
    /// <summary>
    /// 根据指定的对象设置Layer
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="baseLayerNumber">Base layer number.</param>
    private void SetLayer(GameObject obj, int baseLayerNumber)
    {
        // A null object or one without ParticleLayerSet leaves everything unchanged.
        if (obj != null)
        {
            ParticleLayerSet tempLayer = obj.GetComponent<ParticleLayerSet>();
            if (tempLayer != null)
            {
                tempLayer.TargetLayer = baseLayerNumber;
                tempLayer.SetTargetLowLayer();
            }
        }
    }
    #endregion
}
