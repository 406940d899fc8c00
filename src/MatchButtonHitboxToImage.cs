using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class MatchButtonHitboxToImage : MonoBehaviour
{
    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
        UpdateHitbox();

        // Assigning a new sprite marks the material dirty, so the rect is resized to each new
        // sprite's native size.
        image.RegisterDirtyMaterialCallback(UpdateHitbox);
    }

    private void UpdateHitbox()
    {
        if (image == null || image.sprite == null)
            return;
        
        image.SetNativeSize();
    }

    private void OnDestroy()
    {
        if (image != null)
            image.UnregisterDirtyMaterialCallback(UpdateHitbox);
    }
}
