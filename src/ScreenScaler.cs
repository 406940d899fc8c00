/*
 * Scales every CanvasScaler in the scene, and the main camera's orthographic size, to fit the
 * screen against a reference resolution; because of ExecuteInEditMode this also runs in the
 * editor. OnEnable calls Initialize once, which finds the camera, collects the scalers and applies
 * the first scale. Update then polls the resolution and rescales when it changes. The scaler list
 * is built only in Initialize and RefreshCanvasScalers, so canvases added later are ignored until
 * a refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ScreenScaler : MonoBehaviour
{
    [Header("Camera Settings")]
    [SerializeField] private Camera mainCamera;
    [SerializeField] private bool autoFindCamera = true;
    
    [Header("Reference Resolution")]
    [SerializeField] private float referenceWidth = 1920f;
    [SerializeField] private float referenceHeight = 1080f;
    [SerializeField] private bool maintainAspectRatio = true;
    
    [Header("Runtime Settings")]
    [SerializeField] private bool checkResolutionChange = true;
    [SerializeField] private float checkInterval = 0.5f;
    [Header("Debug")]
    [SerializeField] private bool showDebugLogs = false;
    
    private List<CanvasScaler> canvasScalers;
    private Vector2 lastResolution;
    private float lastCheckTime;
    /// <summary>
    /// Set only when Initialize finishes without an exception, so a failed attempt is tried again
    /// on the next OnEnable.
    /// </summary>
    private bool isInitialized = false;
    
    private void OnEnable()
    {
        if (!isInitialized)
        {
            Initialize();
        }
    }
    
    private void Initialize()
    {
        try
        {
            // Автоматический поиск камеры, если не указана
            if (mainCamera == null && autoFindCamera)
            {
                mainCamera = Camera.main;
                if (mainCamera == null)
                {
                    Debug.LogWarning("[ScreenScaler] Main camera not found! Please assign it manually.");
                }
            }
            
            // Находим все CanvasScaler
            canvasScalers = new List<CanvasScaler>(FindObjectsOfType<CanvasScaler>());
            if (canvasScalers.Count == 0)
            {
                Debug.LogWarning("[ScreenScaler] No CanvasScaler components found in the scene!");
            }
            else if (showDebugLogs)
            {
                Debug.Log($"[ScreenScaler] Found {canvasScalers.Count} CanvasScaler components");
            }
            
            // Инициализируем начальное значение
            lastResolution = new Vector2(Screen.width, Screen.height);
            UpdateScaling();
            
            isInitialized = true;
        }
        catch (System.Exception e)
        {
            Debug.LogError($"[ScreenScaler] Error during initialization: {e.Message}");
        }
    }
    
    private void Update()
    {
        if (!checkResolutionChange)
            return;
            
        // Unscaled time keeps the polling going while Time.timeScale is 0. lastCheckTime starts at
        // 0, so the first check happens once checkInterval seconds have passed.
        if (Time.unscaledTime - lastCheckTime >= checkInterval)
        {
            Vector2 currentResolution = new Vector2(Screen.width, Screen.height);
            if (currentResolution != lastResolution)
            {
                if (showDebugLogs)
                {
                    Debug.Log($"[ScreenScaler] Resolution changed from {lastResolution} to {currentResolution}");
                }
                UpdateScaling();
                lastResolution = currentResolution;
            }
            lastCheckTime = Time.unscaledTime;
        }
    }
    
    private void UpdateScaling()
    {
        if (canvasScalers == null || canvasScalers.Count == 0)
            return;
            
        try
        {
            // With the 1920x1080 reference (aspect about 1.78), a 2560x1080 screen (2.37) is wider
            // and gets 1080/1080 = 1. A 1280x1024 screen (1.25) is narrower and gets 1280/1920 ≈
            // 0.667.
            float currentAspect = (float)Screen.width / Screen.height;
            float targetAspect = referenceWidth / referenceHeight;
            
            // Если сохраняем пропорции
            float scaleFactor;
            // Both branches give the smaller of the width and height ratios; below,
            // maintainAspectRatio also decides whether the camera size is changed.
            if (maintainAspectRatio)
            {
                if (currentAspect >= targetAspect)
                {
                    // Подгоняем по высоте
                    scaleFactor = Screen.height / referenceHeight;
                }
                else
                {
                    // Подгоняем по ширине
                    scaleFactor = Screen.width / referenceWidth;
                }
            }
            else
            {
                // Растягиваем без сохранения пропорций
                scaleFactor = Mathf.Min(
                    Screen.width / referenceWidth,
                    Screen.height / referenceHeight
                );
            }
            
            // Применяем масштаб ко всем CanvasScaler
            foreach (var scaler in canvasScalers)
            {
                // Scalers destroyed since the list was built compare equal to null through Unity's
                // operator, so they are skipped.
                if (scaler != null)
                {
                    scaler.scaleFactor = scaleFactor;
                    
                    if (showDebugLogs)
                    {
                        Debug.Log($"[ScreenScaler] Applied scale factor {scaleFactor} to {scaler.gameObject.name}");
                    }
                }
            }
            
            // Обновляем ортографический размер камеры
            if (mainCamera != null && maintainAspectRatio)
            {
                // Half the reference height divided by the scale: 1080 / 2 / 0.667 = 810 for the
                // 1280x1024 case, and 540 at scale 1.
                float orthographicSize = referenceHeight / 2f / scaleFactor;
                mainCamera.orthographicSize = orthographicSize;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError($"[ScreenScaler] Error during scaling update: {e.Message}");
        }
    }
    
    // Публичный метод для принудительного обновления scaling
    public void RefreshCanvasScalers()
    {
        // Rescans the scene so that canvases created after Initialize are included.
        canvasScalers = new List<CanvasScaler>(FindObjectsOfType<CanvasScaler>());
        UpdateScaling();
    }
    
    // Метод для изменения референсного разрешения в рантайме
    public void SetReferenceResolution(float width, float height)
    {
        // Non-positive sizes are rejected and the old reference is kept, because targetAspect and
        // the scale ratios divide by these values.
        if (width <= 0 || height <= 0)
        {
            Debug.LogError("[ScreenScaler] Reference resolution values must be greater than zero!");
            return;
        }
        
        referenceWidth = width;
        referenceHeight = height;
        UpdateScaling();
    }
    
    // Метод для получения текущего масштабного коэффициента
    public float GetCurrentScaleFactor()
    {
        // Reads the value from the first scaler only, and returns 1 when there is no list, the
        // list is empty, or that first scaler has been destroyed.
        if (canvasScalers != null && canvasScalers.Count > 0 && canvasScalers[0] != null)
        {
            return canvasScalers[0].scaleFactor;
        }
        return 1f;
    }
    
    /// <summary>
    /// Runs in the editor when Inspector values change. Non-positive reference sizes fall back to
    /// 1920x1080, the polling interval is floored at 0.1 seconds, and scaling is reapplied only in
    /// play mode after initialization.
    /// </summary>
    private void OnValidate()
    {
        // Проверяем корректность значений в редакторе
        if (referenceWidth <= 0) referenceWidth = 1920f;
        if (referenceHeight <= 0) referenceHeight = 1080f;
        if (checkInterval < 0.1f) checkInterval = 0.1f;
        
        // Обновляем scaling в редакторе если нужно
        if (Application.isPlaying && isInitialized)
        {
            UpdateScaling();
        }
    }
}
