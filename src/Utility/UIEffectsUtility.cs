/*
 * Extension that animates a Text counting from one number string to another over one second with
 * DOTween, writing each intermediate integer.
 */
using DG.Tweening;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Utility
{
	public static class UIEffectsUtility
	{
		public static void ScrollNumber(this Text text, string from, string to)
		{
			var fromValue = from.ToInt();
			var toValue = to.ToInt();

			int current = fromValue;
			DOTween.To(() => current, x =>
			{
				current = x;
				text.text = current.ToString();
			}, toValue, 1f);
		}
		
	}
}
