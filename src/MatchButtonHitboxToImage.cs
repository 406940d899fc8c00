/*
 * Resizes the Image to its sprite's native pixel size in Awake, and again each time the image's
 * material is marked dirty, so the clickable rect follows the sprite. The callback is unregistered
 * in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class MatchButtonHitboxToImage : MonoBehaviour
{
    private Image image;
    private bool resizing;

    private void Awake()
    {
        image = GetComponent<Image>();
        UpdateHitbox();

        image.RegisterDirtyMaterialCallback(UpdateHitbox);
    }

    private void UpdateHitbox()
    {
        if (image == null || image.sprite == null || resizing)
            return;
        
        // SetNativeSize marks the material dirty too, which calls this method again.
        resizing = true;
        image.SetNativeSize();
        resizing = false;
    }

    private void OnDestroy()
    {
        if (image != null)
            image.UnregisterDirtyMaterialCallback(UpdateHitbox);
    }
}
