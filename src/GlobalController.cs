using System.IO;
using UnityEngine;

/// <summary>
/// Holds the progress that outlives a scene: difficulty, stars per level and difficulty, won
/// levels, rockets and effect volume. Every scene has its own GlobalController; Awake reads the
/// saved file back and Save writes it.
/// </summary>
public class GlobalController : MonoBehaviour
{
    // 1 Easy, 2 Medium, 3 Hard.
    public int GameModNum = 1;

    public int Level1StarsEasy, Level1StarsMedium, Level1StarsHard;
    public int Level2StarsEasy, Level2StarsMedium, Level2StarsHard;
    public int Level3StarsEasy, Level3StarsMedium, Level3StarsHard;
    public int Level4StarsEasy, Level4StarsMedium, Level4StarsHard;
    public int Level5StarsEasy, Level5StarsMedium, Level5StarsHard;
    public int Level6StarsEasy, Level6StarsMedium, Level6StarsHard;
    public int Level7StarsEasy, Level7StarsMedium, Level7StarsHard;
    public int Level8StarsEasy, Level8StarsMedium, Level8StarsHard;

    public bool WinLevel1, WinLevel2, WinLevel3, WinLevel4, WinLevel5, WinLevel6, WinLevel7, WinLevel8;

    // 0 means none saved yet; WeaponsController then gives the minimum.
    public int RPGBulletNumber;
    public float EffectVolume = 1f;

    string SavePath => Path.Combine(Application.persistentDataPath, "GlobalController.json");

    void Awake()
    {
        if (File.Exists(SavePath))
        {
            JsonUtility.FromJsonOverwrite(File.ReadAllText(SavePath), this);
        }
    }

    public void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, JsonUtility.ToJson(this));
    }
}
