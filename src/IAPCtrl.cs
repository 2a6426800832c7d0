/*
 * Applies bought items to player data and broadcasts OnIAPPurchaseSuc, both for Purchase calls and
 * for results IAPManager delivers through OnExtraGameData.
 */
using System;
using UnityEngine;

public class IAPCtrl : BaseCtrl<IAPCtrl>
{
    protected override void Initialize()
    {
        IAPManager.Instance.OnExtraGameData = OnPurchaseSuc;
    }

    protected override void OnGameStart()
    { }

    /// <summary>
    /// Handles results from the extra-game-data callback; only successful ones are applied.
    /// </summary>
    private void OnPurchaseSuc(bool isSuc,IAPResult iAPResult)
    {
        if (isSuc)
        {
            Debug.Log("-----补单----购买成功! " + iAPResult.ID);
            var str ="商品:"+ iAPResult.ID+"--补单--购买成功!";

            OnPurchaseSuc(iAPResult);
        }
    }

    public void Purchase(int ID)
    {
        IAPManager.Instance.BuyProduct(ID,OnPurchaseSuc);
    }

    /// <summary>
    /// The ID is turned into a string and parsed as an IAPItemsID; an ID that matches no case
    /// grants nothing, but the broadcast still fires.
    /// </summary>
    private void OnPurchaseSuc(IAPResult iAPResult)
    {
        IAPItemsID id;
        if (Enum.TryParse(iAPResult.ID.ToString(), out id))
        {
            switch (id)
            {
                case IAPItemsID.HP_1:
                case IAPItemsID.HP_2:
                    PlayerDataCtrl.Instance.AppendHp(iAPResult.BuyNum);
                    break;
                case IAPItemsID.Key_1:
                case IAPItemsID.Key_2:
                    PlayerDataCtrl.Instance.AddKey(iAPResult.BuyNum,true);
                    break;
                case IAPItemsID.Star_1:
                case IAPItemsID.Star_2:
                    PlayerDataCtrl.Instance.AppendStarPoint(iAPResult.BuyNum);
                    break;
                case IAPItemsID.Bulb_1:
                case IAPItemsID.Bulb_2:
                    PlayerDataCtrl.Instance.AppenPreparePoint(iAPResult.BuyNum,true);
                    break;
                // These two items set permanent flags instead of adding an amount.
                case IAPItemsID.ClassCommittee:
                    PlayerDataCtrl.Instance._PlayerData._IsClassCommitteeEternal = true;
                    break;
                case IAPItemsID.SchoolMaster:
                    SchoolMaster.SchoolMasterCtrl.Instance._State._IsEternalSchoolMaster = true;
                    break;
            }
        }
        
        EventCentre.Broadcast(GameEventType.OnIAPPurchaseSuc,new OnIAPPurchaseSucArgs(iAPResult));
    }
}
