/*
 * Shows particle effects under touches: a one-shot burst where a finger lands and a trail effect
 * that follows each finger until it lifts. Start builds two fixed pools of MaxCount particle
 * systems from the two template objects, and Update routes each touch by phase to BeganTouch,
 * TouchMoveAndStay or EndTouch. touchIndex binds a fingerId to the trail system it holds between
 * began and end. CloseTouchEffects stops input handling and hides every pooled object until
 * StartTouchEffects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TouchEffectManager : MainUIBase
{

    #region UI

    #region ViewDefine

    /// <summary>
    /// Next trail slot to hand out, cycling from 0 to MaxCount - 1.
    /// </summary>
    int nowIndex = 0;

    [Tooltip("點擊特效")]
    public GameObject TouchEffectObject;
    [Tooltip("拖曳特效")]
    public GameObject TraipseEffectObject;

    ParticleSystem[] TouchEffectPool;
    ParticleSystem[] TraipseEffectPool;
    #endregion

    #region   接收訊息

    /// <summary>
    /// 第一次創UI時，需要傳進來的資料
    /// </summary>
    public override void OnCreateUISend(params object[] iObjects)
    {

    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {

    }

    public override void OnEscKeyCalled()
    {

    }

    public override void OnUIMessage(params object[] iObject)
    {

    }

    /// <summary>
    /// 賦值給外部強制用的，直接馬上刪掉自己
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(this.gameObject);
    }
    #endregion 

    void Awake()
    {
        // These lookups replace any templates assigned in the Inspector, and Start builds the
        // pools from them.
        TouchEffectObject = GetGO("EffectObject2");
        TraipseEffectObject = GetGO("EffectObject3");
    }
    

    void Start()
    {
        // The touch pool is built with isEmission false, which turns emission on because
        // CreateEffectPool inverts the flag; the trail pool keeps emission off until a finger
        // claims a system.
        if(TouchEffectPool == null)
        TouchEffectPool = CreateEffectPool(TouchEffectObject, MaxCount, false);

        if (TraipseEffectPool == null)
            TraipseEffectPool = CreateEffectPool(TraipseEffectObject, MaxCount);
        UIInitEnd();
    }

    #endregion


    #region 初始化
    bool isMouseDown = false;
    /// <summary>
    /// Size of both pools and the wrap point for nowIndex; changing it after Start does not resize
    /// the pools.
    /// </summary>
    public int MaxCount = 5;
    bool activation = true;


    /// <summary> 觸碰/游標 編號 index </summary>
    private Dictionary<int, ParticleSystem> touchIndex = new Dictionary<int, ParticleSystem>();

    void Update()
    {
        if (!activation)
        {
            return;
        }

        if (TraipseEffectPool == null)
        {
            return;
        }

        // Only touch input is handled; mouse clicks produce no effect here.
        if (Input.touchCount > 0)
        {
            foreach (Touch t in Input.touches)
            {
                switch (t.phase)
                {
                    case TouchPhase.Began:
                        BeganTouch(t);
                        break;

                    case TouchPhase.Moved:
                    // A stationary finger still updates the trail position.
                    case TouchPhase.Stationary:
                        TouchMoveAndStay(t);
                        break;

                    case TouchPhase.Canceled:
                    case TouchPhase.Ended:
                        EndTouch(t);
                        break;
                }
            }
        }

    }


    /// <summary>
    /// 創建一個特效池
    /// </summary>
    private ParticleSystem[] CreateEffectPool(GameObject _object, int _count, bool isEmission = true)
    {
        ParticleSystem[] tmep = new ParticleSystem[_count];

        // Slot 0 is the template itself and slots 1 to _count - 1 are clones parented under the
        // "Main" object; null is returned when the template has no ParticleSystem.
        ParticleSystem tmpPS = _object.GetComponent<ParticleSystem>();

        if (tmpPS == null)
        {
            return null;
        }

        // Deactivating the template first makes every clone start inactive too, since Instantiate
        // copies the active state.
        _object.SetActive(false);

        tmpPS.enableEmission = !isEmission;

        tmep[0] = tmpPS;

        for (int i = 1; i < _count; i++)
        {
            GameObject t_Effects = Instantiate(_object, GetGO("Main").transform) as GameObject;
            tmep[i] = t_Effects.GetComponent<ParticleSystem>();
        }
        return tmep;
    }

    /// <summary>
    /// 啟動時
    /// </summary>
    void BeganTouch(Touch _touch)
    {
        ParticleSystem touchParticle;
        ParticleSystem traipseParticle;

        //螢幕座標轉世界座標
        Vector3 pos = Singleton<CameraModule>.Ins.Camera2D.ScreenToWorldPoint(_touch.position);
        //設置位置
        pos = new Vector3(pos.x, pos.y, pos.z + 100);

        //播放前一階段釋放特效
        touchParticle = TouchEffectPool.FirstOrDefault(x => x.isStopped);
        // Takes the first stopped burst system; when all are still playing, no burst is shown.
        // Switching the object off and on restarts the particle system at the new position.
        if (touchParticle != null)
        {
            touchParticle.transform.position = pos;
            touchParticle.gameObject.SetActive(false);
            touchParticle.gameObject.SetActive(true);
        }

        //判斷是否已經有綁住的編號特效
        if (!touchIndex.TryGetValue(_touch.fingerId, out traipseParticle))
        {
            //拿取撥放扭體特效
            traipseParticle = TraipseEffectPool[nowIndex];
            if (traipseParticle != null)
            {
                //添加到編號特效發放池
                touchIndex.Add(_touch.fingerId, traipseParticle);
                //控制釋放個數<只設定5個釋放>
                if (nowIndex >= (MaxCount - 1))
                {
                    // With MaxCount 5 the slots go 0,1,2,3,4 and then wrap to 0, so a sixth new
                    // finger is given slot 0 again whichever finger holds it.
                    nowIndex = 0;
                }
                else
                {
                    nowIndex++;
                }
                //釋放特效
                traipseParticle.gameObject.SetActive(false);
                //設置位置
                traipseParticle.transform.position = pos;
                //啟動特效
                traipseParticle.gameObject.SetActive(true); 
                traipseParticle.enableEmission = true;
            }
        }
    }

    /// <summary>
    /// 拖曳時 Tips：順著觸控開始的位置往後的特效粒子連到觸控點
    /// </summary>
    void TouchMoveAndStay(Touch _touch)
    {
        ParticleSystem particle;
        if (touchIndex.TryGetValue(_touch.fingerId, out particle))
        {
            //螢幕座標轉世界座標
            Vector3 pos = Singleton<CameraModule>.Ins.Camera2D.ScreenToWorldPoint(_touch.position);
            //設置位置
            pos = new Vector3(pos.x, pos.y, pos.z + 100);
            //指定位置
            particle.transform.position = pos;
        }
        else
        {
            // A moving finger with no bound trail, such as one already down when activation was
            // turned back on, is handled as a new touch.
            BeganTouch(_touch);
        }
    }

    /// <summary> 手指離開時 </summary>
    void EndTouch(Touch _touch)
    {
        ParticleSystem particle;
        if (touchIndex.TryGetValue(_touch.fingerId, out particle))
        {
            // Emission stops but the object stays active, so particles already emitted live out
            // their lifetime; the slot comes back only through the nowIndex rotation.
            particle.enableEmission = false;
            touchIndex.Remove(_touch.fingerId);
        }
        else
        {
            return;
        }
    }

    public void StartTouchEffects()
    {
        // Only re-enables input handling; pooled objects are reactivated one by one as new touches
        // start them.
        activation = true;
    }

    public void CloseTouchEffects()
    {
        // Update stops handling touches from here on; entries already in touchIndex are left as
        // they are.
        activation = false;
        if (TraipseEffectPool != null)
        {
            for (long i = 0; i < TraipseEffectPool.LongLength; i++)
            {
                TraipseEffectPool[i].gameObject.SetActive(false);
            }
        }
        if (TouchEffectPool != null)
        {
            for (int i = 0; i < TouchEffectPool.Length; i++)
            {
                TouchEffectPool[i].gameObject.SetActive(false);
            }
        }
    }

    #endregion
}
