using UnityEngine;

/// <summary>
/// Keeps the level values in PlayerPrefs under their own names, so every scene's _DataManager
/// sees the same values.
/// </summary>
public class _DataManager : MonoBehaviour
{
    public int LevelsUnlocked
    {
        get { return PlayerPrefs.GetInt("LevelsUnlocked"); }
        set { PlayerPrefs.SetInt("LevelsUnlocked", value); }
    }

    public int CurrentLevelNo
    {
        get { return PlayerPrefs.GetInt("CurrentLevelNo"); }
        set { PlayerPrefs.SetInt("CurrentLevelNo", value); }
    }

    public int MaxGameLevelNo
    {
        get { return PlayerPrefs.GetInt("MaxGameLevelNo"); }
        set { PlayerPrefs.SetInt("MaxGameLevelNo", value); }
    }
}
