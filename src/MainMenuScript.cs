using UnityEngine;

/// <summary>
/// The main menu. Its flags outlive scene loads: levelSelection or levelSelection1 names the chosen
/// track set, and splash sets ModeSelection and loading before the menu opens.
/// </summary>
public class MainMenuScript : MonoBehaviour
{
    public static bool levelSelection, levelSelection1, ModeSelection, loading;
}
