/*
 * Write-only properties let a caller fill the level, fish limit, decoration limit and big food
 * labels of a box window, each setter copying its string into one serialized Text.
 */
using SYVIRIO;
using UnityEngine;
using UnityEngine.UI;

public class TankLevelUpBoxWindowUI : BoxWindowUI
{
    /// <summary>
    /// These Text references are set in the Inspector; if one is left null, its setter throws when
    /// used.
    /// </summary>
    [SerializeField]
    private Text m_levelText = null;
    [SerializeField]
    private Text m_fishLimitText = null;
    [SerializeField]
    private Text m_decoLimitText = null;
    [SerializeField]
    private Text m_bigFoodText = null;

    public string LevelText
    {
        set
        {
            m_levelText.text = value;
        }
    }

    public string FishLimitText
    {
        set
        {
            m_fishLimitText.text = value;
        }
    }

    public string DecoLimitText
    {
        set
        {
            m_decoLimitText.text = value;
        }
    }

    public string BigFoodText
    {
        set
        {
            m_bigFoodText.text = value;
        }
    }
}
