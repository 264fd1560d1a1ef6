using UnityEngine;

/// <summary>
/// One task of the current mission level: id says what counts, TargetValue how much. The progress
/// lives in PlayerPrefs "Nhiemvu" + slot, so every change is saved at once and survives a reload.
/// </summary>
[System.Serializable]
public class Nhiemvu
{
    public int slot;
    public int id;
    public int TargetValue;

    public Nhiemvu(int slot, int id, int TargetValue)
    {
        this.slot = slot;
        this.id = id;
        this.TargetValue = TargetValue;
    }
    public int Soluonghientai
    {
        get { return PlayerPrefs.GetInt("Nhiemvu" + slot); }
        set { PlayerPrefs.SetInt("Nhiemvu" + slot, value); }
    }
    public bool Done
    {
        get { return Soluonghientai >= TargetValue; }
    }
}
