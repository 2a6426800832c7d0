/*
 * Shows a bonus button for a lifetime. A click runs the stored callback and hides the button, and
 * so does the countdown passing zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BonusButton : MonoBehaviour
{
	public UIButton m_Button;
	public Image m_Icon;

	private float m_lifeTime;
	private System.Action m_CallBack;

	Tween aprearTween;
	void Awake()
	{
		m_Button.onClick.AddListener(() =>
		{
			if (m_CallBack != null)
			{
				m_CallBack();
			}
			DeleteBonus();
		});
		InitTween();
	}

	void InitTween()
	{
	}
	void ToggleEffect(bool isVisible)
	{
		gameObject.SetActive(isVisible);
	}
	public void NewBonus(float lifeTime, System.Action callback)
	{
		m_lifeTime = lifeTime;
		m_CallBack = callback;
		ToggleEffect(true);
	}
	private void DeleteBonus()
	{
		m_CallBack = null;
		ToggleEffect(false);
	}

	void Update()
	{
		// A lifetime of zero or less never counts down, so the button stays until clicked.
		if (m_lifeTime > 0)
		{
			m_lifeTime -= Time.deltaTime;

			if (m_lifeTime < 0)
			{
				DeleteBonus();
			}
		}
	}
}
