/*
 * Popup showing an unlocked fish's adult sprite and localized name. ShowFishInfo fills it and
 * activates it; while active the global PauseAll flag is set, and closing clears that flag, which
 * is one bool shared with other popups.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishUnlockInfoUI : MonoBehaviour {
	[SerializeField]
	private Image m_fishImage;

	[SerializeField]
	private Text m_fishNameText;

	private void OnEnable() {
		GameMgr.Instance.PauseAll = true;
	}

	private void OnDisable() {
		GameMgr.Instance.PauseAll = false;

		ClearFishInfo();
	}

	public void OnCloseClick() {
		gameObject.SetActive(false);	
	}

	private void ClearFishInfo() {

	}

	public void ShowFishInfo(RefFishSpawner refFishSpawner) {
		m_fishImage.sprite = GameMgr.Instance.LoadAdultFishSprite(refFishSpawner);
		m_fishNameText.text = string.Format("{0}", GameMgr.Instance.MultiLang.GetString(refFishSpawner.nameStringId));
		gameObject.SetActive(true);
	}

}
