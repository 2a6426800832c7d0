/*
 * Maps a level ID to the name of the bundle page that holds it, six levels per page, counting from
 * ID 1000; the string overload parses and defers to the int overload.
 */
using UnityEngine;
/// <summary>
/// 游戏谜题助手
/// </summary>
public class GameRiddleHelper {


    /// <summary>
    /// 生成bundle的名称, 返回是否成功
    /// </summary>
    /// <param name="levelID">1004</param>
    public static bool GenBundleName(string levelID, out string bundleName)
    {
        bundleName = "";
        int id;
        if (int.TryParse(levelID, out id))
        {
            return GenBundleName(id, out bundleName);
        }
        return false;
    }

    /// <summary>
    /// 生成bundle包的名称
    /// </summary>
    /// <param name="bundleName">page_1</param>
    public static bool GenBundleName(int levelID, out string bundleName)
    {
        bundleName = "";
        int id = levelID - 1000;
        if (id < 0 || levelID > 9999)
            return false;

        // 1004 gives id 4, and 4/6 rounds up to page_1; 1007 gives page_2; 1000 itself gives
        // page_0.
        int pageID = Mathf.CeilToInt(id / 6f);
        bundleName = string.Format("page_{0}", pageID);

        return true;
    }
}
