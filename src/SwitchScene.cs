using UnityEngine;

public class SwitchScene : MonoBehaviour
{
    /// <summary>
    /// The scene's own name, as the other scripts load it and as Navigation compares it.
    /// </summary>
    private string sceneName = "GamePlay";

    // Use this for initialization
    void Start()
    {
        // Jumps straight to the named scene as soon as this object starts.
        Navigation.Instance.LoadLevel(sceneName);
    }
}
