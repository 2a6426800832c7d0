/*
 * Static entry points for switching the main screen: each plays a transition through UIRoot and,
 * in its callback, closes open windows and game views before opening the target. The teacher
 * office and hang-up classroom first check that the feature is unlocked and otherwise show a
 * message. GotoEducate opens its view without closing the others.
 */
using UnityEngine;
using UnityEngine.U2D;
using Object = UnityEngine.Object;

namespace Utility
{
	public class SceneUtility : MonoBehaviour
	{
		private static void CloseAll()
		{
			WindowManager.Instance.CloseWindow();
			GameViewManager.Instance.CloseAll();
		}

		/// <summary>
		/// A screen change is asked for from the pop-up showing, which goes with the screen it was
		/// over; the pop-ups waiting their turn still show.
		/// </summary>
		private static void ShowTransition(UnityEngine.Events.UnityAction inScene)
		{
			PopWindowManager._HandlingProcessWindow?._Pop.Close();
			UIRoot.Instance.ShowTransition(inScene);
		}
		
		public static void GotoTeacherOffice()
		{
			if (Teacher.Office.TeacherOfficeCtrl.Instance.IsFuncUnlocked())
			{
				ShowTransition(() =>
				{
					// Closing comes first inside the callback, so the window opened next is not
					// closed along with the rest.
					CloseAll();
					WindowManager.Instance.OpenWindow<Window_TeacherOffice>(WindowName.Window_TeacherOffice);
				});
			}
			else
			{
				Teacher.Office.TeacherOfficeCtrl.Instance.ShowCanNotEnterMsg();
			}
		}
		
		public static void GotoHangUpGameClassroom()
		{
			if (HangUpGame_Classroom_Ctrl.Instance.IsFuncUnlocked())
			{
				ShowTransition(() =>
				{
					//最先
					CloseAll();
					GameViewManager.Instance.OpenWindow<GameView_HangUp>(GameViewName.GameView_HangUp);
				});
			}
			else
			{
				HangUpGame_Classroom_Ctrl.Instance.UnlockFunction_ShowLockedMessage();
			}
		}

		public static void GotoChooseLevel(System.Action onOpen = null)
		{
			ShowTransition(() =>
			{
				//最先
				CloseAll();
				WindowManager.Instance.OpenWindow<Window_ChooseLevel>(WindowName.Window_ChooseLevel);
				// onOpen runs inside the transition callback after the window opens, not when
				// GotoChooseLevel returns.
				onOpen?.Invoke();
			});
		}
		
		public static void GotoRiddle()
		{
			ShowTransition(() =>
			{
				//最先
				CloseAll();
				GameViewManager.Instance.OpenWindow<GameView_Riddle>(GameViewName.GameView_Riddle);
			});
		}
		
		public static void GotoEducate(System.Action onOpen = null)
		{
			ShowTransition(() =>
			{
				GameViewManager.Instance.OpenWindow<GameView_Educate>(GameViewName.GameView_Educate);
				onOpen?.Invoke();
			});
		}
	}
}
