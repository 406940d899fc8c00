/*
 * Exports the dialogue text of a Fungus flowchart to a JSON file and writes edited text back; both
 * actions run from the component's context menu. ExportText walks the Block components and appends
 * one BlockTextData per Say, Menu or SetText command in command order, reading non-public fields
 * through reflection. ImportText finds each record's block by name and matches the n-th record of
 * a given type to the n-th command of that type in the block. The order of commands must therefore
 * stay the same between export and import. A failure in a block or command is logged and
 * processing continues.
 */
using System.Collections.Generic;
using System.IO;
using Fungus;
using UnityEngine;

public class FungusTextManager : MonoBehaviour
{
    public Flowchart flowchart;
    /// <summary>
    /// File methods resolve a relative path against the process's current working directory, not
    /// Application.persistentDataPath. Export and import share this one path.
    /// </summary>
    public string outputPath = "fungus_text.txt";

    [ContextMenu("Export Text")]
    public void ExportText()
    {
        if (flowchart == null)
        {
            Debug.LogError("Flowchart not assigned!");
            return;
        }

        // Filled block by block and command by command. ImportText relies on this order to match
        // records to commands.
        List<BlockTextData> blockDataList = new List<BlockTextData>();

        // Перебираем все блоки в Flowchart
        Block[] blocks = flowchart.GetComponents<Block>();
        // Only Block components on the flowchart's own GameObject are read, in the order
        // GetComponents returns them.
        foreach (Block block in blocks)
        {
            // If a block throws, the error is logged and the next block is processed. Records
            // already added from the failing block stay in the list.
            try
            {
                Debug.Log($"Processing block: {block.BlockName}");

                // Перебираем все команды внутри блока
                foreach (Command command in block.CommandList)
                {
                    Debug.Log($"Processing command type: {command.GetType().Name}");

                    // Обработка команды Say
                    if (command is Say sayCommand)
                    {
                        // Say text comes from the non-public storyText field. If that field cannot
                        // be found, text is null in the record.
                        var data = new BlockTextData
                        {
                            blockName = block.BlockName,
                            blockType = "Say",
                            text = GetPrivateFieldValue<string>(sayCommand, "storyText")
                        };
                        blockDataList.Add(data);
                    }
                    // Обработка команды Menu
                    else if (command is Menu menuCommand)
                    {
                        // Menu records carry only the option texts and their list positions, with
                        // text left unset.
                        var data = new BlockTextData
                        {
                            blockName = block.BlockName,
                            blockType = "Menu",
                            menuOptions = GetMenuOptionsReflection(menuCommand)
                        };
                        blockDataList.Add(data);
                    }
                    // Обработка команды SetText
                    else if (command.GetType().Name == "SetText")
                    {
                        // This branch is chosen by type name, not by type, so any command class
                        // named SetText is handled. Its members are found by matching their names.
                        try
                        {
                            var fields = command.GetType().GetFields(
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.NonPublic | System
                                    .Reflection.BindingFlags.Instance);
                            string text = null;
                            string objectName = null;
                            
                            foreach (var field in fields)
                            {
                                // Names are matched by lower-cased substring. The last field in
                                // GetFields order whose name contains "text" wins. A match whose
                                // value is not a string gives null through as, and overwrites an
                                // earlier string.
                                if (field.Name.ToLower().Contains("text"))
                                {
                                    text = field.GetValue(command) as string;
                                }
                                else if (field.Name.ToLower().Contains("objectname") ||
                                         field.Name.ToLower().Contains("targetobject"))
                                {
                                    objectName = field.GetValue(command) as string;
                                }
                            }

                            // Properties are searched only when a value is still null. They can
                            // then overwrite a value that a field already supplied.
                            if (text == null || objectName == null)
                            {
                                var properties = command.GetType().GetProperties(
                                    System.Reflection.BindingFlags.Public |
                                    System.Reflection.BindingFlags.NonPublic | System
                                        .Reflection.BindingFlags.Instance);
                                
                                foreach (var property in properties)
                                {
                                    if (property.Name.ToLower().Contains("text"))
                                    {
                                        text = property.GetValue(command) as string;
                                    }
                                    else if (property.Name.ToLower().Contains("objectname") ||
                                             property.Name.ToLower().Contains("targetobject"))
                                    {
                                        objectName = property.GetValue(command) as string;
                                    }
                                }
                            }

                            // Nulls become empty strings, so every SetText record carries both
                            // text and objectName.
                            var setTextData = new BlockTextData
                            {
                                blockName = block.BlockName,
                                blockType = "SetText",
                                text = text ?? "",
                                objectName = objectName ?? ""
                            };
                            blockDataList.Add(setTextData);

                            Debug.Log($"SetText Command in block {block.BlockName}:");
                            Debug.Log($"Text: {text}");
                            Debug.Log($"Object Name: {objectName}");
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogError(
                                $"Error processing SetText command in block {block.BlockName}: {e.Message}\nStack trace: {e.StackTrace}");
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(
                    $"Error processing block {block.BlockName}: {e.Message}\nStack trace: {e.StackTrace}");
            }
        }

        try
        {
            // Сохранение данных в файл
            var wrapper = new BlockDataWrapper { blocks = blockDataList.ToArray() };
            // JsonUtility cannot serialize a bare array, so the list is wrapped in
            // BlockDataWrapper. The true argument gives indented output.
            string json = JsonUtility.ToJson(wrapper, true);
            File.WriteAllText(outputPath, json);
            Debug.Log($"Text exported to {outputPath}");
        }
        catch (System.Exception e)
        {
            Debug.LogError($"Error saving file: {e.Message}\nStack trace: {e.StackTrace}");
        }
    }

    /// <summary>
    /// Works only on a file written by ExportText for the same flowchart. Blocks and commands that
    /// no record matches keep their current text.
    /// </summary>
    [ContextMenu("Import Text")]
    public void ImportText()
    {
        if (flowchart == null)
        {
            Debug.LogError("Flowchart not assigned!");
            return;
        }

        // A missing file stops the import before anything is changed.
        if (!File.Exists(outputPath))
        {
            Debug.LogError($"File not found: {outputPath}");
            return;
        }

        try
        {
            string json = File.ReadAllText(outputPath);
            var wrapper = JsonUtility.FromJson<BlockDataWrapper>(json);

            // The n-th entry of a block and command type goes into the n-th command of that type
            // in the block, the order ExportText wrote them in.
            var entryCounts = new Dictionary<(string, string), int>();
            foreach (var blockData in wrapper.blocks)
            {
                // Example: for records Say A, Menu A, Say A, the first Say gets entryIndex 0 and
                // the second gets 1. Menu A is counted separately and gets 0.
                entryCounts.TryGetValue((blockData.blockName, blockData.blockType), out int entryIndex);
                entryCounts[(blockData.blockName, blockData.blockType)] = entryIndex + 1;
                // Counts only commands of the record's type in this block. Because &&
                // short-circuits, it increases only after the type test passes. Example: with
                // entryIndex 1 and Say commands at positions 2 and 5, the first Say takes count 0
                // and is skipped, and the second takes count 1 and is updated.
                int commandIndex = 0;

                // Найдем блок по имени
                Block targetBlock = flowchart.FindBlock(blockData.blockName);

                // Records for blocks that were renamed or removed since export are dropped with no
                // message.
                if (targetBlock == null)
                {
                    continue;
                }

                // The loop runs to the end of the block. Later commands of the same type have
                // counts above entryIndex and are left unchanged.
                foreach (var command in targetBlock.CommandList)
                {
                    try
                    {
                        if (blockData.blockType == "Say" &&
                            command is Say sayCommand && commandIndex++ == entryIndex)
                        {
                            // Nothing is written if the command type has no non-public storyText
                            // field.
                            SetPrivateFieldValue(sayCommand, "storyText", blockData.text);
                        }
                        else if (blockData.blockType == "Menu" &&
                                 command is Menu menuCommand && commandIndex++ == entryIndex)
                        {
                            // Only the option texts at the stored indices change. The number of
                            // options and their order are kept.
                            SetMenuOptionsReflection(menuCommand, blockData.menuOptions);
                        }
                        else if (blockData.blockType == "SetText" &&
                                 command.GetType().Name == "SetText" && commandIndex++ == entryIndex)
                        {
                            try
                            {
                                // Unlike export, every field whose name contains "text" receives
                                // the text, not just the last one. SetValue with a string on a
                                // field of another type throws. The catch below then skips the
                                // rest of this command's fields and properties.
                                var fields = command.GetType().GetFields(
                                    System.Reflection.BindingFlags.Public |
                                    System.Reflection.BindingFlags.NonPublic | System
                                        .Reflection.BindingFlags.Instance);
                                
                                foreach (var field in fields)
                                {
                                    if (field.Name.ToLower().Contains("text"))
                                    {
                                        field.SetValue(command, blockData.text);
                                    }
                                    else if (field.Name.ToLower().Contains("objectname") ||
                                             field.Name.ToLower().Contains("targetobject"))
                                    {
                                        field.SetValue(command, blockData.objectName);
                                    }
                                }

                                // Runs after the fields and unconditionally, so a writable
                                // matching property is set even when a field already took the
                                // value.
                                var properties = command.GetType().GetProperties(
                                    System.Reflection.BindingFlags.Public |
                                    System.Reflection.BindingFlags.NonPublic | System
                                        .Reflection.BindingFlags.Instance);
                                        
                                foreach (var property in properties)
                                {
                                    if (property.CanWrite)
                                    {
                                        if (property.Name.ToLower().Contains("text"))
                                        {
                                            property.SetValue(command, blockData.text);
                                        }
                                        else if (property.Name.ToLower().Contains("objectname") || property.Name.ToLower().Contains("targetobject"))
                                        {
                                            property.SetValue(command, blockData.objectName);
                                        }
                                    }
                                }
                            }
                            catch (System.Exception e)
                            {
                                Debug.LogError(
                                    $"Error updating SetText command in block {blockData.blockName}: {e.Message}\nStack trace: {e.StackTrace}");
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        // One failing command is logged and the loop moves on to the block's next
                        // command.
                        Debug.LogError(
                            $"Error updating command in block {blockData.blockName}: {e.Message}\nStack trace: {e.StackTrace}");
                    }
                }
            }

            // Logged even when some commands failed and were only reported above.
            Debug.Log($"Text imported from {outputPath}");
        }
        catch (System.Exception e)
        {
            Debug.LogError($"Error reading file: {e.Message}\nStack trace: {e.StackTrace}");
        }
    }

    /// <summary>
    /// index is the position in the menu's list that the text was read from. Import writes back to
    /// that same position.
    /// </summary>
    [System.Serializable]
    public class MenuOption
    {
        public string text;
        public int index;
    }

    /// <summary>
    /// One record per command, with only the members for its blockType filled: Say uses text, Menu
    /// uses menuOptions, and SetText uses text and objectName.
    /// </summary>
    [System.Serializable]
    public class BlockTextData
    {
        public string blockName;
        public string blockType;
        public string text;
        public MenuOption[] menuOptions;
        public string objectName; // For SetText commands
    }

    [System.Serializable]
    private class BlockDataWrapper
    {
        public BlockTextData[] blocks;
    }

    /// <summary>
    /// Finds only non-public instance fields declared on the object's own type, not private fields
    /// of base classes. The cast to T throws if the stored value has another type. A missing field
    /// gives default(T).
    /// </summary>
    private T GetPrivateFieldValue<T>(object obj, string fieldName)
    {
        if (obj == null) return default(T);
        var field = obj.GetType().GetField(fieldName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        return field != null ? (T)field.GetValue(obj) : default(T);
    }

    /// <summary>
    /// Does nothing when the field is missing, so import skips that command without a message.
    /// </summary>
    private void SetPrivateFieldValue(object obj, string fieldName, object value)
    {
        if (obj == null) return;
        var field = obj.GetType().GetField(fieldName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        field?.SetValue(obj, value);
    }

    /// <summary>
    /// Reads options from every generic field whose name contains "menu" or "option" and whose
    /// value is an IList. For each non-null item, the first non-null string field with "text" or
    /// "Text" in its name becomes one option, tagged with the item's list position. Example: items
    /// "Yes" and "No" give {Yes,0} and {No,1}. When several fields match, each adds its own
    /// options, and the indices can repeat.
    /// </summary>
    MenuOption[] GetMenuOptionsReflection(Menu menuCommand)
    {
        if (menuCommand == null) return new MenuOption[0];

        try
        {
            var fields = menuCommand.GetType().GetFields(
                System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance);

            var options = new List<MenuOption>();

            foreach (var field in fields)
            {
                if (field.FieldType.IsGenericType)
                {
                    // The match is case-sensitive. "menuOptions" matches, but "MenuOptions"
                    // contains neither lowercase substring.
                    if (field.Name.Contains("menu") || field.Name.Contains("option"))
                    {
                        var value = field.GetValue(menuCommand);
                        if (value != null)
                        {
                            var list = value as System.Collections.IList;
                            if (list != null)
                            {
                                for (int i = 0; i < list.Count; i++)
                                {
                                    var item = list[i];
                                    if (item != null)
                                    {
                                        var itemFields = item.GetType().GetFields(
                                            System.Reflection.BindingFlags.Public |
                                            System.Reflection.BindingFlags
                                                .NonPublic |
                                            System.Reflection.BindingFlags
                                                .Instance);
                                        
                                        foreach (var itemField in itemFields)
                                        {
                                            if (itemField.FieldType == typeof(string) && (itemField.Name.Contains("text") || itemField.Name.Contains("Text")))
                                            {
                                                var text = itemField.GetValue(item) as string;
                                                if (text != null)
                                                {
                                                    options.Add(new MenuOption
                                                    {
                                                        text = text,
                                                        index = i
                                                    });
                                                    // Stops after the first non-null text, so each item
                                                    // adds at most one option.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Empty when no field matched, so a Menu record can carry zero options.
            return options.ToArray();
        }
        catch (System.Exception e)
        {
            Debug.LogError($"Error getting menu options: {e.Message}\nStack trace: {e.StackTrace}");
            return new MenuOption[0];
        }
    }

    /// <summary>
    /// Mirrors GetMenuOptionsReflection. Each option's text goes into the item at option.index in
    /// every matching list field.
    /// </summary>
    void SetMenuOptionsReflection(Menu menuCommand, MenuOption[] options)
    {
        if (menuCommand == null || options == null) return;

        try
        {
            var fields = menuCommand.GetType().GetFields(
                System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance);

            foreach (var field in fields)
            {
                if (field.FieldType.IsGenericType)
                {
                    if (field.Name.Contains("menu") || field.Name.Contains("option"))
                    {
                        var value = field.GetValue(menuCommand);
                        if (value != null)
                        {
                            var list = value as System.Collections.IList;
                            if (list != null)
                            {
                                foreach (var option in options)
                                {
                                    // Options whose index is past the end of the list, such as
                                    // after menu items were removed, are skipped.
                                    if (option != null && option.index < list.Count)
                                    {
                                        var item = list[option.index];
                                        if (item != null)
                                        {
                                            var itemFields = item.GetType().GetFields(
                                                System.Reflection.BindingFlags
                                                    .Public | System.Reflection
                                                    .BindingFlags.NonPublic |
                                                System.Reflection.BindingFlags
                                                    .Instance);
                                            
                                            foreach (var itemField in itemFields)
                                            {
                                                // Writes the first string field with "text" or
                                                // "Text" in its name, in declaration order, then
                                                // stops. Unlike export, a null value in that field
                                                // does not make it move on to the next one.
                                                if (itemField.FieldType == typeof(string) && (itemField.Name.Contains("text") || itemField.Name.Contains("Text")))
                                                {
                                                    itemField.SetValue(item, option.text);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError($"Error setting menu options: {e.Message}\nStack trace: {e.StackTrace}");
        }
    }
}
