/*
 * Base for saved records that carry an integer ID.
 */
using UnityEngine;
using VALNORO.Data;

public class GameDataBase
{
    public int ID;

}
