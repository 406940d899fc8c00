/*
 * Mutes or unmutes a list of AudioSources, swaps an icon to match, and keeps the on/off state in
 * PlayerPrefs. Start applies the stored state, which defaults to on. ToggleSound flips the state,
 * stores it and applies it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SoundToggle : MonoBehaviour
{
    [SerializeField]
    private Image soundImage;

    [SerializeField]
    private Sprite soundOnSprite;

    [SerializeField]
    private Sprite soundOffSprite;

    [SerializeField]
    private List<AudioSource> targetAudioSources;

    private bool isSoundOn = true;
    /// <summary>
    /// Stored as 1 for on and 0 for off; any stored value other than 1 reads as off.
    /// </summary>
    private const string SoundPrefsKey = "IsSoundOn";

    private void Start()
    {
        // Загружаем сохранённое состояние или включаем звук по умолчанию
        isSoundOn = PlayerPrefs.GetInt(SoundPrefsKey, 1) == 1;
        UpdateSoundImage();
        UpdateAudioSources();
    }

    public void ToggleSound()
    {
        // Переключаем состояние звука
        isSoundOn = !isSoundOn;

        // Сохраняем состояние
        PlayerPrefs.SetInt(SoundPrefsKey, isSoundOn ? 1 : 0);

        // Обновляем изображение и аудиосурсы
        UpdateSoundImage();
        UpdateAudioSources();
    }

    private void UpdateSoundImage()
    {
        if (soundImage != null)
        {
            soundImage.sprite = isSoundOn ? soundOnSprite : soundOffSprite;
        }
        else
        {
            Debug.LogWarning("Sound Image component is not assigned!");
        }
    }

    private void UpdateAudioSources()
    {
        if (targetAudioSources != null)
        {
            foreach (var audioSource in targetAudioSources)
            {
                if (audioSource != null)
                {
                    // Muting instead of stopping lets each source keep playing silently, so
                    // unmuting resumes at its current position. Null entries are skipped with a
                    // warning so the other sources still update.
                    audioSource.mute = !isSoundOn;
                }
                else
                {
                    Debug.LogWarning("One of the target Audio Sources is null!");
                }
            }
        }
        else
        {
            Debug.LogWarning("Target Audio Sources list is not assigned!");
        }
    }
}
