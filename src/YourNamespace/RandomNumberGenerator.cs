/*
 * Draws integers from minValue to maxValue inclusive without repeats. The latest number goes into
 * a Fungus integer variable, and earlier draws are kept in a Fungus string variable as
 * comma-separated text. Awake looks up both variables by name. GenerateNumber parses the history,
 * stops once the range is used up, retries random draws until it gets a new number, and appends
 * it. ClearHistory empties the string so numbers can repeat again.
 */
using Fungus;
using UnityEngine;
using System.Linq;

namespace YourNamespace
{
    public class RandomNumberGenerator : MonoBehaviour
    {
        [SerializeField] 
        private Flowchart flowchart;  // Если переменные Fungus определены в Flowchart
        
        [SerializeField] 
        private int minValue = 1;
        
        [SerializeField] 
        private int maxValue = 100;
        
        [Tooltip("Имя переменной Fungus для сохранения текущего сгенерированного числа")]
        [SerializeField] 
        private string variableName;
        
        [Tooltip("Имя переменной Fungus для хранения истории сгенерированных чисел (через запятую)")]
        [SerializeField]
        private string historyVariableName;
        
        private IntegerVariable numberVariable;
        private StringVariable historyVariable;

        /// <summary>
        /// If any lookup fails, the fields after it stay null, and GenerateNumber or ClearHistory
        /// will then throw.
        /// </summary>
        private void Awake()
        {
            if (flowchart == null)
            {
                Debug.LogError("Не указан Flowchart!");
                return;
            }
            
            // Получаем ссылки на переменные из Flowchart по именам
            numberVariable = flowchart.GetVariable<IntegerVariable>(variableName);
            if (numberVariable == null)
            {
                Debug.LogError($"Переменная {variableName} не найдена в Flowchart!");
                return;
            }
            
            historyVariable = flowchart.GetVariable<StringVariable>(historyVariableName);
            if (historyVariable == null)
            {
                Debug.LogError($"Переменная {historyVariableName} не найдена в Flowchart!");
                return;
            }
        }

        public void GenerateNumber()
        {
            // Получаем историю сгенерированных чисел
            int[] history = string.IsNullOrEmpty(historyVariable.Value) 
                ? new int[0] 
                : historyVariable.Value.Split(',').Select(int.Parse).ToArray();

            // Проверяем, остались ли неиспользованные числа
            if (history.Length >= (maxValue - minValue + 1))
            {
                Debug.LogWarning("Все возможные числа уже были сгенерированы!");
                return;
            }
           
            int generatedNumber;
            do
            {
                // The integer form of Random.Range excludes its upper bound, which is why 1 is
                // added. The number of retries grows as the history fills: with 99 of 100 values
                // used, about 100 draws are expected.
                generatedNumber = Random.Range(minValue, maxValue + 1);
            } while (history.Contains(generatedNumber));

            // Сохраняем текущее сгенерированное число
            numberVariable.Value = generatedNumber;

            // Обновляем историю
            historyVariable.Value = string.IsNullOrEmpty(historyVariable.Value)
                ? generatedNumber.ToString()
                : $"{historyVariable.Value},{generatedNumber}";
        }
        
        // Метод для очистки истории генерации
        public void ClearHistory()
        {
            historyVariable.Value = string.Empty;
        }

        // Метод для проверки корректности введенных значений в инспекторе
        private void OnValidate()
        {
            // Runs when Inspector values change; for example, minValue 50 with maxValue 50 becomes
            // 49.
            if (minValue >= maxValue)
            {
                Debug.LogError("Минимальное значение должно быть меньше максимального!");
                minValue = maxValue - 1;
            }
        }
    }
}
