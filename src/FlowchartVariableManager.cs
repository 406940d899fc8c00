/*
 * Recomputes stats in a Fungus flowchart from choice variables. Each modifier maps the value of a
 * named integer variable to deltas for chach, pony and money. UpdateVariables zeroes the obchach,
 * obpony and obmoney counters first. Then, for each modifier whose value matches an entry, it adds
 * that entry's deltas to the stats and mirrors each delta into the matching ob counter. Variable
 * lookups go through a cache that each UpdateVariables call clears before use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fungus;

/// <summary>
/// Name is the flowchart variable that is read, and ValueChanges lists which deltas apply for which
/// of its values.
/// </summary>
[System.Serializable]
public class VariableModifier
{
    public string Name;
    public List<ValueChange> ValueChanges = new List<ValueChange>();
}

[System.Serializable]
public class ValueChange
{
    public int WhenValueIs;
    public ChangesGroup Changes;
}

[System.Serializable]
public class ChangesGroup
{
    /// <summary>
    /// Deltas added to chach, pony and money; an unset field is 0 and still passes through
    /// ChangeVariable, adding nothing.
    /// </summary>
    public int ChachChange;
    public int PonyChange;
    public int MoneyChange;
}

public class FlowchartVariableManager : MonoBehaviour
{
    public Flowchart flowchart;

    /// <summary>
    /// Inspector-editable defaults. Example: adm = 2 adds 5 to chach, -5 to money and 5 to pony; if
    /// prom = 2 in the same call, money nets +5 and obmoney ends at 5.
    /// </summary>
    [SerializeField]
    private List<VariableModifier> Modifiers = new List<VariableModifier>()
    {
        new VariableModifier
        {
            Name = "prom",
            ValueChanges = new List<ValueChange>()
            {
                new ValueChange { WhenValueIs = 1, Changes = new ChangesGroup { MoneyChange = 5 } },
                new ValueChange { WhenValueIs = 2, Changes = new ChangesGroup { MoneyChange = 10 } }
            }
        },
        new VariableModifier
        {
            Name = "adm",
            ValueChanges = new List<ValueChange>()
            {
                new ValueChange { WhenValueIs = 1, Changes = new ChangesGroup { ChachChange = 5 } },
                new ValueChange { WhenValueIs = 2, Changes = new ChangesGroup { ChachChange = 5, MoneyChange = -5, PonyChange = 5 } },
                new ValueChange { WhenValueIs = 3, Changes = new ChangesGroup { ChachChange = -5, PonyChange = 5 } }
            }
        },
        new VariableModifier
        {
            Name = "izdat",
            ValueChanges = new List<ValueChange>()
            {
                new ValueChange { WhenValueIs = 1, Changes = new ChangesGroup { PonyChange = 5 } }
            }
        },
        new VariableModifier
        {
            Name = "nol",
            ValueChanges = new List<ValueChange>()
            {
                new ValueChange { WhenValueIs = 1, Changes = new ChangesGroup { MoneyChange = 5, PonyChange = -5 } },
                new ValueChange { WhenValueIs = 2, Changes = new ChangesGroup { MoneyChange = 15, PonyChange = -10 } },
                new ValueChange { WhenValueIs = 3, Changes = new ChangesGroup { MoneyChange = 30, PonyChange = -15 } }
            }
        }
    };

    // Кэшируем переменные
    private Dictionary<string, IntegerVariable> variableCache = new Dictionary<string, IntegerVariable>();

    /// <summary>
    /// Only the ob counters are reset; chach, pony and money keep their current values, so a second
    /// call with the same inputs adds the same deltas again.
    /// </summary>
    public void UpdateVariables()
    {

        if (flowchart == null)
        {
            Debug.LogError("Flowchart не назначен!");
            return;
        }

        // Сбрасываем кэш
        variableCache.Clear();

        // Сброс изменений
        ResetChangeVariable("obchach");
        ResetChangeVariable("obpony");
        ResetChangeVariable("obmoney");

        // Modifiers run in list order; a value that matches no entry, such as 0, changes nothing.
        foreach (var modifier in Modifiers)
        {
            if (flowchart.HasVariable(modifier.Name))
            {
                int inputValue = GetVariableValue(modifier.Name);

                // Используем LINQ для поиска нужного изменения
                var valueChange = modifier.ValueChanges.FirstOrDefault(vc => vc.WhenValueIs == inputValue);
                // When several entries share a WhenValueIs, only the first in the list is applied.
                if (valueChange != null)
                {
                    ApplyChanges(valueChange.Changes);
                }
            }
            else
            {
                Debug.LogWarning($"Переменная '{modifier.Name}' не найдена в Flowchart.");
            }
        }
    }

    private void ApplyChanges(ChangesGroup changes)
    {
        // Вычисляем новые значения с учетом отрицательных изменений
        ChangeVariable("chach", changes.ChachChange);
        ChangeVariable("pony", changes.PonyChange);
        ChangeVariable("money", changes.MoneyChange);
    }

    /// <summary>
    /// Returns 0 when the lookup yields null; a null result is not cached, so the next call asks
    /// the flowchart again.
    /// </summary>
    private int GetVariableValue(string variableName)
    {
        if (!variableCache.TryGetValue(variableName, out var variable))
        {
            variable = flowchart.GetVariable<IntegerVariable>(variableName);
            if (variable != null)
            {
                variableCache[variableName] = variable;
            }
        }

        return variable != null ? variable.Value : 0;
    }

    /// <summary>
    /// Adds delta to the named variable and, through TrackChanges, to its ob counter; a missing
    /// variable is skipped together with its counter.
    /// </summary>
    private void ChangeVariable(string variableName, int delta)
    {
        if (!variableCache.TryGetValue(variableName, out var variable))
        {
            variable = flowchart.GetVariable<IntegerVariable>(variableName);
            if (variable != null)
            {
                variableCache[variableName] = variable;
            }
        }

        if (variable != null)
        {
            variable.Value += delta;
            TrackChanges(variableName, delta);
        }
    }

    private void ResetChangeVariable(string variableName)
    {
        if (!variableCache.TryGetValue(variableName, out var variable))
        {
            variable = flowchart.GetVariable<IntegerVariable>(variableName);
            if (variable != null)
            {
                variableCache[variableName] = variable;
            }
        }

        if (variable != null)
        {
            variable.Value = 0;
        }
    }

    /// <summary>
    /// Recursion stops after one level because obchach, obpony and obmoney match no case here.
    /// Example: a pony delta of -5 lowers both pony and obpony by 5.
    /// </summary>
    private void TrackChanges(string variableName, int delta)
    {
        switch (variableName)
        {
            case "chach":
                ChangeVariable("obchach", delta);
                break;
            case "pony":
                ChangeVariable("obpony", delta);
                break;
            case "money":
                ChangeVariable("obmoney", delta);
                break;
        }
    }
}
