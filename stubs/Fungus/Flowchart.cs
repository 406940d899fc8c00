// Replaces Fungus: a Flowchart holds the story's variables, and its blocks are Block components on
// the same object. It runs no blocks: SendFungusMessage writes the message to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fungus
{
    public class Flowchart : MonoBehaviour
    {
        public List<Variable> Variables { get; } = new List<Variable>();

        /// <summary>The variable of that key and type, or null.</summary>
        public T GetVariable<T>(string key) where T : Variable
        {
            return Variables.OfType<T>().FirstOrDefault(v => v.Key == key);
        }

        public bool HasVariable(string key) => Variables.Any(v => v.Key == key);

        public int GetIntegerVariable(string key) => GetVariable<IntegerVariable>(key)?.Value ?? 0;

        public void SetIntegerVariable(string key, int value) => Set(GetVariable<IntegerVariable>(key), key, value);

        public string GetStringVariable(string key) => GetVariable<StringVariable>(key)?.Value ?? "";

        public void SetStringVariable(string key, string value) => Set(GetVariable<StringVariable>(key), key, value);

        public Block FindBlock(string blockName) => GetComponents<Block>().FirstOrDefault(b => b.BlockName == blockName);

        /// <summary>Fungus would start the blocks that wait for this message; here it is logged.</summary>
        public void SendFungusMessage(string message)
        {
            Debug.Log($"Fungus message: {message}");
        }

        private static void Set<T>(VariableBase<T> variable, string key, T value)
        {
            if (variable == null) Debug.LogWarning($"Variable not found: {key}");
            else variable.Value = value;
        }
    }

    public abstract class Variable
    {
        public string Key { get; set; }
    }

    public abstract class VariableBase<T> : Variable
    {
        public T Value { get; set; }
    }

    public class IntegerVariable : VariableBase<int> { }
    public class StringVariable : VariableBase<string> { }
    public class BooleanVariable : VariableBase<bool> { }
    public class FloatVariable : VariableBase<float> { }
}
