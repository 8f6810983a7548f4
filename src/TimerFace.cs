using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each third tap shows the next face: taps 3, 6, 9 show faces 0, 1, 2.
/// </summary>
public class TimerFace : MonoBehaviour {

    public List<GameObject> faceList;
    private int count;

    private void OnClick() {
        count++;
        if ((count % 3) == 0) {
            // A tap count beyond three times faceList.Count throws an index error.
            faceList[(count/3) - 1].SetActive(true);
        }
    }
}
