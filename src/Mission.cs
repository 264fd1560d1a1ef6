using UnityEngine;

/// <summary>
/// One mission row of the UI. index picks the task in MissionManager.nhiemvu; on a boss level the
/// first row shows the boss and the others hide.
/// </summary>
public class Mission : MonoBehaviour
{
    public int index;
    public UILabel LabelText;
    public UILabel LabelProgress;
    public GameObject Done;

    public void CheckMission()
    {
        MissionManager manager = MissionManager.missionmanager;
        if (index < manager.nhiemvu.Count)
        {
            Nhiemvu task = manager.nhiemvu[index];
            gameObject.SetActive(true);
            LabelText.text = manager.TaskText(task);
            LabelProgress.text = task.Soluonghientai + "/" + task.TargetValue;
            Done.SetActive(task.Done);
        }
        else if (index == 0)
        {
            // The boss counts as beaten once AIControl has cleared BattleBoss.
            gameObject.SetActive(true);
            LabelText.text = manager.BossText();
            if (manager.BattleBoss)
            {
                LabelProgress.text = "0/1";
            }
            else
            {
                LabelProgress.text = "1/1";
            }
            Done.SetActive(!manager.BattleBoss);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
