/*
 * Shows the remaining lives from the GameManager singleton once, when the scene starts; it needs
 * GameManager.Instance to exist.
 */
using TMPro;
using UnityEngine;

public class DearhSceneManager : MonoBehaviour
{
    public TextMeshProUGUI healthCounterText;
    private void Start()
    {
        healthCounterText.text = "Lives Left: " + GameManager.Instance.GetHealthCounter().ToString();
    }

}
