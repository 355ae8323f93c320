/*
 * Keeps one achievement record of type T per spawner id, creating a record when XP is first added
 * and reporting each increment to Firebase Analytics. The XP readers return 0 for an unknown id
 * without adding a record. HasDone reports whether any record is finished.
 */
using Firebase.Analytics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchievementMgr<T> where T : Achievement, new() {
    /// [QF]서브젝트 목록
    [JsonProperty]
    private Dictionary<int, T>      m_subjects						= new Dictionary<int, T>();

    /// [UI]서브젝트 목록
    [JsonIgnore]
	public Dictionary<int, T>      Subjects						{ get { return m_subjects; } }

    /// 캐릭터 정보를 얻는다
    protected T GetSubject(int refSpawnerId)
	{
        T subject = null;
		m_subjects.TryGetValue(refSpawnerId, out subject);
		return subject;
	}

	/// 성취도 증가
	public void IncSubjectXP(int refSpawnerId, int xp = 1)
	{
        T subject = GetSubject(refSpawnerId);
        if (subject == null)
        {
            subject = AddSubject(refSpawnerId);
        }

        subject.XP += xp;

		// The item name joins the runtime type name, the id and the new XP. For example, id 7 at
		// XP 3 gives the type name followed by "7:3".
		FirebaseAnalytics.LogEvent(

		FirebaseAnalytics.EventSelectContent, 
		
		new Parameter(
			FirebaseAnalytics.ParameterItemName, 
			 subject.GetType().ToString() + refSpawnerId + ":" + subject.XP)
		
		);
	}

	/// 성취도를 얻는다
	public int GetSubjectXP(int refFishSpawnerId)
	{
		Achievement subject	= GetSubject(refFishSpawnerId);
		if (subject != null)
			return subject.XP;
		return 0;
	}

	/// 누적 성취도 얻기
	public int GetSubjectTotalXP(int refFishSpawnerId)
    {
		Achievement subject = GetSubject(refFishSpawnerId);
		if (subject != null)
			return subject.TotalXP;
		return 0;
	}

	/// 서브젝트 추가
	public T AddSubject(int refSpawnerId)
    {
		// A repeated id returns the existing record, so AddSubject never throws on a duplicate
		// key.
		if (m_subjects.ContainsKey(refSpawnerId))
			return GetSubject(refSpawnerId);
		
		var subject = new T();
		subject.RefSpawnerId = refSpawnerId;
		m_subjects.Add(refSpawnerId, subject);
		return subject;
	}

    /// <summary>
    /// 퀘스트 트리거
    /// 완료된 서브젝트가 있나?
    /// </summary>
    public bool HasDone()
    {
        foreach (var entry in this.Subjects)
        {
            if (entry.Value.IsDone)
                return true;
        }
        return false;
    }
}
