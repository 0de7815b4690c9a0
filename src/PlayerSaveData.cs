/*
 * Stores settings and progress in PlayerPrefs under the names of PlayerPrefsKey members. Each
 * value type has its own SaveData overload, and a single generic GetData picks the matching
 * PlayerPrefs getter. Because keys come from ToString, renaming a member changes its stored key,
 * while reordering members does not.
 */
using UnityEngine;
using System;

public class PlayerSaveData : SingletonMonoBehaviour<PlayerSaveData>
{

    /// <summary>
    /// セーブデータ関連
    /// </summary>
    public enum PlayerPrefsKey
    {	
        HighScore,
        Settings_Sound_BGM_OnOff,
        Settings_Sound_SFX_OnOff,
        Settings_Sound_BGM_Volume,
        Settings_Sound_SFX_Volume,
        Settings_Video_Record_OnOff,
        PlayCount,

        //初回版
        AchievementsCountScore,         //スコアの実績
        AchievementsCountPlay,         //	プレイ回数の実績

        PlayNum,
        IsReview,			//レビュー依頼は既に送信済みか
        Tutorial1,
        Tutorial2
    }

    public void SaveData(PlayerPrefsKey ppk, int val, bool force_save)
    {
        PlayerPrefs.SetInt(ppk.ToString(), val);
        // PlayerPrefs.Save writes to disk at once; otherwise the value waits for Unity's own save,
        // such as on quit.
        if (force_save)
        {
            PlayerPrefs.Save();
        }
    }

    public void SaveData(PlayerPrefsKey ppk, float val, bool force_save)
    {
        PlayerPrefs.SetFloat(ppk.ToString(), val);
        if (force_save)
        {
            PlayerPrefs.Save();
        }
    }

    public void SaveData(PlayerPrefsKey ppk, string val, bool force_save)
    {
        PlayerPrefs.SetString(ppk.ToString(), val);
        if (force_save)
        {
            PlayerPrefs.Save();
        }
    }

    public void SaveData(PlayerPrefsKey ppk, bool val, bool force_save)
    {
        // Bools are stored as 1 or 0 and read back by GetData<bool>.
        PlayerPrefs.SetInt(ppk.ToString(), (val) ? 1 : 0);
        if (force_save)
        {
            PlayerPrefs.Save();
        }
    }


    public T GetData<T>(PlayerPrefsKey ppk, T default_value) where T : struct, IComparable, IConvertible
    {
        T result;
        if (typeof(T) == typeof(int))
        {
            var value = (int)Convert.ChangeType(default_value, typeof(T));
            result = (T)Convert.ChangeType(PlayerPrefs.GetInt(ppk.ToString(), value), typeof(T));
        }
        else if (typeof(T) == typeof(string))
        {
            var value = (string)Convert.ChangeType(default_value, typeof(string));
            result = (T)Convert.ChangeType(PlayerPrefs.GetString(ppk.ToString(), value), typeof(T));
        }
        else if (typeof(T) == typeof(float))
        {
            var value = (float)Convert.ChangeType(default_value, typeof(float));
            result = (T)Convert.ChangeType(PlayerPrefs.GetFloat(ppk.ToString(), value), typeof(T));
        }
        else if (typeof(T) == typeof(bool))
        {
            var value = ((bool)Convert.ChangeType(default_value, typeof(bool))) ? 1 : 0;
            // Any nonzero stored int reads as true; with a default of false the fallback is 0, so
            // a missing key gives false.
            result = (T)Convert.ChangeType((0 == PlayerPrefs.GetInt(ppk.ToString(), value)) == false, typeof(T));
        }
        else
        {
            // Types other than int, float or bool, such as double, end here with an exception.
            throw new Exception("get data invalid type:" + typeof(T));
        }
        return result;
    }
}
