/*
 * Shows, enables and labels UI buttons from the value of a Fungus integer variable, one variable
 * per button. Each button carries an ordered list of comparisons, and the first one that holds
 * against the variable's current value makes the button clickable and supplies its label. Start
 * applies this once and renames the button objects. RefreshButtons applies it again whenever the
 * variables may have changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fungus;

public class ButtonController : MonoBehaviour
{
    [System.Serializable]
    public class ButtonData
    {
        [System.Serializable]
        public class Condition
        {
            public enum ComparisonType { Equal, LessThan, GreaterThan, LessOrEqual, GreaterOrEqual, NotEqual }
            public ComparisonType Type;
            public int Value;
            public string Text;
        }

        public Button Button;
        public string VariableName;
        /// <summary>
        /// Order matters because the first matching entry wins: with a value of 5, a GreaterThan 3
        /// entry placed before an Equal 5 entry supplies the GreaterThan text.
        /// </summary>
        public List<Condition> Conditions = new List<Condition>();
    }

    public List<ButtonData> Buttons = new List<ButtonData>();
    public Flowchart Flowchart;

    private void Start()
    {
        UpdateButtons();
        UpdateButtonNames();
    }

    private void UpdateButtons()
    {
        foreach (var buttonData in Buttons)
        {
            // Entries without a variable name or a button are skipped with a warning, and their
            // buttons are left as they were.
            if (string.IsNullOrEmpty(buttonData.VariableName) || buttonData.Button == null)
            {
                Debug.LogWarning("Button data incomplete for button: " + (buttonData.Button?.name ?? "Null Button"));
                continue;
            }

            var variable = Flowchart.GetVariable<IntegerVariable>(buttonData.VariableName);
            if (variable != null)
            {
                bool isConditionMet = false;
                string displayText = "";

                foreach (var condition in buttonData.Conditions)
                {
                    if (CheckCondition(variable.Value, condition))
                    {
                        isConditionMet = true;
                        displayText = condition.Text;
                        break;
                    }
                }

                buttonData.Button.interactable = isConditionMet;
                // A button with no conditions stays visible but is not interactive and has a blank
                // label; a button with conditions is hidden when none of them match.
                buttonData.Button.gameObject.SetActive(isConditionMet || buttonData.Conditions.Count == 0);

                var buttonText = buttonData.Button.GetComponentInChildren<Text>();
                if (buttonText != null)
                {
                    buttonText.text = isConditionMet ? displayText : "";
                }
            }
            else
            {
                // A missing variable disables and hides the button.
                Debug.LogError("Variable not found: " + buttonData.VariableName);
                buttonData.Button.interactable = false;
                buttonData.Button.gameObject.SetActive(false);
                var buttonText = buttonData.Button.GetComponentInChildren<Text>();
                if (buttonText != null)
                {
                    buttonText.text = "Variable Not Found";
                }
            }
        }
    }

    /// <summary>
    /// Compares the variable on the left with the condition's Value on the right, so LessThan with
    /// Value 3 holds for 2 but not for 3; an unknown enum value yields false.
    /// </summary>
    private bool CheckCondition(int variableValue, ButtonData.Condition condition)
    {
        switch (condition.Type)
        {
            case ButtonData.Condition.ComparisonType.Equal: return variableValue == condition.Value;
            case ButtonData.Condition.ComparisonType.LessThan: return variableValue < condition.Value;
            case ButtonData.Condition.ComparisonType.GreaterThan: return variableValue > condition.Value;
            case ButtonData.Condition.ComparisonType.LessOrEqual: return variableValue <= condition.Value;
            case ButtonData.Condition.ComparisonType.GreaterOrEqual: return variableValue >= condition.Value;
            case ButtonData.Condition.ComparisonType.NotEqual: return variableValue != condition.Value;
            default: return false;
        }
    }

    /// <summary>
    /// Reapplies the conditions without renaming the buttons; nothing here reacts to variable
    /// changes on its own, so call this after they change.
    /// </summary>
    public void RefreshButtons()
    {
        UpdateButtons();
    }

    /// <summary>
    /// Names each button object after its variable, e.g. "Button(score)"; an empty variable name
    /// gives "Button()".
    /// </summary>
    private void UpdateButtonNames()
    {
        foreach (var buttonData in Buttons)
        {
            if (buttonData.Button != null)
                buttonData.Button.gameObject.name = "Button(" + buttonData.VariableName + ")";
        }
    }
}
