/*
 * Holds one history entry of the add, remove or moving kind over a set of transforms, with
 * Canceled undoing it and Redo reapplying it. Config records the transforms, and for remove it
 * immediately applies the removal. Removed objects are not destroyed: they are deactivated and
 * kept in the touch controller's shared trashcan list so that either direction can find them
 * again. For moves, old positions are saved by Config and new ones by PutAnEnd, which must run
 * once the move ends and before Redo; Canceled calls it itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Repeal {

    /// <summary>
    /// Set only in Config, so Canceled and Redo need Config to have run first.
    /// </summary>
    TouchController touchCtrl;
    Transform tmpObj;

    public List<Transform> listTransform = new List<Transform>();
    public List<Vector3> oldPosition = new List<Vector3>();
    /// <summary>
    /// Stays null until PutAnEnd runs for a moving entry.
    /// </summary>
    public List<Vector3> newPosition;
    public GameController.HistoryType hType;


    public void Canceled() {
        if (hType == GameController.HistoryType.add) {
            foreach (Transform t in listTransform) {
                touchCtrl.trashcan.Add(t);
                t.gameObject.SetActive(false);
            }
        }
        else if (hType == GameController.HistoryType.remove) {
            foreach (Transform t in listTransform) {
                var temp = t;
                // Compares by reference, and only objects still in the trashcan are reactivated
                // and taken out, so a repeated undo changes nothing.
                tmpObj = touchCtrl.trashcan.Find((trans) => trans == temp);
                if (tmpObj != null) {
                    tmpObj.gameObject.SetActive(true);
                    touchCtrl.trashcan.Remove(tmpObj);
                }
            }
        }
        else if (hType == GameController.HistoryType.moving) {
            if (oldPosition.Count == 0 || listTransform.Count == 0) return;
            // Saves the current positions as the redo target before restoring the old ones.
            PutAnEnd();
            for (int i = 0; i < listTransform.Count; i++) {
                listTransform[i].localPosition = oldPosition[i];
            }
        }
    }
    /// <summary>
    /// Appends to the existing lists, so calling it twice on one entry combines both sets.
    /// </summary>
    public void Config(List<Transform> list, GameController.HistoryType type) {
        touchCtrl = GenWindow.runtime.touchcontroller;

        if (type == GameController.HistoryType.add) {
            foreach (Transform l in list) {
                listTransform.Add(l);
            }
            hType = type;
        }
        else if (type == GameController.HistoryType.remove) {
            foreach (Transform l in list) {
                listTransform.Add(l);
                touchCtrl.trashcan.Add(l);
                l.gameObject.SetActive(false);
            }
            hType = type;
        }
        else if (type == GameController.HistoryType.moving) {
            foreach (Transform l in list) {
                listTransform.Add(l);
                oldPosition.Add(l.localPosition);
            }
            hType = type;
        }
    }
    public void Redo() {
        if (hType == GameController.HistoryType.add) {

            foreach (Transform t in listTransform) {
                var temp = t;
                tmpObj = touchCtrl.trashcan.Find((trans) => trans == temp);
                if (tmpObj != null) {
                    tmpObj.gameObject.SetActive(true);
                    touchCtrl.trashcan.Remove(tmpObj);
                }
            }
        }
        else if (hType == GameController.HistoryType.remove) {
            foreach (Transform t in listTransform) {
                touchCtrl.trashcan.Add(t);
                t.gameObject.SetActive(false);
            }
        }
        else if (hType == GameController.HistoryType.moving) {
            if (listTransform.Count == 0 || oldPosition.Count == 0 || newPosition.Count == 0) return;
            for (int i = 0; i < listTransform.Count; i++) {
                listTransform[i].localPosition = newPosition[i];
            }
        }
    }
    public void PutAnEnd() {
        if (hType != GameController.HistoryType.moving || listTransform.Count == 0) return;
        // Takes a snapshot at call time, and a later call overwrites it.
        newPosition = new List<Vector3>(listTransform.Count);
        for (int i = 0; i < listTransform.Count; i++) {
            newPosition.Add(listTransform[i].localPosition);
        }
    }
}
