/*
 * Drives a FoodRecharger and mirrors it on screen. The owner must assign FoodRecharger and call
 * Update each frame, since this plain serializable class gets no Unity callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SYVIRIO;

[Serializable]
public class FoodRechargerUI {
	[SerializeField]
	private Text m_foodCountText;

	[SerializeField]
	private ScaleUpDownEffect m_scaleUpDown;

	[SerializeField]
	private GuageBar m_foodGuageBar;

	[SerializeField]
	private AudioSource m_audioSource;

	private FoodRecharger m_foodRecharger;
	private int m_backupFood;

	public void Update() {
		m_foodRecharger.Update();
		// m_backupFood holds the last count seen; any change pulses the scale effect and only a
		// rise plays the sound. It starts at 0, so the first nonzero count triggers both.
		if (m_backupFood != m_foodRecharger.Food) {
			if (m_backupFood < m_foodRecharger.Food) {
				m_audioSource.Play();
			}
			m_backupFood = m_foodRecharger.Food;
			m_scaleUpDown.Play();
		}

		m_foodCountText.text = m_foodRecharger.Food.ToString();
		m_foodGuageBar.MaxValue = m_foodRecharger.MaxFood;
		m_foodGuageBar.Value = m_foodRecharger.Food;
		m_foodBundleGuageBar.MaxValue = m_foodRecharger.MaxFoodBundle;
		m_foodBundleGuageBar.Value = m_foodRecharger.FoodBundle;
		m_foodBundleImage.enabled = m_foodRecharger.IsFoodBundle;
	}

	[SerializeField]
	private GuageBar m_foodBundleGuageBar;

	[SerializeField]
	private Image m_foodBundleImage;

	public FoodRecharger FoodRecharger {
		set { m_foodRecharger = value;
		}
	}


}
