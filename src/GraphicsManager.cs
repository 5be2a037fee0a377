/*
 * Applies a saved quality level on Awake and saves a new level whenever one is set, so
 * QualitySettings and PlayerPrefs agree.
 */
using UnityEngine;

public class GraphicsManager : MonoBehaviour
{
    public static GraphicsManager Instance;

    void Awake()
    {
        Instance = this;
        if (PlayerPrefs.HasKey("GraphicsLevel"))
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("GraphicsLevel"));
    }

    public void SetGraphicsLevel(int level)
    {
        QualitySettings.SetQualityLevel(level);
        PlayerPrefs.SetInt("GraphicsLevel", level);
    }
}
