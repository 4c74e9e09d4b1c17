/*
 * Builds a group of obstacle chips from per-button counts, previews it as sprites and then places
 * matching prefabs into the level. ValueIsChanged turns every BtnFigureSettings count into one
 * sprite name per chip in nameSprite. BtnGenerateClick reads that list and lays out preview
 * sprites under gridTransform, either in rows or on a circle. BtnPutInGameClick then reads those
 * preview children, not nameSprite, so the preview must be generated before placing, and the
 * counts must be entered before generating. The panel destroys itself after placing or on back.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupCreator : MonoBehaviour {

    [SerializeField]
    UIAtlas chipAtlas;
    [SerializeField]
    BtnFigureSettings[] btnsChip;
    [SerializeField]
    Transform gridTransform;
    [SerializeField]
    UIGrid gridChipBtn;
    [SerializeField]
    UILabel totalValueLable;

    [SerializeField]
    UIInput width;
    [SerializeField]
    UIInput higth;
    [SerializeField]
    UIInput maxPerLine;
    [SerializeField]
    UIInput radius;

    bool isCircles;
    /// <summary>
    /// Chooses whether the running column index moves along x (true) or down y (false) in the row
    /// layout.
    /// </summary>
    bool isHorizontal    = true;
    /// <summary>
    /// One entry per chip to place, in button order, each sprite name repeated by its button's
    /// count; rebuilt by ValueIsChanged.
    /// </summary>
    List<string> nameSprite = new List<string>();




    void Start() {

        // Hides chip buttons until a level threshold is reached: indices 8, 0 and 5 from level 16,
        // 9 and 7 from 31, 15 from 46, 12 from 61, and 13 and 14 from 106. For example, at level
        // 40 buttons 8, 0, 5, 9 and 7 show but 15 does not.
        btnsChip[8].gameObject.SetActive(GenWindow.levelNum < 16 ? false : true);
        btnsChip[0].gameObject.SetActive(GenWindow.levelNum < 16 ? false : true);
        btnsChip[5].gameObject.SetActive(GenWindow.levelNum < 16 ? false : true);
        btnsChip[9].gameObject.SetActive(GenWindow.levelNum < 31 ? false : true);
        btnsChip[7].gameObject.SetActive(GenWindow.levelNum < 31 ? false : true);
        btnsChip[12].gameObject.SetActive(GenWindow.levelNum < 61 ? false : true);
        btnsChip[13].gameObject.SetActive(GenWindow.levelNum < 106 ? false : true);
        btnsChip[14].gameObject.SetActive(GenWindow.levelNum < 106 ? false : true);
        btnsChip[15].gameObject.SetActive(GenWindow.levelNum < 46 ? false : true);

        // Asks the grid to lay out again, so hidden buttons leave no gaps.
        gridChipBtn.repositionNow = true;
    }


    //MARK: clicks_____________________________________
    public void BackClick() {
        // Removes the whole panel; BtnPutInGameClick ends through this as well.
        Destroy(gameObject);
    }
    public void ValueIsChanged() {
        // Rebuilds the total and the list from every button, including hidden ones. For example,
        // counts 2 and 1 give a total of 3 and the list [a, a, b].
        int total = 0;
        nameSprite = new List<string>();
        foreach (BtnFigureSettings b in btnsChip) {
            total += b.countChip;
            for (int i = 0; i < b.countChip; i++) {
                nameSprite.Add(b.nameSprite);
            }
        }
        totalValueLable.text = total + "";
    }
    public void OrientationChange() {
        // UIToggle.current is the toggle whose change fired this callback.
        isHorizontal = UIToggle.current.value;
    }
    public void isOnCircles() {
        isCircles = UIToggle.current.value;
        // The radius input is shown only while the circle layout is selected.
        if (isCircles) {
            radius.gameObject.SetActive(true);
        }
        else {
            radius.gameObject.SetActive(false);
        }
    }
    public void BtnGenerateClick() {
        // очистка го
        while (gridTransform.transform.childCount != 0) {
            // DestroyImmediate is needed here because Destroy only takes effect at the end of the
            // frame, so childCount would never drop and the loop would not end.
            DestroyImmediate(gridTransform.transform.GetChild(0).gameObject);
        }
        if (!isCircles) {// выстраиваем в ряд

            Vector3 centrVector = Vector3.zero;

            int col      = 0;
            int row      = 0;
            // float.Parse throws if the field does not hold a number. Width and height are the
            // spacing between neighbouring chips.
            float width  = float.Parse(this.width.value);
            float higth  = float.Parse(this.higth.value);
            // With no chips the preview stays empty after the clearing above.
            if (nameSprite.Count == 0) return;
            for (int i = 0, _count = nameSprite.Count; i < _count; i++) {

                GameObject chip = new GameObject("chip");
                chip.transform.parent     = gridTransform;
                chip.transform.localScale = Vector3.one;
                // Horizontal fills columns along x and steps rows downward, and vertical swaps the
                // two. For example, with width 50, height 40 and maxPerLine 3 in horizontal mode,
                // chip 3 wraps to col 0, row 1 at (0, -40).
                chip.transform.localPosition =
                    isHorizontal ?
                        new Vector3(width * col, -higth * row, 0) :
                        new Vector3(width * row, -higth * col, 0);
                centrVector += chip.transform.localPosition;
                UISprite figureSprite = chip.AddComponent<UISprite>();
                figureSprite.atlas = chipAtlas;
                figureSprite.spriteName = nameSprite[i];
                figureSprite.MakePixelPerfect();

                // A maxPerLine of zero or less never wraps, so every chip stays on one line.
                if (++col >= int.Parse(maxPerLine.value) && int.Parse(maxPerLine.value) > 0) {
                    col = 0; row++;
                }
            }
            // Averages all positions, then subtracts that average so the group is centred on
            // gridTransform. For example, x values 0, 50 and 100 average to 50 and become -50, 0
            // and 50.
            centrVector /= gridTransform.transform.childCount;
            for (int i = 0; i < gridTransform.transform.childCount; i++) {
                gridTransform.transform.GetChild(i).localPosition -= centrVector;
            }
        }
        else { // выстраиваем по кругу
            // Angle step in radians, with the full turn split evenly. For example, 4 chips are 90
            // degrees apart.
            float rotation = 360f / nameSprite.Count * Mathf.Deg2Rad;
            int  rad        = int.Parse(radius.value);
            for (int i = 0, _count = nameSprite.Count; i < _count; i++) {
                GameObject chip = new GameObject("chip");
                chip.transform.parent     = gridTransform;
                chip.transform.localScale = Vector3.one;
                UISprite figureSprite = chip.AddComponent<UISprite>();
                figureSprite.atlas = chipAtlas;
                figureSprite.spriteName = nameSprite[i];
                figureSprite.MakePixelPerfect();

                float disX = rad * Mathf.Cos(rotation * i);
                // Chip i sits at angle step*i counter-clockwise from the positive x axis at the
                // given radius.
                float disY = rad * Mathf.Sin(rotation * i);
                chip.transform.localPosition = new Vector3(disX, disY, 1);
            }
        }

    }
    public void BtnPutInGameClick() {

        // Names the new group after the current number of groups in two digits. For example, with
        // 3 existing groups it is named "03".
        Transform groupTransf = new GameObject(GenWindow.runtime.groupList.Count.ToString("D2")).transform;
        groupTransf.parent        = GenWindow.runtime.obstaklesParent;
        groupTransf.localPosition = Vector3.zero;
        groupTransf.localScale    = Vector3.one;

        for (int i = 0; i < gridTransform.childCount; i++) {
            Transform t = gridTransform.GetChild(i);

            Transform clone = getchipBySpriteName(t.GetComponent<UISprite>().spriteName);
            clone.parent        = groupTransf;
            // Each prefab copy is placed at one hundredth of its preview offset. For example, a
            // preview at (50, -40) becomes (0.5, -0.4) inside the group.
            clone.localPosition = t.localPosition * 0.01f;
        }
        // Registering the group raises groupList.Count, so the next group gets the next number.
        GenWindow.runtime.groupList.Add(groupTransf.gameObject.AddComponent<GroupInspector>());
        BackClick();
    }


    /// <summary>
    /// Maps a preview sprite name to an obstacle prefab loaded from Resources under
    /// Prefab/obstakles. The checks are separate ifs, so a later match would replace an earlier
    /// one. The copy is renamed to the prefab name because Instantiate appends "(Clone)".
    /// </summary>
    Transform getchipBySpriteName(string sname) {

        Transform t = null;
        if (sname == "1_1") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/green_Gem"))as GameObject).transform;
            t.name = "green_Gem";
        }
        if (sname == "fruit_ball_1") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/athlete_Gem"))as GameObject).transform;
            t.name = "athlete_Gem";
        }
        if (sname == "1w") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/triple_Gem"))as GameObject).transform;
            t.name = "triple_Gem";
        }
        if (sname == "1") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/simple1_Gem"))as GameObject).transform;
            t.name = "simple1_Gem";
        }
        if (sname == "3") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/spring_Gem"))as GameObject).transform;
            t.name = "spring_Gem";
        }
        if (sname == "column_shot") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/column_short_Gem"))as GameObject).transform;
            t.name = "column_short_Gem";
        }
        if (sname == "wall_Gem_1") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/wall_Gem"))as GameObject).transform;
            t.name = "wall_Gem";
        }
        if (sname == "wings1_Gem_1") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/wings1_Gem"))as GameObject).transform;
            t.name = "wings1_Gem";
        }
        if (sname == "wings1L_Gem_1") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/wings1L_Gem"))as GameObject).transform;
            t.name = "wings1L_Gem";
        }
        if (sname == "stone_Gem") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/stone_Gem"))as GameObject).transform;
            t.name = "stone_Gem";
        }
        if (sname == "ten_Gem") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/ten_Gem"))as GameObject).transform;
            t.name = "ten_Gem";
        }
        if (sname == "cannon_Gem") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/cannon_Gem"))as GameObject).transform;
            t.name = "cannon_Gem";
        }
        if (sname == "wings2_Gem_1") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/wings2_Gem"))as GameObject).transform;
            t.name = "wings2_Gem";
        }
        if (sname == "wings2_Gem_1") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/wings2_Gem"))as GameObject).transform;
            t.name = "wings2_Gem";
        }
        if (sname == "wings2_Gem_1") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/wings2_Gem"))as GameObject).transform;
            t.name = "wings2_Gem";
        }
        if (sname == "simple_2") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/simple2_Gem"))as GameObject).transform;
            t.name = "simple2_Gem";
        }
        if (sname == "move_Gem_4") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/alarm_on_gem"))as GameObject).transform;
            t.name = "alarm_on_gem";
        }
        if (sname == "move_Gem_1") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/alarm_of_gem"))as GameObject).transform;
            t.name = "alarm_of_gem";
        }
        if (sname == "spike_Gem_6") {
            t = (Instantiate(Resources.Load("Prefab/obstakles/spike_Gem"))as GameObject).transform;
            t.name = "spike_Gem";
        }
        // Every returned chip gets a DoubleClick component.
        t.gameObject.AddComponent<DoubleClick>();
        return t;
    }

}
