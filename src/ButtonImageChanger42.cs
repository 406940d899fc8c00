/*
 * Loads ten integer flags from a comma-separated text file in the persistent data folder at Start,
 * and every frame shows image1 on each of ten button images whose flag is 1 and image0 on the
 * others. The flags var1 to var10 map in order to buttonImages[0] to buttonImages[9], and the file
 * stores them in that same order. SaveVariables is private and is only called from LoadVariables
 * when the file is missing. Later changes to the fields therefore stay in memory.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO; // Для работы с файлами

public class ButtonImageChanger42 : MonoBehaviour
{
    /// <summary>
    /// Needs at least ten entries, because Update asks for indices 0 through 9. Each index that is
    /// out of range logs an error on every frame.
    /// </summary>
    public Image[] buttonImages; // Массив для хранения ссылок на компоненты Image кнопок
    public Sprite image0;        // Путь или ссылка на Image 0
    public Sprite image1;        // Путь или ссылка на Image 1

    public int var1 = 0;         // Переменная для первой картинки
    public int var2 = 0;
    public int var3 = 0;
    public int var4 = 0;
    public int var5 = 0;
    public int var6 = 0;
    public int var7 = 0;
    public int var8 = 0;
    public int var9 = 0;
    public int var10 = 0;

    /// <summary>
    /// Set in Start before LoadVariables, because both loading and saving read it.
    /// </summary>
    private string saveFilePath; // Путь к файлу сохранения

    void Start()
    {
        // Определяем путь к файлу сохранения (одно место для всех гаджетов)
        saveFilePath = Path.Combine(Application.persistentDataPath, "save_data.txt");

        // Загружаем переменные
        LoadVariables();
    }

    private void LoadVariables()
    {
        if (File.Exists(saveFilePath))
        {
            try
            {
                string saveData = File.ReadAllText(saveFilePath);
                // For example, "1,0,0,1,0,0,0,0,0,1" splits into ten strings. A trailing comma
                // would give eleven, and the file would be rejected as the wrong format.
                string[] values = saveData.Split(',');

                // With any count other than ten, every var keeps its current value.
                if (values.Length == 10)
                {
                    // int.Parse throws on a field such as "x". The catch below logs it, but the
                    // vars assigned before the bad field keep their new values.
                    var1 = int.Parse(values[0]);
                    var2 = int.Parse(values[1]);
                    var3 = int.Parse(values[2]);
                    var4 = int.Parse(values[3]);
                    var5 = int.Parse(values[4]);
                    var6 = int.Parse(values[5]);
                    var7 = int.Parse(values[6]);
                    var8 = int.Parse(values[7]);
                    var9 = int.Parse(values[8]);
                    var10 = int.Parse(values[9]);

                    Debug.Log("Variables loaded from: " + saveFilePath);
                }
                else
                {
                    Debug.LogError("Invalid save file format.");
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("Failed to load variables: " + e.Message);
            }
        }
        else
        {
            Debug.Log("Save file not found. Creating a new one.");
            // The new file holds the current field values. These are 0 unless they were set in the
            // Inspector.
            SaveVariables(); // Создаем файл с дефолтными значениями
        }
    }

    /// <summary>
    /// Runs every frame and reassigns all ten sprites, even when no flag has changed.
    /// </summary>
    void Update()
    {
        UpdateButtonImage(0, var1); // Обновляем изображение для первой кнопки
        UpdateButtonImage(1, var2);
        UpdateButtonImage(2, var3);
        UpdateButtonImage(3, var4);
        UpdateButtonImage(4, var5);
        UpdateButtonImage(5, var6);
        UpdateButtonImage(6, var7);
        UpdateButtonImage(7, var8);
        UpdateButtonImage(8, var9);
        UpdateButtonImage(9, var10);
    }

    // Метод для смены изображения на основе состояния переменной
    void UpdateButtonImage(int buttonIndex, int variableValue)
    {
        if (buttonIndex >= 0 && buttonIndex < buttonImages.Length)
        {
            // Only exactly 1 selects image1. Values such as 0, 2 or -1 all select image0.
            buttonImages[buttonIndex].sprite = variableValue == 1 ? image1 : image0;
        }
        else
        {
            Debug.LogError("Индекс кнопки вне допустимого диапазона!");
        }
    }

    // Метод для сохранения значений переменных
    private void SaveVariables()
    {
        try
        {
            // Written in the same order that LoadVariables reads back.
            string saveData = $"{var1},{var2},{var3},{var4},{var5},{var6},{var7},{var8},{var9},{var10}";
            File.WriteAllText(saveFilePath, saveData);
            Debug.Log("Variables saved to: " + saveFilePath);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Failed to save variables: " + e.Message);
        }
    }
}
