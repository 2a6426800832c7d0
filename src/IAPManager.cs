using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Store;
using UnityEngine;

/// <summary>
/// In-app purchases through the app store. The products (ID, store product, price, goods per purchase) come
/// from the list IAPItems in Resources; goods are granted only for a purchase the store reports as paid.
/// </summary>
public class IAPManager : Singleton<IAPManager>
{
    Action<bool, IAPResult> _OnExtraGameData;

    /// <summary>
    /// Handler for paid orders that the store hands over outside BuyProduct: orders left unfinished, paid while
    /// the game was not there to grant them. Setting it takes over those the store holds.
    /// </summary>
    public Action<bool, IAPResult> OnExtraGameData
    {
        get { return _OnExtraGameData; }
        set
        {
            _OnExtraGameData = value;
            StoreService.Restore(productId =>
            {
                var item = _Items.Find(x => x.Product_ID == productId);
                if (item != null)
                {
                    _OnExtraGameData?.Invoke(true, new IAPResult { ID = item.ID, BuyNum = item.BuyNum });
                }
            });
        }
    }

    List<AiBeiItem> _Items = new List<AiBeiItem>();

    public IAPManager()
    {
        TextAsset text = Resources.Load<TextAsset>("IAPItems");
        if (text != null)
        {
            _Items = JsonConvert.DeserializeObject<List<AiBeiItem>>(text.text);
        }
    }

    AiBeiItem Find(int id)
    {
        return _Items.Find(x => x.ID == id);
    }

    public int GetBuyNumByID(int id)
    {
        var item = Find(id);
        return item != null ? item.BuyNum : 0;
    }

    public string GetProdectPrice(int id)
    {
        var item = Find(id);
        return item != null ? item.Price.ToString() : string.Empty;
    }

    /// <summary>
    /// onPaid runs only when the store reports the purchase as paid.
    /// </summary>
    public void BuyProduct(int id, Action<IAPResult> onPaid)
    {
        var item = Find(id);
        if (item == null)
        {
            Debug.LogWarning("IAP: no product " + id);
            return;
        }
        StoreService.Purchase(item.Product_ID, paid =>
        {
            if (!paid)
            {
                Debug.Log("IAP: " + item.Product_ID + " not paid");
                return;
            }
            onPaid?.Invoke(new IAPResult { ID = item.ID, BuyNum = item.BuyNum });
        });
    }
}
