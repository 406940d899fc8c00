using Fungus;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Shows the sprite of the first ButtonState whose variableValue equals this component's
/// variableValue.
/// </summary>
public class VariableButton : MonoBehaviour
{
    [System.Serializable]
    public class VariableState
    {
        public string variableName;    // Имя переменной в Fungus
        public int variableValue;      // Значение переменной
        public Sprite image;           // Изображение для этого значения
        [TextArea] public string description; // Описание (опционально)
    }

    [System.Serializable]
    public class ButtonState
    {
        public string stateName; // Название состояния
        public int variableValue;      // Значение переменной
        public Sprite buttonImage;        // Изображение для состояния
    }

    // Список состояний, управляемых извне
    public List<ButtonState> buttonStates = new List<ButtonState>();

    public string variableName;
    public int variableValue;

    public Image targetImage;
    public Button targetButton;

    /// <summary>
    /// OnValidate also runs in the editor when a field is edited, so the preview updates without
    /// entering play mode.
    /// </summary>
    private void OnValidate()
    {
        UpdateVisuals();
    }

    private void Update()
    {
        // Runs every frame, so a change made through SetVariableValue shows on the next frame.
        UpdateVisuals();
    }

    private void UpdateVisuals()
    {
        if (targetImage == null)
        {
            // While the image is unassigned, this logs on every frame.
            Debug.LogError("Target Image не назначено на объекте: " + gameObject.name);
            return;
        }

        // Ищем состояние с текущим значением переменной
        foreach (var state in buttonStates)
        {
            // Only the first matching state is used. If none matches, the current sprite is left
            // as it is.
            if (state.variableValue == variableValue)
            {
                targetImage.sprite = state.buttonImage;
                break;
            }
        }
    }

    // Метод для изменения переменной напрямую (если нужно)
    public void SetVariableValue(int newValue)
    {
        variableValue = newValue;
    }
}
