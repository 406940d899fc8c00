/*
 * Writes myVariable into the assigned Text once, in Start; later changes to the field do not
 * update the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class VivodChan : MonoBehaviour
{
    public int myVariable = 42;
    public Text displayText;      // Компонент Text

    void Start()
    {
        // Присваиваем значение переменной в текст
        if (displayText != null)
        {
            displayText.text = "Значение myVariable: " + myVariable;
        }
        else
        {
            Debug.LogError("Не установлена ссылка на компонент Text.");
        }
    }
}
