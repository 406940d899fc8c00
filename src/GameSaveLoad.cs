/*
 * Writes the int, bool, float and string variables of one Fungus flowchart to a text file as
 * key:value lines, and reads them back. Start connects these actions to a save button and two load
 * buttons. Both load buttons read the same savePath file. Booleans are stored as 1 or 0, and
 * variables of any other type are left out.
 */
using UnityEngine;
using UnityEngine.UI;
using Fungus;
using System.IO; // Для работы с файлами

public class GameSaveLoad : MonoBehaviour
{
    public Flowchart flowchart;
    public Button saveButton;
    public Button loadButton1;
    public Button loadButton2;

    private string savePath; // Путь к файлу сохранения
    public string saveFileName = "save_game.txt";

    void Start()
    {
        // saveFileName is read only here, so changing it after Start does not change the file that
        // is used.
        savePath = Path.Combine(Application.persistentDataPath, saveFileName);

        // All three buttons must be assigned before Start. Listeners are added once per Start
        // call.
        saveButton.onClick.AddListener(SaveGame);
        loadButton1.onClick.AddListener(LoadGame1);
        loadButton2.onClick.AddListener(LoadGame2);
    }

    public void SaveGame()
    {
        string saveData = "";
        foreach (Variable var in flowchart.Variables)
        {
            // The exact type comparison means subclasses of these variable types are not saved.
            if (var.GetType() == typeof(IntegerVariable))
            {
                IntegerVariable intVar = var as IntegerVariable;
                saveData += $"{intVar.Key}:{intVar.Value}\n";
            }
            else if (var.GetType() == typeof(BooleanVariable))
            {
                BooleanVariable boolVar = var as BooleanVariable;
                saveData += $"{boolVar.Key}:{(boolVar.Value ? 1 : 0)}\n";
            }
            else if (var.GetType() == typeof(FloatVariable))
            {
                FloatVariable floatVar = var as FloatVariable;
                // Floats are formatted with the current culture, and LoadGame parses them with the
                // current culture too.
                saveData += $"{floatVar.Key}:{floatVar.Value}\n";
            }
            else if (var.GetType() == typeof(StringVariable))
            {
                StringVariable stringVar = var as StringVariable;
                // Example line: "name:Alice". The whole text is rewritten on each save.
                saveData += $"{stringVar.Key}:{stringVar.Value}\n";
            }
        }

        File.WriteAllText(savePath, saveData);
        Debug.Log($"Игра сохранена в: {savePath}");
    }

    public void LoadGame1()
    {
        LoadGame(savePath);
    }

    public void LoadGame2()
    {
        LoadGame(savePath);
    }

    private void LoadGame(string path)
    {
        if (File.Exists(path))
        {
            string[] loadData = File.ReadAllLines(path);
            foreach (string line in loadData)
            {
                // Splits only at the first colon, so a string value such as "a:b" stays whole.
                // Lines with no colon are ignored.
                string[] parts = line.Split(new[] { ':' }, 2);
                if (parts.Length == 2)
                {
                    string varName = parts[0];
                    string varValue = parts[1];

                    // The key is looked up as all four types. The first one that exists, and that
                    // parses for int and float, wins, in the order int, bool, float, string.
                    IntegerVariable intVar = flowchart.GetVariable<IntegerVariable>(varName);
                    BooleanVariable boolVar = flowchart.GetVariable<BooleanVariable>(varName);
                    FloatVariable floatVar = flowchart.GetVariable<FloatVariable>(varName);
                    StringVariable stringVar = flowchart.GetVariable<StringVariable>(varName);

                    if (intVar != null && int.TryParse(varValue, out int intValue))
                    {
                        intVar.Value = intValue;
                    }
                    else if (boolVar != null)
                    {
                        // Any text other than "1" sets false.
                        boolVar.Value = varValue == "1";
                    }
                    else if (floatVar != null && float.TryParse(varValue, out float floatValue))
                    {
                        floatVar.Value = floatValue;
                    }
                    else if (stringVar != null)
                    {
                        stringVar.Value = varValue;
                    }
                }
            }
            Debug.Log($"Игра загружена из: {path}");
        }
        else
        {
            Debug.LogWarning($"Файл сохранения не найден: {path}");
        }
    }
}
