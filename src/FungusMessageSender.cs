/*
 * Picks and sends one Fungus message per call from prioritized groups of messages. A group
 * qualifies when all of its integer-variable conditions hold. The first qualifying group in
 * priority order sends its next unsent message, or the default message once its list is used up. A
 * call where no group qualifies also sends the default. Each group's progress is kept in
 * LastSentMessageIndex and stored as a string variable in the same flowchart, which
 * ProcessAndSendMessage loads before sending.
 */
using System.Collections.Generic;
using System.Linq;
using Fungus;
using UnityEngine;

/// <summary>
/// One comparison with the flowchart integer variable on the left and ЗначениеДляСравнения on the
/// right.
/// </summary>
[System.Serializable]
public class FungusMessageCondition
{
    [Tooltip("Имя переменной для сравнения")]
    public string ИмяПеременной;

    [Tooltip("Значение для сравнения")]
    public int ЗначениеДляСравнения;

    [Tooltip("Оператор сравнения")]
    public ComparisonOperator ОператорСравнения;

    public enum ComparisonOperator
    {
        [InspectorName("Равно")]
        EQ,
        [InspectorName("Не равно")]
        NEQ,
        [InspectorName("Больше")]
        GT,
        [InspectorName("Меньше")]
        LT,
        [InspectorName("Больше или равно")]
        GTE,
        [InspectorName("Меньше или равно")]
        LTE
    }

    public bool Evaluate(Flowchart flowchart)
    {
        IntegerVariable variable = flowchart.GetVariable<IntegerVariable>(ИмяПеременной);
        // A missing variable logs an error and counts as not met, so its group is passed over.
        if (variable == null)
        {
            Debug.LogError($"Переменная не найдена: {ИмяПеременной}");
            return false;
        }

        int значение = variable.Value;
        switch (ОператорСравнения)
        {
            case ComparisonOperator.EQ:
                return значение == ЗначениеДляСравнения;
            case ComparisonOperator.NEQ:
                return значение != ЗначениеДляСравнения;
            case ComparisonOperator.GT:
                return значение > ЗначениеДляСравнения;
            case ComparisonOperator.LT:
                return значение < ЗначениеДляСравнения;
            case ComparisonOperator.GTE:
                return значение >= ЗначениеДляСравнения;
            case ComparisonOperator.LTE:
                return значение <= ЗначениеДляСравнения;
            default:
                return false;
        }
    }
}

[System.Serializable]
public class FungusMessageGroup
{
    [Tooltip("Уникальный идентификатор группы")]
    public string ID;

    [Tooltip("Приоритет группы сообщений (меньше значение - выше приоритет)")]
    public int Приоритет;

    [Tooltip("Имя группы сообщений")]
    public string Имя;

    [Tooltip("Условия для отправки сообщений")]
    public List<FungusMessageCondition> Условия = new List<FungusMessageCondition>();

    [Tooltip("Сообщения для отправки")]
    public List<string> Сообщения = new List<string>();

    /// <summary>
    /// Not serialized, so each instance starts at -1, meaning nothing has been sent yet. An index
    /// of -1 makes the next message index 0, and an index of Count-1 means the list is used up.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public int LastSentMessageIndex = -1;
}

public class FungusMessageSender : MonoBehaviour
{
    [Tooltip("Ссылка на Flowchart")]
    public Flowchart Flowchart;

    [Tooltip("Группы сообщений")]
    public List<FungusMessageGroup> ГруппыСообщений = new List<FungusMessageGroup>();

    [Tooltip("Сообщение по умолчанию, если условия не выполнены")]
    public string СообщениеПоУмолчанию = "zagl";

    [Tooltip("Имя переменной для сохранения статуса отправленных сообщений")]
    public string ИмяПеременнойСтатуса = "sentMessagesStatus";

    /// <summary>
    /// Loading first makes the in-memory indexes match the stored string before one is advanced;
    /// calling SendFungusMessage alone uses whatever indexes are already in memory.
    /// </summary>
    public void ProcessAndSendMessage()
    {
        LoadSentMessagesStatus();
        SendFungusMessage();
    }

    /// <summary>
    /// Sorts the shared list in place by ascending Приоритет, so lower numbers are checked first;
    /// List.Sort is not stable, so groups with equal priority may be tried in any order.
    /// </summary>
    public void SendFungusMessage()
    {
        // Сортируем группы по приоритету
        ГруппыСообщений.Sort((a, b) => a.Приоритет.CompareTo(b.Приоритет));
        Debug.Log("SendFungusMessage: Начало отправки сообщения.");

        foreach (FungusMessageGroup группа in ГруппыСообщений) {
            Debug.Log($"SendFungusMessage: Группа '{группа.Имя}' (ID: {группа.ID}), индекс: {группа.LastSentMessageIndex}");
        }

        var messagesSent = false; // Отправлено ли сообщение из групп

        // Проходим по группам в порядке приоритета
        foreach (FungusMessageGroup группа in ГруппыСообщений) {
            // A group with no conditions always qualifies.
            bool conditionsMet = true;
            foreach (var condition in группа.Условия) {
                if (!condition.Evaluate(Flowchart)) {
                    conditionsMet = false;
                    break;
                }
            }

            // Example: with three messages and index -1, successive calls send index 0, then 1,
            // then 2, and the fourth call sees 2 >= 2 and sends the default. An empty list gives
            // -1 >= -1, so it sends the default at once. In either case the search stops here, and
            // lower-priority groups are not tried.
            if (conditionsMet) {
                // Проверяем, были ли уже отправлены все сообщения в этой группе
                if (группа.LastSentMessageIndex >= группа.Сообщения.Count - 1) {
                    Debug.LogWarning($"Все сообщения в группе '{группа.Имя}' (ID: {группа.ID}) уже отправлены. Отправка сообщения по умолчанию.");
                    Flowchart.SendFungusMessage(СообщениеПоУмолчанию);
                    return; // Завершаем, чтобы не продолжать проверку других групп
                }

                // Отправляем следующее сообщение
                int messageIndex = ++группа.LastSentMessageIndex;
                string messageToSend = группа.Сообщения[messageIndex];
                Flowchart.SendFungusMessage(messageToSend);
                // Saved after every advance, so the string variable holds the latest indexes.
                SaveSentMessagesStatus();
                Debug.Log($"SendFungusMessage: Отправлено сообщение из группы '{группа.Имя}' (ID: {группа.ID}), индекс: {messageIndex}");

                messagesSent = true;
                break; // Прерываем, чтобы сообщения из других групп не отправлялись
            }
        }

        // Если сообщения из групп не отправлялись, отправляем сообщение по умолчанию
        if (!messagesSent) {
            Flowchart.SendFungusMessage(СообщениеПоУмолчанию);
            Debug.Log("SendFungusMessage: Отправлено сообщение по умолчанию.");
        }
    }

    /// <summary>
    /// Writes pairs as ID|index joined by ';', e.g. "intro|0;shop|-1". Groups that share an ID
    /// collapse to one entry holding the last such group's index. IDs must not contain ';' or '|'
    /// for LoadSentMessagesStatus to read them back.
    /// </summary>
    public void SaveSentMessagesStatus()
    {
        // Сохраняем LastSentMessageIndex для каждой группы
        Dictionary<string, int> sentMessages = new Dictionary<string, int>();
        foreach (FungusMessageGroup группа in ГруппыСообщений) {
            sentMessages[группа.ID] = группа.LastSentMessageIndex;
        }
        string statusString = string.Join(";", sentMessages.Select(kv => $"{kv.Key}|{kv.Value}"));
        Flowchart.SetStringVariable(ИмяПеременнойСтатуса, statusString);
        Debug.Log($"SaveSentMessagesStatus: Сохранен статус: {statusString}");
    }

    public void LoadSentMessagesStatus()
    {
        Debug.Log("LoadSentMessagesStatus: Начало загрузки статуса отправленных сообщений.");
        string sentIds = Flowchart.GetStringVariable(ИмяПеременнойСтатуса);
        Debug.Log($"LoadSentMessagesStatus: Загружен статус: {sentIds}");

        // A null or empty string resets every group to -1, so clearing the variable restarts all
        // groups.
        if (string.IsNullOrEmpty(sentIds)) {
            foreach (FungusMessageGroup группа in ГруппыСообщений) {
                группа.LastSentMessageIndex = -1;
                Debug.Log($"LoadSentMessagesStatus: Сброс индекса для группы {группа.ID}");
            }
            return;
        }

        // Загружаем LastSentMessageIndex для каждой группы
        Dictionary<string, int> sentMessages = new Dictionary<string, int>();
        string[] pairs = sentIds.Split(';');
        foreach (var pair in pairs) {
            string[] parts = pair.Split('|');
            // Malformed pairs, such as one without '|' or with a non-numeric index, are skipped; a
            // later pair with the same ID overrides an earlier one.
            if (parts.Length == 2 && int.TryParse(parts[1], out int index)) {
                sentMessages[parts[0]] = index;
                Debug.Log($"LoadSentMessagesStatus: Загружен индекс {index} для группы {parts[0]}");
            }
        }

        foreach (FungusMessageGroup группа in ГруппыСообщений) {
            if (sentMessages.TryGetValue(группа.ID, out int lastSentIndex)) {
                группа.LastSentMessageIndex = lastSentIndex;
                Debug.Log($"LoadSentMessagesStatus: Установлен индекс {lastSentIndex} для группы {группа.ID}");
            }
            else {
                // Groups absent from the string restart at -1 instead of keeping their in-memory
                // index.
                группа.LastSentMessageIndex = -1;
                Debug.Log($"LoadSentMessagesStatus: Группа {группа.ID} не найдена в сохраненном статусе, установлен индекс -1");
            }
        }
    }
}
