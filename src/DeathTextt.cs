/*
 * Writes the GameManager's x counter into the attached TextMeshPro text once at start, and leaves
 * the text unchanged when no GameManager exists.
 */
using TMPro;
using UnityEngine;

public class DeathTextt : MonoBehaviour
{
    private TextMeshProUGUI textMeshPro;

    void Start()
    {
        textMeshPro = GetComponent<TextMeshProUGUI>();
        if (GameManager.Instance != null)
        {
            textMeshPro.text = GameManager.Instance.x.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
