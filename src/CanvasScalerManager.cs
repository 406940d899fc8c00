using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs in the editor too, so these settings overwrite whatever is set on each CanvasScaler in the
/// open scene.
/// </summary>
[ExecuteInEditMode]
public class CanvasScalerManager : MonoBehaviour
{
    [Header("Reference Resolution")]
    [SerializeField] private Vector2 targetResolution = new Vector2(1920, 1080);  // Desired resolution

    [Header("Scaling Settings")]
    [SerializeField] private CanvasScaler.ScaleMode scaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;  // Scale mode
    [SerializeField, Range(0f, 1f)] private float matchWidthOrHeight = 0.5f;  // Scaling match setting

    [Header("Reference Pixels Per Unit")]
    [SerializeField] private float referencePixelsPerUnit = 100f;  // Pixels per unit reference

    [Header("Default Scaling")]
    [SerializeField] private float defaultScaleFactor = 1f;  // Default scale factor

    /// <summary>
    /// Left unset, this is the first enum value, MatchWidthOrHeight.
    /// </summary>
    [SerializeField] private CanvasScaler.ScreenMatchMode matchMode;  // Match mode enum

    private List<CanvasScaler> canvasScalers = new List<CanvasScaler>();

    // OnEnable for making the script work correctly in the editor
    private void OnEnable()
    {
        UpdateCanvasScalers();
    }

    // Update is called once per frame to check for changes in the editor
    void Update()
    {
        // Settings are reapplied only when the set of scalers changes. Inspector edits to the
        // fields take effect on OnEnable or through a Set* call.
        if (CheckForChanges())
        {
            UpdateCanvasScalers();
        }
    }

    // Check if there are any changes in CanvasScalers
    private bool CheckForChanges()
    {
        // This runs a scene search every frame. FindObjectsOfType skips inactive objects, so
        // scalers on hidden canvases are not configured until they become active.
        var scalers = FindObjectsOfType<CanvasScaler>();
        // The count check catches added or removed scalers, and the Contains loop catches a scaler
        // that was swapped for another.
        if (scalers.Length != canvasScalers.Count) return true;
        foreach (var scaler in scalers)
        {
            if (!canvasScalers.Contains(scaler)) return true;
        }

        return false;
    }

    // Method to update all CanvasScalers in the scene with the configured settings
    public void UpdateCanvasScalers()
    {
        // Clear existing list and find all CanvasScalers in the scene
        canvasScalers.Clear();

        // Find all CanvasScalers in the scene
        canvasScalers.AddRange(FindObjectsOfType<CanvasScaler>());

        // Apply the configuration to each CanvasScaler
        foreach (var scaler in canvasScalers)
        {
            ApplySettings(scaler);
        }
    }

    // Apply settings to a specific CanvasScaler
    private void ApplySettings(CanvasScaler scaler)
    {
        if (scaler == null) return;

        // Apply the scale mode
        scaler.uiScaleMode = scaleMode;

        // Set the reference resolution
        scaler.referenceResolution = targetResolution;

        // Set match mode and matching value
        scaler.screenMatchMode = matchMode;
        // Used only with ScaleWithScreenSize and MatchWidthOrHeight. 0 follows width and 1 follows
        // height. Example: a 1920x1080 reference on a 2560x1080 screen gives 1.333 at 0, 1.0 at 1,
        // and about 1.155 at 0.5, because the two ratios are blended logarithmically.
        scaler.matchWidthOrHeight = matchWidthOrHeight;

        // Apply pixels per unit reference
        scaler.referencePixelsPerUnit = referencePixelsPerUnit;

        // Apply default scaling for constant pixel size mode
        if (scaleMode == CanvasScaler.ScaleMode.ConstantPixelSize)
        {
            // Only ConstantPixelSize reads scaleFactor. The other modes compute the scale
            // themselves.
            scaler.scaleFactor = defaultScaleFactor;
        }

        // Force recalculation in physical scaling mode
        if (scaleMode == CanvasScaler.ScaleMode.ConstantPhysicalSize)
        {
            // Physical mode always gets these fixed values, overriding any per-canvas settings.
            scaler.physicalUnit = CanvasScaler.Unit.Points;
            scaler.fallbackScreenDPI = 96f;
            scaler.defaultSpriteDPI = 96f;
        }
    }

    // Method for changing the scale mode from the menu (can be accessed in the editor and during the game)
    public void SetScaleMode(CanvasScaler.ScaleMode newScaleMode)
    {
        scaleMode = newScaleMode;
        UpdateCanvasScalers();
    }

    // Method for changing the ScreenMatchMode
    public void SetMatchMode(CanvasScaler.ScreenMatchMode newMatchMode)
    {
        matchMode = newMatchMode;
        UpdateCanvasScalers();
    }

    // Method for changing matchWidthOrHeight
    public void SetMatchWidthOrHeight(float newMatch)
    {
        // The Range attribute limits only the inspector, so values from code are clamped here.
        matchWidthOrHeight = Mathf.Clamp01(newMatch);  // Ensure value is clamped between 0 and 1
        UpdateCanvasScalers();
    }

    // Method for changing targetResolution
    public void SetTargetResolution(Vector2 newResolution)
    {
        targetResolution = newResolution;
        UpdateCanvasScalers();
    }
}
