/*
 * Shows a sequence of sprites in one Image on a canvas and moves forward on each button press.
 * After the last sprite, the canvas is hidden and further presses are ignored. Re-enabling the
 * component restarts the sequence from the first sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageChanger : MonoBehaviour
{
    [SerializeField] private Sprite[] images;
    [SerializeField] private Button nextImageButton;
    [SerializeField] private Canvas targetCanvas;
    [SerializeField] private Image imageHolder;

    private int currentIndex = 0;
    /// <summary>
    /// Blocks ShowNextImage after the last sprite and tells OnEnable to restart the sequence.
    /// </summary>
    private bool cycleFinished = false;

    private void Start()
    {
        if (images == null || images.Length == 0 || nextImageButton == null || targetCanvas == null || imageHolder == null)
        {
            Debug.LogError("ImageChanger: Не все компоненты инициализированы!");
            return;
        }

        nextImageButton.onClick.AddListener(ShowNextImage);
        ShowImage(currentIndex);
    }

    private void ShowImage(int index)
    {
        if (index >= 0 && index < images.Length)
        {
            targetCanvas.gameObject.SetActive(true);
            imageHolder.sprite = images[index];
        }
    }

    public void ShowNextImage()
    {
        if (cycleFinished)
            return;
        
        // Example with three sprites: presses move the index from 0 to 1 to 2. The third press
        // makes it 3, which hides the canvas.
        currentIndex++;

        if (currentIndex >= images.Length)
        {
            targetCanvas.gameObject.SetActive(false);
            cycleFinished = true;
            return;
        }

        ShowImage(currentIndex);
    }

    /// <summary>
    /// On the first enable this runs before Start, while cycleFinished is still false, so it does
    /// nothing then.
    /// </summary>
    private void OnEnable()
    {
        if (cycleFinished)
        {
            cycleFinished = false;
            currentIndex = 0;
            ShowImage(currentIndex);
        }
    }
}
