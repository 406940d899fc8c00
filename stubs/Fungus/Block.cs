// Replaces Fungus: a Block (a component on the Flowchart's object) and the commands whose wording
// FungusTextManager reads and writes by reflection.
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    public class Block : MonoBehaviour
    {
        public string BlockName { get; set; } = "New Block";
        public List<Command> CommandList { get; } = new List<Command>();
    }

    public abstract class Command
    {
    }

    /// <summary>A line of dialogue.</summary>
    public class Say : Command
    {
        [SerializeField] protected string storyText = "";
    }

    /// <summary>A choice for the player: one text per option.</summary>
    public class Menu : Command
    {
        public class Option
        {
            public string text;
        }

        public List<Option> options = new List<Option>();
    }

    /// <summary>Puts text into a named UI object.</summary>
    public class SetText : Command
    {
        public string text = "";
        public string targetObject = "";
    }
}
