/*
 * Keeps ten integer flags in a comma-separated text file under persistentDataPath and rewrites the
 * whole file after every change. Start builds the path, loads the file or creates it, wires up the
 * reset button and sets the button image from var1. var1 toggles between 0 and 1 and drives that
 * image. var2 to var10 are only ever set to 1 here and go back to 0 only through the reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

public class VariableManager : MonoBehaviour
{
    public int var1, var2, var3, var4, var5, var6, var7, var8, var9, var10;
    public Button resetButton; // Ссылка на кнопку

    private string saveFilePath;

    // Спрайты для смены изображения кнопки
    public Sprite imageWhenZero;
    public Sprite imageWhenOne;
    public Button changingButton; // Кнопка, у которой будет меняться изображение

    private void Start()
    {
        // Устанавливаем путь для сохранения файла
        saveFilePath = Application.persistentDataPath + "/save_data.txt";

        LoadVariables();

        // Привязываем метод ResetVariables к событию нажатия на кнопку reset
        resetButton.onClick.AddListener(ResetVariables);
        UpdateButtonImage(var1);
    }
    
    public void ChangeVar1()
    {
        // Меняем значение var1
        var1 = 1 - var1;
        SaveVariables(); // Сохраняем переменные
        UpdateButtonImage(var1);
    }

    public void ChangeVar2()
    {
        var2 = 1;
        SaveVariables();
    }
    public void ChangeVar3()
    {
        var3 = 1;
        SaveVariables();
    }
    public void ChangeVar4()
    {
        var4 = 1;
        SaveVariables();
    }
    public void ChangeVar5()
    {
        var5 = 1;
        SaveVariables();
    }
    public void ChangeVar6()
    {
        var6 = 1;
        SaveVariables();
    }
    public void ChangeVar7()
    {
        var7 = 1;
        SaveVariables();
    }
    public void ChangeVar8()
    {
        var8 = 1;
        SaveVariables();
    }
    public void ChangeVar9()
    {
        var9 = 1;
        SaveVariables();
    }
    public void ChangeVar10()
    {
        var10 = 1;
        SaveVariables();
    }

    private void ResetVariables()
    {
        var1 = 0;
        var2 = 0;
        var3 = 0;
        var4 = 0;
        var5 = 0;
        var6 = 0;
        var7 = 0;
        var8 = 0;
        var9 = 0;
        var10 = 0;
        SaveVariables(); // Сохраняем переменные после сброса
        UpdateButtonImage(var1); // Меняем изображение кнопки после сброса
    }

    private void SaveVariables()
    {
        // The field order here must match the indices read in LoadVariables; for example, the file
        // holds 1,0,0,0,0,0,0,0,0,0 when only var1 is set.
        string data = $"{var1},{var2},{var3},{var4},{var5},{var6},{var7},{var8},{var9},{var10}";

        try
        {
            // Сохраняем переменные в файл
            File.WriteAllText(saveFilePath, data);
            Debug.Log("Variables saved to: " + saveFilePath);
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to save variables: " + e.Message);
        }
    }

    private void LoadVariables()
    {
        if (File.Exists(saveFilePath))
        {
            try
            {
                // Загружаем переменные из файла
                string data = File.ReadAllText(saveFilePath);
                string[] values = data.Split(',');

                // If the file does not have exactly ten fields, every variable keeps its current
                // value.
                if (values.Length == 10)
                {
                    // int.Parse throws on a non-numeric field. Fields parsed before that one keep
                    // their new values, so a bad file can load partly before the error is logged.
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
            catch (Exception e)
            {
                Debug.LogError("Failed to load variables: " + e.Message);
            }
        }
        else
        {
            Debug.Log("Save file not found. Creating a new one.");
            // Writes the current field values, whatever the Inspector set, so the next load finds
            // a valid file.
            SaveVariables(); // Создаём файл с начальными значениями
        }
    }
    
    private void UpdateButtonImage(int var1Value)
    {
        if (changingButton != null)
        {
            // Меняем изображение кнопки в зависимости от значения var1
            changingButton.image.sprite = (var1Value == 0) ? imageWhenZero : imageWhenOne;
        }
        else
        {
            Debug.LogWarning("Changing button not assigned!");
        }
    }
}
