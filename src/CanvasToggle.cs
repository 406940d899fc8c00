/*
 * Shows or hides one canvas on a button click, swaps the button's sprite to match, and keeps the
 * choice in PlayerPrefs across sessions.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasToggle : MonoBehaviour
{
    [SerializeField] private Canvas targetCanvas;
    [SerializeField] private Button toggleButton;

    // Sprites for the button
    [SerializeField] private Sprite hiddenCanvasSprite;
    [SerializeField] private Sprite shownCanvasSprite;

    private const string CanvasHiddenKey = "CanvasHidden";
    private bool isCanvasHidden;

    private void Awake()
    {
        if (hiddenCanvasSprite == null || shownCanvasSprite == null)
        {
            Debug.LogWarning("One or both button sprites are not assigned. Button appearance will not change.", this);
        }

        // With no saved value the default of 1 applies, so the canvas starts hidden on first run.
        isCanvasHidden = PlayerPrefs.GetInt(CanvasHiddenKey, 1) == 1;
        targetCanvas.enabled = !isCanvasHidden;

        UpdateButtonSprite();

        // The listener is added once, here; targetCanvas and toggleButton must be assigned before
        // Awake runs.
        toggleButton.onClick.AddListener(ToggleCanvasVisibility);
    }

    private void ToggleCanvasVisibility()
    {
        isCanvasHidden = !isCanvasHidden;
        targetCanvas.enabled = !isCanvasHidden;

        UpdateButtonSprite();

        // Written and flushed on every toggle, with 1 for hidden and 0 for shown.
        PlayerPrefs.SetInt(CanvasHiddenKey, isCanvasHidden ? 1 : 0);
        PlayerPrefs.Save();
    }

    private void UpdateButtonSprite()
    {
        // If either sprite is missing, the button keeps its current image; while hidden it shows
        // shownCanvasSprite, while shown hiddenCanvasSprite.
        if (hiddenCanvasSprite != null && shownCanvasSprite != null)
        {
            // Set the button image sprite depending on the state of the canvas.
            toggleButton.image.sprite = isCanvasHidden ? shownCanvasSprite : hiddenCanvasSprite;
        }
    }
}
