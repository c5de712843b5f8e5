/*
 * Spins a Transform about Z as a wheel that stops on a chosen slot. OnStart sets State.Start and
 * launches two tasks. Update calls Rotate once per frame until the state returns to None. OnStop
 * waits dailyStop seconds, picks EndAngle and sets Prepared. Rotate speeds up toward velocity over
 * acceleateTime, switches to End once Prepared and past _minTime, then eases toward EndAngle and
 * fires the finish callbacks once.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;
using Math = System.Math;

public  class TurnTableObj
{
    public enum State
    {
        None,
        Start,
        Prepared,
        End
    }

    public delegate void OnFinishCallback();

    private event OnFinishCallback OnFinish;
    public void SetOnFinishCallback(OnFinishCallback onFinish)
    {
        // Callbacks accumulate with +=, and all of them are cleared after their single call when a
        // spin ends.
        OnFinish += onFinish;
    }
    public Transform node;
    public int velocity = 1000;
    State _state;

    public State CurState
    {
        get => _state;
        set { _state = value; }
    }

    float _endAngle;

    public float EndAngle
    {
        get => _endAngle;
        // Any value is folded into 0 to 360 and stored negative and two full turns further, so 90
        // becomes -810 and -450 also becomes -810.
        set
        {
            _endAngle = Mathf.Abs(value);
            _endAngle %= 360;
            _endAngle = -_endAngle - 720;
        }
    }
    private const float AcceleateTimeConst = 1.0f; //加速时间
    private const float MinTimeConst = 3;  //自然速度时长
    private const float K_Const = 1;
    private const float DailyStop_Const = 2.0f;
    private float acceleateTime = AcceleateTimeConst;
    public float AcceleateTime
    {
        get => acceleateTime;
        set
        {
            acceleateTime = value;
        }
    }
    private float _minTime = MinTimeConst;
    public float MinTime
    {
        get => _minTime;
        set
        {
            _minTime = value;
        }
    }
    private float k = K_Const;
    public float K
    {
        get => k;
        set
        {
            k = value;
        }
    }

    private float dailyStop = DailyStop_Const;

    public float DailyStop 
    {
        get => dailyStop;
        set
        {
            dailyStop = value;
        }
    }

    private float _tmpAngle;
    private float _time;
    private float _factor;
    public TurnTableObj(Transform transform)
    {
        node = transform;
        CurState = State.None;
    }

    async Task Update()
    {
        while (CurState != State.None)
        {
            Rotate();
            await new WaitForEndOfFrame();
        }
    }

    private void Rotate()
    {
        _time += Time.deltaTime;

        if (State.End == CurState)
        {
            // Each frame closes a deltaTime * k fraction of the remaining gap, so a higher K stops
            // faster. The spin ends once within 1 degree.
            _tmpAngle = Mathf.Lerp(_tmpAngle, EndAngle, Time.deltaTime * k);
            node.rotation = Quaternion.Euler(0, 0, _tmpAngle);

            if (1 >= Mathf.Abs(_tmpAngle - EndAngle))
            {
                CurState = State.None;

                if(OnFinish!=null) 
                { 
                      OnFinish.Invoke();
                      OnFinish = null;
                }
                
            }
        }
        else
        {
            // Speed ramps linearly: with acceleateTime 1 and velocity 1000, the wheel turns at 500
            // degrees per second at 0.5 s and at full speed from 1 s on.
            _factor = _time / acceleateTime;
            _factor = _factor > 1 ? 1 : _factor;
            node.Rotate(Vector3.back, _factor * velocity * Time.deltaTime,Space.Self);
        }
        
        
        if (State.Prepared == CurState
            && _time > _minTime)
        {
            CurState = State.End;
            // The easing starts from the current angle mapped into -360..0 (z 90 gives -270), so
            // the wheel continues from where the free spin left it.
            _tmpAngle = GetCurClockwiseAngle();
        }
    }

    private float GetCurClockwiseAngle()
    {
        return -1 * (360 - node.eulerAngles.z) % 360;
    }


    public void OnStart(int index,int rewardCount , int randomAngle)
    {
        Debug.LogError("Index "+index);
        // A call during a running spin is ignored. _time is reset so that acceleration and the
        // minimum time count from this start.
        if (CurState != State.None) return;

        CurState = State.Start;
        _time = 0;

        Update().WrapErrors();
        OnStop(index,rewardCount , randomAngle).WrapErrors();
    }

    async Task OnStop(int index, int rewardCount, int randomAngle)
    {
        await WaitForSecondsUtil.WaitForTaskDailyTime(dailyStop);
        // The slot angle uses integer division: index 3 of 8 gives 135. With randomAngle 10 a
        // float in 125..145 is drawn, and the setter turns, say, 130 into -850.
        EndAngle = index * 360 / rewardCount;
        EndAngle = Random.Range(Math.Abs(EndAngle - randomAngle), Math.Abs(EndAngle + randomAngle));
        Debug.LogError("EndAngle   "+EndAngle);
        CurState = State.Prepared;
    }

    public void ResetRotate()
    {
        node.rotation = Quaternion.identity;
    }

    public void ClearData()
    {
        acceleateTime = AcceleateTimeConst;
        _minTime = MinTimeConst;
        k = K_Const;
    }
}
