/*
 * Animates a "TeaTop" child as the cell's prepared-item animation. On start it slides by the
 * configured X and Y offset and lerps toward a rotation of (0, 0, -rotationVal). On end it slides
 * back and lerps toward (0, 0, rotationVal). cellAnimState lets a start run only from
 * StartDeactive and an end only from EndDeactive, so the two alternate. Flushed restores the local
 * pose recorded in Awake.
 */
using Garnorex;
using UnityEngine;
using UnityEngine.EventSystems;

public class TeaPotCell : PreparedItemCell
{
    public int amountToMoveXAxis = 110;

    public int amountToMoveYAxis;

    public float rotationVal;

    private Transform teaTopTransform;

    private Vector3 initialPos;

    private Quaternion initialRot;

    protected override void Awake()
    {
        base.Awake();
        // The child must exist under RootTransform; its resting local pose is recorded once here.
        teaTopTransform = RootTransform.Find("TeaTop");

        initialPos = teaTopTransform.localPosition;
        initialRot = teaTopTransform.localRotation;
    }

    public override void Flushed()
    {
        base.Flushed();
        ResetToBaseTransform();
    }

    private void ResetToBaseTransform()
    {
        teaTopTransform.localPosition = initialPos;
        teaTopTransform.localRotation = initialRot;
    }

    public override void CellAnimationForPreparedItem(bool isStart)
    {
        base.CellAnimationForPreparedItem(isStart);
        if (cellAnimState == CellAnimState.StartDeactive && isStart)
        {
            cellAnimState = CellAnimState.StartActive;
            StartCoroutine(GarnorexLerpLikePro.LerpIEnumerator(.01f, initialPos, initialPos + new Vector3(amountToMoveXAxis, amountToMoveYAxis), (x) => teaTopTransform.localPosition = x));
            // Position lerps in local space while rotation is written in world space; both lerps
            // start together with the same 0.01 argument.
            StartCoroutine(GarnorexLerpLikePro.LerpIEnumerator(.01f, initialRot, new Vector3(0, 0, -rotationVal), (x) => teaTopTransform.rotation = x));
            cellAnimState = CellAnimState.EndDeactive;
        }
        else if (cellAnimState == CellAnimState.EndDeactive && !isStart)
        {
            cellAnimState = CellAnimState.EndActive;
            StartCoroutine(GarnorexLerpLikePro.LerpIEnumerator(.01f, initialPos + new Vector3(amountToMoveXAxis, amountToMoveYAxis), initialPos, (x) => teaTopTransform.localPosition = x));
            StartCoroutine(GarnorexLerpLikePro.LerpIEnumerator(.01f, teaTopTransform.rotation, new Vector3(0, 0, rotationVal), (x) => teaTopTransform.rotation = x));
            cellAnimState = CellAnimState.StartDeactive;
        }
    }
}
