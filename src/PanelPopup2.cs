using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Same behaviour as PanelPopup, driving popupPanel2 on pointer enter and exit. An EventSystem is
/// required.
/// </summary>
public class PanelPopup2 : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject popupPanel2; // Панелька для показа

    /// <summary>
    /// Hidden at start, so it appears only on hover.
    /// </summary>
    void Start()
    {
        popupPanel2.SetActive(false); // Панель отключена по умолчанию
    }

    // Когда курсор входит в объект
    public void OnPointerEnter(PointerEventData eventData)
    {
        popupPanel2.SetActive(true);
    }

    // Когда курсор выходит из объекта
    public void OnPointerExit(PointerEventData eventData)
    {
        popupPanel2.SetActive(false);
    }
}
