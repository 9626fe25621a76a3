/*
 * Writes the static SecondsAlive into a text field when the object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTextScoreValue : MonoBehaviour
{
    public Text text;

    private void Awake()
    {
        text.text = Game.SecondsAlive.ToString();
    }
}
