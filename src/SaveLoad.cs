/*
 * Copies two Fungus flowchart variables into PlayerPrefs under the same key names and back again,
 * and PlayerPrefs.Save writes them to disk straight away.
 */
using UnityEngine;
using Fungus;

public class SaveLoad : MonoBehaviour
{
    public Flowchart flowchart; // Ссылка на Flowchart

    public void SaveGame()
    {
        // Сохраняем данные в PlayerPrefs
        PlayerPrefs.SetInt("chach", flowchart.GetIntegerVariable("chach"));
        PlayerPrefs.SetString("pony", flowchart.GetStringVariable("pony"));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keys that are missing load as 0 and as an empty string, and these replace the current
    /// flowchart values.
    /// </summary>
    public void LoadGame()
    {
        // Загружаем данные из PlayerPrefs
        flowchart.SetIntegerVariable("chach", PlayerPrefs.GetInt("chach"));
        flowchart.SetStringVariable("pony", PlayerPrefs.GetString("pony"));
    }
}
