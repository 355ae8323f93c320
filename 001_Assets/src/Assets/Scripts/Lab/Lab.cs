/*
 * Tracks research subjects of one type, keyed by spawner id, in two dictionaries: an active one
 * and a completed one, both serialized to JSON. IncSubjectXP creates a subject the first time it
 * is used, turns its XP into levels, and moves it to the completed set once IsDone holds. The
 * query methods look in both sets. Check counts the active subjects that can upgrade but have not
 * been read, and reports the result through the CanLab hook.
 */
using System;
using Newtonsoft.Json;
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Lab<T> where T : LabSubject, new()
{
    /// <summary>
    /// Active subjects. The methods here keep each key in at most one of the two dictionaries,
    /// because a subject is removed here when it is added to the completed set.
    /// </summary>
    [JsonProperty]
    private Dictionary<int, T> m_subjects = new Dictionary<int, T>();
    [JsonProperty]
    private Dictionary<int, T> m_completedSubjects = new Dictionary<int, T>();

    [JsonIgnore]
    public Dictionary<int, T> LabSubjects
    {
        get
        {
            return m_subjects;
        }
    }
    [JsonIgnore]
    public Dictionary<int, T> CompletedLabSubjects
    {
        get
        {
            return m_completedSubjects;
        }
    }

    /// <summary>
    /// An active entry is returned first. The completed set is searched only when the id is not
    /// active, and the result is null if neither set holds it.
    /// </summary>
    public T GetSubject(int refSpawnerId)
    {
        T subject = null;
        m_subjects.TryGetValue(refSpawnerId, out subject);
        if (subject == null)
        {
            m_completedSubjects.TryGetValue(refSpawnerId, out subject);
        }

        return subject;
    }

    public void IncSubjectXP(int refSpawnerId, int xp)
    {
        T subject = GetSubject(refSpawnerId);

        if (subject == null)
        {
            subject = AddSubject(refSpawnerId);
        }

        subject.XP += xp;

        // Each pass spends one level's worth of XP. For example, with GetMaxXP fixed at 100, XP 30
        // plus 250 gives 280, and two passes leave Level raised by 2 and XP at 80. The break stops
        // levelling at the max level even if XP is left over.
        while (subject.XP >= subject.GetMaxXP() && !subject.IsDone)
        {
            subject.Level++;
            subject.XP -= subject.GetMaxXP();
            if (subject.Level == subject.GetMaxLevel())
            {
                break;
            }
        }

        // A done subject has its XP clamped to the max and is moved to the completed set.
        AddToCompletedListWhenSubjectCompleted(subject);

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent,
            new Parameter(FirebaseAnalytics.ParameterItemName, subject.GetType().ToString() + refSpawnerId + ":" + subject.XP));
    }

    private void AddToCompletedListWhenSubjectCompleted(T subject)
    {
        // Subjects that are already completed are left alone, so repeated calls never add the same
        // key twice, which would throw.
        if (m_completedSubjects.ContainsKey(subject.RefSpawnerId))
        {
            return;
        }

        if (subject.IsDone)
        {
            subject.XP = subject.GetMaxXP();
            m_completedSubjects.Add(subject.RefSpawnerId, subject);
            m_subjects.Remove(subject.RefSpawnerId);
        }
    }

    public int GetSubjectTotalXP(int refSpawnerId)
    {
        T subject = GetSubject(refSpawnerId);
        if (subject != null)
        {
            // Every finished level is counted at the current GetMaxXP. For example, Level 2 with
            // XP 40 and a max of 100 gives 240.
            return subject.XP + subject.Level * subject.GetMaxXP();
        }

        return 0;
    }

    public float GetSubjectProgress(int refSpawnerId)
    {
        T subject = GetSubject(refSpawnerId);
        if (subject != null)
        {
            return subject.Progress;
        }

        return 0.0f;
    }

    public int GetSubjectMaxXP(int refSpawnerId)
    {
        T subject = GetSubject(refSpawnerId);
        if (subject != null)
        {
            return subject.GetMaxXP();
        }

        return 0;
    }

    public T AddSubject(int refSpawnerId)
    {
        // A completed id returns null instead of a new subject, so a finished subject is never
        // restarted.
        if (m_completedSubjects.ContainsKey(refSpawnerId))
        {
            return null;
        }

        if (m_subjects.ContainsKey(refSpawnerId))
        {
            return GetSubject(refSpawnerId);
        }

        T subject = new T();
        subject.RefSpawnerId = refSpawnerId;
        m_subjects.Add(refSpawnerId, subject);

        // A new subject that already reports IsDone goes straight to the completed set.
        AddToCompletedListWhenSubjectCompleted(subject);

        return subject;
    }

    /// <summary>
    /// Hook for subclasses; the base class ignores the flag.
    /// </summary>
    public virtual void CanLab(bool b) { }

    // 호출하는 시점에 Read처리 하기 때문에 호출된 시점에 완료된 항목 먼저 필터링 해줘서 있으면 캔 걸수 없도록
    public virtual void Check()
    {
        // The flag is reset to false before the recount. Only active subjects are counted, so
        // completed ones never raise it.
        CanLab(false);

        int havenotReadcount = 0;
        foreach (var subject in m_subjects)
        {
            if (subject.Value.CanUpgarde())
            {
                if (!subject.Value.HaveRead)
                {
                    ++havenotReadcount;
                }
            }
        }

        CanLab(havenotReadcount > 0);
    }
}
