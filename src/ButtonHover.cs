using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Swaps the Image sprite while the pointer is over the object. A null sprite leaves the current
/// one in place.
/// </summary>
public class ButtonHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    // Default and hover sprites for the button
    public Sprite defaultSprite;
    public Sprite hoverSprite;

    // Reference to the Image component of the button
    private Image buttonImage;

    // Start is called before the first frame update
    void Start()
    {
        // Get the Image component attached to this GameObject
        buttonImage = GetComponent<Image>();

        // Check if the Image component is present
        if (buttonImage == null)
        {
            Debug.LogError("ButtonHover script requires an Image component.");
            this.enabled = false; // Disable this script if no Image component is found
        }
    }

    // Called when the mouse pointer enters the button area
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Change the button's sprite to the hover sprite
        if (hoverSprite != null)
        {
            // Start applies neither sprite, so the Image keeps its own sprite until the first
            // pointer exit.
            buttonImage.sprite = hoverSprite;
        }
    }

    // Called when the mouse pointer exits the button area
    public void OnPointerExit(PointerEventData eventData)
    {
        // Revert the button's sprite back to the default sprite
        if (defaultSprite != null)
        {
            buttonImage.sprite = defaultSprite;
        }
    }
}
