/*
 * Test harness: initializes the payment class on start, then draws one large button whose click
 * requests product 1 and ignores the result.
 */
using UnityEngine;


public class AiBeiIAPTest : MonoBehaviour
{
    void Start()
    {
        AiBei_IAP.init();
    }
    void OnGUI()
    {
        GUI.skin.textArea.fontSize = 50;
        GUI.skin.button.fontSize = 50;
        if (GUI.Button(new Rect(100, 300, 450, 300), "payTest"))
        {
            AiBei_IAP.BuyProduct(1, delegate (bool suc, string result)
            {

            });
        }
    }
}
