/*
 * Every frame, sets each listed button's image to its alternate sprite while monitoredVariable
 * equals triggerValue, and to its default sprite otherwise. SetMonitoredVariable is how code
 * changes the watched value, and the new value shows on the next Update. Start only reports pairs
 * that are set up wrongly. After that, those pairs are skipped without a message on every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ButtonImageSwitcher : MonoBehaviour
{
    [System.Serializable]
    public class ButtonImagePair
    {
        public Button button;
        public Sprite defaultImage;
        public Sprite alternateImage;
    }

    [Header("Settings")]
    [SerializeField] private int triggerValue = 1; // Значение, на котором смена произойдет
    
    [Header("Monitored Variable")]
    [SerializeField] private int monitoredVariable;

    [Header("Buttons & Images")] [SerializeField]
    private List<ButtonImagePair> buttonImagePairs = new List<ButtonImagePair>();

    void Start()
    {
        // Проверка корректности настройки
        ValidateSetup();
    }

    void Update()
    {
        foreach (var pair in buttonImagePairs)
        {
            // Skipping an incomplete pair keeps one missing reference from stopping the other
            // buttons.
            if (pair.button == null || pair.button.image == null || pair.defaultImage == null || pair.alternateImage == null)
                continue;

            // One comparison decides for all pairs, so every complete button switches together.
            if (monitoredVariable == triggerValue)
            {
                pair.button.image.sprite = pair.alternateImage; // Заменяем изображение
            }
            else
            {
                pair.button.image.sprite = pair.defaultImage; // Возвращаем обратно
            }
        }
    }

    private void ValidateSetup()
    {
        foreach (var pair in buttonImagePairs)
        {
            if (pair.button == null)
                Debug.LogError("A button is not assigned in the ButtonImagePairs list!");
            else if (pair.button.image == null)
                Debug.LogError($"The button '{pair.button.name}' does not have an Image component!");

            // Stops the messages below from reading the name of a null button.
            string buttonName = pair.button != null ? pair.button.name : "";
            if (pair.defaultImage == null)
                Debug.LogError($"Default Image is not assigned for button '{buttonName}'!");
            if (pair.alternateImage == null)
                Debug.LogError($"Alternate Image is not assigned for button '{buttonName}'!");
        }
    }

    /// <summary>
    /// Sets the watched value only. The sprites change on the next Update.
    /// </summary>
    public void SetMonitoredVariable(int value)
    {
        monitoredVariable = value;
    }
}
