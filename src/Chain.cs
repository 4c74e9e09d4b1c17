/*
 * A chain obstacle built at run time from one template link. Start clones the template chainCount
 * - 1 times under this object and joins each clone's joint to the previous link's body. It then
 * either ties the second anchor to the last link or turns the anchor off. An on-screen toggle
 * beside the chain opens a settings box for typing in the counts and the second-anchor flag. The
 * box's Rebild button calls Start again, which destroys the earlier clones before building new
 * ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chain : BaseObstacles
{
    [SerializeField]
    private Rigidbody2D mainRigidbody;
    [SerializeField]
    private Rigidbody2D secondRigidbody;
    [SerializeField]
    private Transform oneElement;

    /// <summary>
    /// This is the total number of links, including the template. A value of 0 or 1 builds no
    /// clones.
    /// </summary>
    private int chainCount;
    private bool hasSecondAnchor;
    /// <summary>
    /// Holds only the clones, not the template, so that a rebuild can remove exactly what the last
    /// build made.
    /// </summary>
    private List<ChainElement> allChain;
    

    private bool showSettings;
    /// <summary>
    /// The width, height and offset of the settings box, measured from the toggle's rectangle.
    /// </summary>
    public float w;
    public float h;
    public float _x;
    public float _y;
    private int secondAnchorHitCount;
    private int mainAnchorHitCount;
    private int elementHitCount;


    void Start()
    {
        // On the first call the list is still null and is created. On later calls, made from
        // Rebild, the previous clones are destroyed instead.
        if (allChain != null)
        {
            for (int i = 0; i < allChain.Count; i++)
            {
                // A link that fell on the floor in play has already destroyed itself.
                if (allChain[i] != null)
                    Destroy(allChain[i].gameObject);
            }
            allChain.Clear();
        }
        else
        {
            allChain = new List<ChainElement>();
        }

        // The first clone hangs on the template's body, and each later clone hangs on the one
        // before it. For example, with chainCount 4, three clones are made and prewRb ends up
        // holding the third clone's body.
        var prewRb = oneElement.GetComponent<Rigidbody2D>();
        for (int i = 1; i < chainCount; i++)
        {
            var newElem = Instantiate(oneElement) as Transform;
            newElem.parent = this.transform;
            // Every clone starts at the chain's origin; only its joint ties it to the previous
            // link.
            newElem.localPosition = Vector3.zero;
            var chainElem = newElem.GetComponent<ChainElement>();
            chainElem.dJoint.connectedBody = prewRb;
            prewRb = chainElem.rigidbody2D;
            allChain.Add(chainElem);
        }
        // Without a second anchor, the anchor object is deactivated and its joint detached. With
        // one, it joins the last link, or the template when no clones were built.
        if (!hasSecondAnchor)
        {
            secondRigidbody.gameObject.SetActive(false);
            secondRigidbody.GetComponent<DistanceJoint2D>().connectedBody = null;
        }
        else
        {
            secondRigidbody.gameObject.SetActive(true);
            secondRigidbody.GetComponent<DistanceJoint2D>().connectedBody = prewRb;
        }
    }

    void OnGUI()
    {        
        // The world point is shifted by (-0.3, +0.5). The y value is flipped because screen
        // coordinates start at the bottom while GUI coordinates start at the top.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position - new Vector3(0.3f, -0.5f, 0));
        var r = new Rect(screenPos.x, Screen.height - screenPos.y, 100, 25);

        GUI.contentColor = Color.white;
        bool newValue = GUI.Toggle(r, showSettings, GUIContent.none);
        if (showSettings != newValue)
        {
            showSettings = newValue;
        }
        if (showSettings)
        {
            GUILayout.BeginArea(new Rect(r.x + _x, r.y + _y, w, h), "Settings", "box");
            GUILayout.Space(20);
            GUILayout.BeginHorizontal();
            GUILayout.Label("Element Count");
            // TryParse writes 0 to its out argument when it fails, so clearing the field or typing
            // a non-number sets the count to 0.
            string inputElementCount = GUILayout.TextArea(chainCount.ToString());
            if (int.TryParse(inputElementCount, out chainCount)) { }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Elem hit count 0 infinity ");
            string chinElementHitCount = GUILayout.TextArea(elementHitCount.ToString());
            if (int.TryParse(chinElementHitCount, out elementHitCount)) { }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Main hit count 0 infinity ");
            string inputHitCountMain = GUILayout.TextArea(mainAnchorHitCount.ToString());
            if (int.TryParse(inputHitCountMain, out mainAnchorHitCount)) { }
            GUILayout.EndHorizontal();

            hasSecondAnchor = GUILayout.Toggle(hasSecondAnchor, "Has Second Anchor");
            if (hasSecondAnchor)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("Second hit count 0 infinity ");
                string s = GUILayout.TextArea(secondAnchorHitCount.ToString());
                if (int.TryParse(s, out secondAnchorHitCount)) { }
                GUILayout.EndHorizontal();
            }
            else
            {
                GUILayout.Space(25);
            }
            // New values take effect only here, when Start rebuilds the chain from the current
            // fields.
            if (GUILayout.Button("Rebild"))
            {
               Start();
            }
            GUILayout.EndArea();
        }
    }
}
