using System;
using BrivaRix.UIFramework;
using DG.Tweening;
using SelbeRix.Ads.CP;
using UnityEngine;

/// <summary>
/// The coin-fly effect: coins leave the start point one after another and fly to the target (the
/// coin counter); the callback runs when the last one lands.
/// </summary>
public class FlyCoinController : MonoSingleton<FlyCoinController>
{
    private const string CoinPath = "UIPrefabs/Item/FlyCoin";
    private const float FlyTime = 0.6f;
    private const float CoinInterval = 0.1f;
    /// <summary>Above every window layer of HiUIManager.</summary>
    private const int CoinSortingOrder = 10000;

    private Transform coinLayer;

    private void Awake()
    {
        GameObject layer = new GameObject("FlyCoin", typeof(RectTransform), typeof(Canvas));
        layer.transform.SetParent(HiUIManager.Instance.UIRoot.transform, false);
        Canvas canvas = layer.GetComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = CoinSortingOrder;
        coinLayer = layer.transform;
    }

    public void FlyCoin(Transform from, Transform to, int count, Action onComplete)
    {
        if (count <= 0)
        {
            if (onComplete != null)
            {
                onComplete();
            }
            return;
        }
        int landed = 0;
        for (int i = 0; i < count; i++)
        {
            GameObject coin = GameObjectPoolManager.GetObj(CoinPath);
            coin.transform.SetParent(coinLayer, false);
            coin.transform.position = from.position;
            coin.transform.DOMove(to.position, FlyTime).SetDelay(i * CoinInterval).OnComplete(() =>
            {
                GameObjectPoolManager.Recycle(coin);
                landed++;
                if (landed == count && onComplete != null)
                {
                    onComplete();
                }
            });
        }
    }
}
