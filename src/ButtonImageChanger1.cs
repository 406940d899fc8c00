using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks the button sprite from the string stored in PlayerPrefs under variableName, and stores
/// each new value as it is set.
/// </summary>
public class ButtonImageChanger1 : MonoBehaviour
{
    // Имя переменной, под которым хранится значение
    [SerializeField] private string variableName;

    // Ссылка на Image компонент кнопки
    [SerializeField] private Image targetButtonImage;

    // Список картинок и их соответствующих переменных
    [SerializeField] private VariableValueImagePair[] valueImagePairs;

    private string currentVariableValue; // Текущее значение переменной

    // Структура для хранения значения переменной и изображения
    [System.Serializable]
    public struct VariableValueImagePair
    {
        [SerializeField] public string value; // Значение переменной
        [SerializeField] public Sprite image; // Изображение
    }

    /// <summary>
    /// Reads the stored value once at start. A missing key yields the default given here, which may
    /// match no pair and so log a warning.
    /// </summary>
    void Start()
    {
        // Загружаем значение переменной из PlayerPrefs
        currentVariableValue = PlayerPrefs.GetString(variableName, ""); // Дефолтное значение
        UpdateButtonImage(); // Устанавливаем изображение кнопки
    }

    // Метод для установки переменной и обновления изображения
    public void SetVariableValue(string newValue)
    {
        currentVariableValue = newValue;
        // PlayerPrefs.Save is not called, so the value reaches disk when Unity next writes prefs,
        // for example on a normal quit.
        PlayerPrefs.SetString(variableName, currentVariableValue); // Сохраняем значение
        UpdateButtonImage(); // Обновляем изображение кнопки
    }

    // Метод для обновления изображения кнопки в зависимости от текущего значения переменной
    private void UpdateButtonImage()
    {
        if (targetButtonImage == null)
        {
            Debug.LogError("Target Button Image не задан!");
            return;
        }

        foreach (var pair in valueImagePairs)
        {
            // String == is an ordinal, case-sensitive comparison, so "On" does not match "on". The
            // first matching pair wins.
            if (pair.value == currentVariableValue)
            {
                targetButtonImage.sprite = pair.image; // Устанавливаем изображение
                return;
            }
        }

        // When no pair matches, the previous sprite stays on the button.
        Debug.LogWarning($"Изображение для значения {currentVariableValue} не найдено!");
    }
}
