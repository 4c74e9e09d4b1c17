/*
 * Marks a placed group root and gathers every BaseObstacles component found beneath it into a new
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupInspector : MonoBehaviour {

    [HideInInspector]
    public List<BaseObstacles> GetAllChip() {

        var list = new List<BaseObstacles>();
        foreach (BaseObstacles t in GetComponentsInChildren<BaseObstacles>()) {
            list.Add(t);
        }
        return list;
    }

}
