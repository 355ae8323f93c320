/*
 * Spawns plant prefabs at random pivot points and removes them all on request. Awake collects the
 * pivot transforms. Each Add click instantiates one plant under this object at a random pivot and
 * tracks it, and Clear destroys every tracked plant.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlantSimulatorUI : MonoBehaviour {
	[SerializeField] private GameObject m_prefabPlant;			// 식물 프리팹
	[SerializeField] private GameObject m_plantPivots;			// 식물 위치정보
	private HashSet<PlantUI> m_plants = new HashSet<PlantUI>();	// 생성된 식물들
	private List<Transform> m_plantTransforms = new List<Transform>();	// 식물 위치목록

	private void Awake() {
		// 식물 위치정보 생성
		Transform[] children = m_plantPivots.GetComponentsInChildren<Transform>();
		foreach(var entry in children) {
			// GetComponentsInChildren also returns the root itself, so it is skipped, while deeper
			// descendants still count as pivots.
			if (entry == m_plantPivots.transform)
				continue;
			m_plantTransforms.Add(entry);
		}
	}

	/// 식물 생성
	private PlantUI CreatePlant(Plant plant) {
		GameObject obj = Instantiate(m_prefabPlant);
		obj.transform.SetParent(transform);
		obj.transform.localScale = Vector3.one;
		// Pivots can repeat. With no pivots, Range returns 0 and indexing the empty list throws.
		obj.transform.position = m_plantTransforms[UnityEngine.Random.Range(0, m_plantTransforms.Count)].position;
		var plantUI = obj.GetComponent<PlantUI>();

		// 식물 정보 추가
		m_plants.Add(plantUI);
		return plantUI;
	}

	/// 식물 추가
	public void OnClickAdd() {
		CreatePlant(null);
	}

	/// 식물 전체 제거
	public void OnClickClear() {
		foreach (var entry in m_plants)
			Destroy(entry.gameObject);
		m_plants.Clear();
	}
}
