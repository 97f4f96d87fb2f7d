/*
 * Exposes a fixed set of string keys for game events such as level clear, crash, submersion,
 * leaving the frame and coin or color rewards, and on Awake places itself under the manager type
 * of the game structure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Dralavel;

public class DralavelAdManager : SingletonMonoBehaviour<DralavelAdManager>
{
    private const float interval = 30;
    private const string LevelClearKey = "LevelClear";
    private const string CrashKey = "Crashed";
    private const string SubmergedKey = "Submerged";
    private const string FrameOutKey = "FrameOut";
    private const string AddCoinKey = "AddCoin";
    private const string MoreCoinKey = "MoreCoin";
    private const string NewColorKey = "NewColor";

    /// <summary>
    /// Read-only properties hand the private constants to other scripts, so each key string is
    /// spelled in one place.
    /// </summary>
    public string GetLevelClearKey => LevelClearKey;
    public string GetCrashKey => CrashKey;
    public string GetSubmergedKey => SubmergedKey;
    public string GetFrameOutKey => FrameOutKey;
    public string GetAddCoinKey => AddCoinKey;
    public string GetMoreCoinKey => MoreCoinKey;
    public string GetNewColorKey => NewColorKey;
    protected override void Awake()
    {
        // The base Awake runs first, before SetParent is called.
        base.Awake();
        SetParent(GameStructure.Type.Manager);
    }
    public void Init(int adType)
    {
    }
}
