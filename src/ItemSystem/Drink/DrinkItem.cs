/*
 * Icon component that accepts pointer clicks and an item ID, but both methods have empty bodies,
 * so neither does anything.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ItemSystem.Drink{
	public class DrinkItem : MonoBehaviour,IPointerClickHandler
	{
        public Image _Icon;
        private string _ID;
        public void OnPointerClick(PointerEventData eventData)
        {
        }

        public void SetData(string id)
        {
        }
	}
}
