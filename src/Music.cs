using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Plays musicTracks in random order, with a fade-out before each switch. On/off is saved under
/// "music" and volume under "volume" in PlayerPrefs.
/// </summary>
public class Music : MonoBehaviour
{
    /// <summary>
    /// -1 matches no index, so the first random pick can be any track.
    /// </summary>
    private int currentTrackIndex = -1; // Индекс текущего трека (начальное значение -1, чтобы начать со случайного)
    private bool isOn = true; // Статус звука (включен/выключен)
    public Sprite onMusic; // Спрайт для включенного звука
    public Sprite offMusic; // Спрайт для выключенного звука
    public Image musicButton; // Ссылка на UI-кнопку
    public Button nextTrackButton; // Кнопка для переключения на следующий трек
    public Button volumeUpButton; // Кнопка для повышения громкости
    public Button volumeDownButton; // Кнопка для понижения громкости
    public Slider volumeSlider; // Слайдер для управления громкостью
    public AudioSource audioSource; // Компонент AudioSource
    public AudioClip[] musicTracks; // Массив для хранения нескольких музыкальных треков
    private float currentTrackTime; // Текущая позиция трека в секундах
    private bool isSwitchingTrack; // Флаг, указывающий, что происходит плавное переключение трека
    private float savedVolume; // Сохраненное значение громкости

    void Start()
    {
        // Replaces any Inspector-assigned AudioSource with the one on this GameObject.
        audioSource = GetComponent<AudioSource>();

        if (musicTracks == null || musicTracks.Length == 0)
        {
            Debug.LogError("Music: No music tracks assigned!");
            enabled = false;
            return;
        }

        LoadSoundSettings(); // Загружаем сохраненное состояние звука
        LoadVolumeSettings(); // Загружаем сохраненную громкость

        // A saved volume of exactly 0 is treated as unset, so muting with the slider comes back at
        // full volume next launch.
        if (savedVolume == 0)
        {
            savedVolume = 1f; // Устанавливаем громкость по умолчанию, если она не была сохранена
        }

        audioSource.volume = savedVolume; // Устанавливаем громкость из PlayerPrefs
        // firstPlay skips the fade, since nothing is playing yet.
        PlayNextTrack(true); // Выбираем и воспроизводим первый трек как первый запуск

        nextTrackButton.onClick.AddListener(() => PlayNextTrack());
        volumeUpButton.onClick.AddListener(() => IncreaseVolume());
        volumeDownButton.onClick.AddListener(() => DecreaseVolume());
        volumeSlider.onValueChanged.AddListener(OnVolumeSliderChanged);

        UpdateVolumeUI();
    }

    public void ToggleSound()
    {
        isOn = !isOn;

        if (isOn)
        {
            // The isSwitchingTrack check stops a second switch from starting during a fade.
            if (!audioSource.isPlaying && !isSwitchingTrack)
            {
                PlayNextTrack(); // Запускаем трек, если он готов
            }
        }
        else
        {
            audioSource.Stop(); // Полностью остановить звук
        }

        SaveSoundSettings(); // Сохраняем состояние
    }

    void Update()
    {
        // Обновляем спрайт в зависимости от состояния звука
        musicButton.sprite = isOn ? onMusic : offMusic;

        // Автоматически запускаем следующий трек, если текущий закончился
        if (isOn && !audioSource.isPlaying && !isSwitchingTrack && musicTracks.Length > 0)
        {
            // This also fires when a track ends naturally. Turning the music off stops playback
            // only while isOn is false, so it does not retrigger here.
            PlayNextTrack();
        }
    }

    public void PlayNextTrack(bool firstPlay = false)
    {
        if (!isSwitchingTrack)
        {
            // The flag is set before the coroutine starts, so Update in the same frame cannot
            // start another one.
            isSwitchingTrack = true;
            StartCoroutine(SwitchTrackWithFade(firstPlay));
        }
    }

    private IEnumerator SwitchTrackWithFade(bool firstPlay)
    {
        // Если это не первый запуск, выполняем плавное спадание громкости
        if (!firstPlay)
        {
            // Volume drops by deltaTime each frame: from 1.0 the fade takes about one second, and
            // from 0.4 about 0.4 s.
            while (audioSource.volume > 0.01f)
            {
                audioSource.volume -= Time.deltaTime; // Уменьшение громкости за секунду
                yield return null; // Ждем следующий кадр
            }
            audioSource.volume = 0f; // Громкость становится 0 в конце
        }

        // The position accumulates across tracks. The modulo below maps it into the new clip: 150
        // s on a 120 s clip starts at 30 s.
        currentTrackTime += audioSource.time; // Запоминаем позицию текущего трека

        audioSource.Stop(); // Останавливаем текущий трек

        int newTrackIndex = currentTrackIndex;
        // With one track the index is left unchanged. With more, the loop retries until the index
        // differs, and it ends because another index exists.
        if (musicTracks.Length > 1)
        {
            // Выбираем случайный индекс, избегая повторения текущего трека
            do
            {
                newTrackIndex = Random.Range(0, musicTracks.Length);
            } while (newTrackIndex == currentTrackIndex);
        }
        currentTrackIndex = newTrackIndex;

        if (currentTrackIndex >= 0 && currentTrackIndex < musicTracks.Length)
        {
            audioSource.clip = musicTracks[currentTrackIndex]; // Устанавливаем текущий трек
            currentTrackTime = currentTrackTime % audioSource.clip.length; // Корректируем время
            audioSource.time = currentTrackTime; // Устанавливаем позицию

            // When off, the clip and position are still set, ready for the next switch.
            if (isOn)
            {
                audioSource.Play(); // Начинаем воспроизведение с новой позиции
                // The volume is restored from savedVolume, not from the level before the fade.
                audioSource.volume = savedVolume; // Восстановление громкости
            }
        }
        else
        {
            Debug.LogError("Music: Invalid track index!");
        }

        isSwitchingTrack = false;
    }

    /// <summary>
    /// The step is 0.1, clamped to 0..1. Saving also updates savedVolume, so the next track switch
    /// keeps it.
    /// </summary>
    public void IncreaseVolume()
    {
        audioSource.volume = Mathf.Clamp01(audioSource.volume + 0.1f);
        UpdateVolumeUI();
        SaveVolumeSettings(); // Сохраняем громкость
    }

    public void DecreaseVolume()
    {
        audioSource.volume = Mathf.Clamp01(audioSource.volume - 0.1f);
        UpdateVolumeUI();
        SaveVolumeSettings(); // Сохраняем громкость
    }

    public void OnVolumeSliderChanged(float value)
    {
        audioSource.volume = value;
        SaveVolumeSettings(); // Сохраняем громкость
    }

    private void UpdateVolumeUI()
    {
        if (volumeSlider != null)
        {
            // Setting value fires onValueChanged, which runs OnVolumeSliderChanged and saves the
            // same volume again.
            volumeSlider.value = audioSource.volume; // Синхронизация слайдера
        }
    }

    private void SaveSoundSettings()
    {
        // Сохраняем состояние звука (включено/выключено)
        PlayerPrefs.SetInt("music", isOn ? 1 : 0); // Сохраняем состояние: 1 – включено, 0 – выключено
    }

    private void LoadSoundSettings()
    {
        // Загружаем состояние звука
        isOn = PlayerPrefs.GetInt("music", 1) == 1; // По умолчанию звук включен (1 – включен, 0 – выключен)
    }

    private void SaveVolumeSettings()
    {
        // Сохраняем текущую громкость
        PlayerPrefs.SetFloat("volume", audioSource.volume);
        savedVolume = audioSource.volume;
    }

    private void LoadVolumeSettings()
    {
        // Загружаем громкость из PlayerPrefs
        savedVolume = PlayerPrefs.GetFloat("volume", 1f); // По умолчанию громкость 1 (максимум)
    }
}
