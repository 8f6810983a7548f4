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
        // Taps beyond three times faceList.Count show nothing more.
        if ((count % 3) == 0 && (count / 3) <= faceList.Count) {
            faceList[(count/3) - 1].SetActive(true);
        }
    }
}
