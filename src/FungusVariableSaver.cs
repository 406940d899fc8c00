/*
 * Copies named Fungus integer variables to PlayerPrefs under each variable's own name and restores
 * them from there. Loading runs at Start; saving runs only when SaveVariables is called. For each
 * name, the first Flowchart in the scene that holds an integer variable of that name is used. If
 * two flowcharts share a name, only one of them is read or written. A missing flowchart, variable
 * or saved key is logged as a warning and skipped.
 */
using UnityEngine;
using Fungus;

public class FungusVariableSaver : MonoBehaviour
{
    // Список переменных для сохранения
    [SerializeField] private string[] variableNamesToSave;

    private void Start()
    {
        // Saved values replace the values the flowchart starts with, but only for names that
        // already have a key.
        LoadVariables(); // Загружаем значения переменных при старте
    }

    // Метод для сохранения переменных
    public void SaveVariables()
    {
        foreach (var varName in variableNamesToSave)
        {
            Flowchart flowchart = FindFlowchartWithVariable(varName);
            if (flowchart != null)
            {
                IntegerVariable variable = flowchart.GetVariable<IntegerVariable>(varName);
                if (variable != null)
                {
                    PlayerPrefs.SetInt(varName, variable.Value);
                }
                else
                {
                    Debug.LogWarning($"Переменная {varName} не найдена в Flowchart.");
                }
            }
            else
            {
                Debug.LogWarning($"Flowchart с переменной {varName} не найден.");
            }
        }
        // Writes the PlayerPrefs changes to disk right away instead of waiting for the application
        // to quit.
        PlayerPrefs.Save();
    }

    // Метод для загрузки переменных
    public void LoadVariables()
    {
        foreach (var varName in variableNamesToSave)
        {
            Flowchart flowchart = FindFlowchartWithVariable(varName);
            if (flowchart != null)
            {
                IntegerVariable variable = flowchart.GetVariable<IntegerVariable>(varName);
                if (variable != null)
                {
                    // Checking HasKey first stops a name that was never saved from being reset to
                    // GetInt's default of 0.
                    if (PlayerPrefs.HasKey(varName))
                    {
                        variable.Value = PlayerPrefs.GetInt(varName);
                    }
                    else
                    {
                        Debug.LogWarning($"Сохраненное значение для переменной {varName} не найдено.");
                    }
                }
                else
                {
                    Debug.LogWarning($"Переменная {varName} не найдена в Flowchart.");
                }
            }
            else
            {
                Debug.LogWarning($"Flowchart с переменной {varName} не найден.");
            }
        }
    }

    // Метод для поиска Flowchart, содержащего переменную
    private Flowchart FindFlowchartWithVariable(string variableName)
    {
        // Scans the scene again for every name on every save and load. Unity does not guarantee
        // the order of the returned objects, so when a name appears in two flowcharts, which one
        // is chosen is not fixed.
        Flowchart[] allFlowcharts = GameObject.FindObjectsOfType<Flowchart>();
        foreach (Flowchart flowchart in allFlowcharts)
        {
            if (flowchart.GetVariable<IntegerVariable>(variableName) != null)
            {
                return flowchart;
            }
        }
        return null;
    }
}
