using UnityEngine;

// 场景: 当前载入的场景名 (如主城 "Pathing")
public static class SceneM
{
    public static string CurrScene
    {
        get { return Application.loadedLevelName; }
    }
}
