/*
 * Points AwakeInstance at the last enabled panel and clears it only when that panel disables. Find
 * returns its child "GameItem_<itemID>" as a TeacherGameItem, or null.
 */
using UnityEngine;
namespace HangupGame
{
	public class TeacherGameItemPanel : MonoBehaviour
	{
		public static TeacherGameItemPanel AwakeInstance;
		void Awake()
		{

		}
		void OnEnable()
		{
			AwakeInstance = this;
		}

		void OnDisable()
		{
			if (AwakeInstance == this)
			{
				AwakeInstance = null;
			}
		}

		public static TeacherGameItem Find(string itemID)
		{
			if (null == AwakeInstance)
			{
				return null;
			}
			return AwakeInstance.transform.Find(string.Format("GameItem_{0}", itemID))?.GetComponent<TeacherGameItem>();
		}
	}
}
