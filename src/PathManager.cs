using UnityEngine;

/// <summary>
/// Путь юнита по кривой PathLevel: точка на доле t длины кривой (а не параметра сплайна).
/// </summary>
public class PathManager : MonoBehaviour
{
    public PathLevel pathLevel;
    // Номер кривой в PathLevel.PointsDataList
    public int indexArray;
    // Шагов таблицы длин
    public int Samples = 200;

    // lengthTable[i] - длина кривой от начала до параметра i / Samples
    float[] lengthTable;

    void BuildTable()
    {
        pathLevel.Init();
        lengthTable = new float[Samples + 1];
        Vector2 prev = pathLevel.GetPoint(0, indexArray);
        for (int i = 1; i <= Samples; i++)
        {
            Vector2 p = pathLevel.GetPoint((float)i / Samples, indexArray);
            lengthTable[i] = lengthTable[i - 1] + Vector2.Distance(prev, p);
            prev = p;
        }
    }

    public Vector2 GetPointEqual(float t)
    {
        if (lengthTable == null)
            BuildTable();
        float length = Mathf.Clamp01(t) * lengthTable[Samples];
        int i = 1;
        while (i < Samples && lengthTable[i] < length)
            i++;
        float section = lengthTable[i] - lengthTable[i - 1];
        float u = section > 0 ? (length - lengthTable[i - 1]) / section : 0;
        return pathLevel.GetPoint((i - 1 + u) / Samples, indexArray);
    }
}
