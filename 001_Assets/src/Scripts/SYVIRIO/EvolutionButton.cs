/*
 * Shows a level number, an XP gauge and at most one of two action objects, refreshed each frame
 * from properties the caller sets. Awake wires every Button under each object to call the matching
 * callback property. Update picks which object is visible. Evolve wins over level-up when both
 * apply.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SYVIRIO
{
	public class EvolutionButton : MonoBehaviour {
		[SerializeField]
		private GameObject m_levelupObj;
		[SerializeField]
		private GameObject m_evolveObj;
		[SerializeField]
		private GuageBar m_guageBar;
		[SerializeField]
		private Text m_levelText;
		[SerializeField]
		private Text m_nameText;

		public int Level { get; set; }
		public int MaxLevel { get; set; }
		public int Xp { get; set; }
		public int MaxXp { get; set; }
		public string Name { private get; set; }

		public UnityAction OnClickLevelUp { get; set; }
		public UnityAction OnClickEvolve { get; set; }

		bool CanLevelUp
		{
			get
			{
				return Xp >= MaxXp;
			}
		}

		bool CanEvolve
		{
			get
			{
				// This uses the same XP test as CanLevelUp plus Level == MaxLevel. Because Update
				// checks it first, a full XP bar at max level shows evolve instead of level-up.
				return Level == MaxLevel && false == (Xp < MaxXp);
			}
		}

		void Awake () {
			Button[] btns;

			btns = m_levelupObj.GetComponentsInChildren<Button> ();
			foreach (Button btn in btns) {
				// The property is read at click time, so callbacks can be assigned or replaced
				// after Awake.
				btn.onClick.AddListener (() => 
					{
						if(null != OnClickLevelUp)
						{
							OnClickLevelUp();
						}
					});
			}
					
			btns = m_evolveObj.GetComponentsInChildren<Button> ();
			foreach (Button btn in btns) {
				btn.onClick.AddListener (() => 
					{
						if(null != OnClickEvolve)
						{
							OnClickEvolve();
						}
					});
			}
		}

		// Update is called once per frame
		void Update () {
			m_guageBar.Value = Xp;
			m_guageBar.MaxValue = MaxXp;

			m_levelText.text = string.Format ("{0}", Level);

			if (CanEvolve) {
				m_evolveObj.gameObject.SetActive (true);
				m_levelupObj.gameObject.SetActive (false);
			} else if (CanLevelUp) {
				m_evolveObj.gameObject.SetActive (false);
				m_levelupObj.gameObject.SetActive (true);
			} else {
				m_evolveObj.gameObject.SetActive (false);
				m_levelupObj.gameObject.SetActive (false);
			}

		}
	}
}
