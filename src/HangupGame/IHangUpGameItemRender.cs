/*
 * Defines how one hang-up game item is displayed: set up from a HangUpGameItem, then updating
 * icon, text, lock state and effects.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
namespace HangupGame
{
	public interface IHangUpGameItemRender
	{
		 void Init(HangUpGameItem hangUpGameItem);
		 Sprite GetIcon();
		 void SetIconGrey(bool grey);
		 void PlayLevelUpEffect();
		 void UpdateItemText();
		 void ClickLockedItem();
		 void UpdateLockState();
	}
}
