using UnityEngine;

/// <summary>
/// Disables the GameObject on any other platform than Windows, Mac and Linux
/// </summary>
public class StandaloneOnlyGO : MonoBehaviour {
    void Awake() {
#if !UNITY_STANDALONE_WIN && !UNITY_STANDALONE_OSX && !UNITY_STANDALONE_LINUX 
        gameObject.SetActive(false);
#endif
    }
}
