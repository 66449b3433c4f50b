/*
 * Stores the graphics choice in PlayerPrefs key Graphics and keeps the chosen button
 * non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{
    public Button lowQ;
    public Button highQ;
    public int graphicsQuality;

    public void LowQ()
    {
        PlayerPrefs.SetInt("Graphics", 0);
        lowQ.interactable = false;
        highQ.interactable = true;
    }
    public void HighQ()

    {
        PlayerPrefs.SetInt("Graphics", 1);
        lowQ.interactable = true;
        highQ.interactable = false;
    }
    public void Settings()
    {
    }
    void Start()
    {
        // Missing key defaults to 1, meaning high; values other than 0 or 1 leave both buttons
        // untouched.
        graphicsQuality = PlayerPrefs.GetInt("Graphics", 1);
        if (graphicsQuality == 1)
        {
            HighQ();
        }
        else if (graphicsQuality == 0)
        {
            LowQ();
        }
    }
}
