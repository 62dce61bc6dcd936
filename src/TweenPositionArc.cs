/*
 * Moves the object's local position from where it stood at Reset to the target along an arc. Start
 * calls Reset, and each Update advances progress by deltaTime × mSpeed until x is within 0.1 of
 * the target.
 */
using UnityEngine;

// 弧形移动
public class TweenPositionArc : MonoBehaviour {
    float mProgress = 0f;
    public float mSpeed = 1f;           // 移动的速度
    public float xOffset = 0f;

    public bool move_finish_
    {
        get;
        set;
    }

    public bool ui_show_
    {
        get;
        private set;
    }

    Vector3 from;
    public Vector3 to;
    // 是否播放
    bool isPlaying = false;

    void Awake()
    {
        move_finish_ = false;
        ui_show_ = false;
    }

    //初始化
    void Start()
    {
        Reset();
    }
    //重置
    public void Reset()
    {
        from = transform.localPosition;
        isPlaying = true;
        mProgress = 0;
    }
    //更新移动
    void Update()
    {
        if (isPlaying)
        {
            mProgress += Time.deltaTime * mSpeed;
            Vector3 middlePos = (from + to) * 0.5f;
            // The arc's centre sits 700 units below the midpoint and xOffset to the left; Slerp
            // rotates the offset vectors around it before the centre is added back.
            middlePos = middlePos - new Vector3(xOffset, 700, 0);
            Vector3 formPos = from - middlePos;
            Vector3 toPos = to - middlePos;
            transform.localPosition = Vector3.Slerp(formPos, toPos, mProgress);
            transform.localPosition += middlePos;
            if (Mathf.Abs(transform.localPosition.x - to.x) <= .1f)
            {   // 移动完成
                isPlaying = false;
            }

        }
    }
}
