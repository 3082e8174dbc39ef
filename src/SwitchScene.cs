using UnityEngine;

public class SwitchScene : MonoBehaviour
{
    /// <summary>
    /// Scene names are case-sensitive. Other scripts load "GamePlay".
    /// </summary>
    private string sceneName = "Gameplay";

    // Use this for initialization
    void Start()
    {
        // Jumps straight to the named scene as soon as this object starts.
        Navigation.Instance.LoadLevel(sceneName);
    }
}
