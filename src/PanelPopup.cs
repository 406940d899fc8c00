using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shows popupPanel only while the pointer is over this object. Pointer events need an EventSystem
/// in the scene.
/// </summary>
public class PanelPopup : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject popupPanel; // Панелька для показа

    /// <summary>
    /// Hiding it in Start covers a panel left active in the scene.
    /// </summary>
    void Start()
    {
        popupPanel.SetActive(false); // Панель отключена по умолчанию
    }

    // Когда курсор входит в объект
    public void OnPointerEnter(PointerEventData eventData)
    {
        popupPanel.SetActive(true);
    }

    // Когда курсор выходит из объекта
    public void OnPointerExit(PointerEventData eventData)
    {
        popupPanel.SetActive(false);
    }
}
