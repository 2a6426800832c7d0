/*
 * Serializable so lists of product entries can be edited in the Inspector; ProductType defaults to
 * 1.
 */
using System;
using UnityEngine;

[Serializable]
public class AiBeiItem
{
    [Header("商品ID")]
    public int ID;
    [Header("商品价格")]
    public string Product_ID;
    public int Price;
    [Header("购买商品数量")]
    public int BuyNum;
    public int ProductType = 1;
    [Header("商品描述")]
    public string Describe = "";
}
