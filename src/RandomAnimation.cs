/*
 * On start, plays one randomly chosen state from the inspector-set names on this object's Animator
 * base layer, or stops silently if names or Animator are missing.
 */
using System;
using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
    public string[] stateNames;//Inspector窗口中添加了几个状态的名称。因为需要随机从其中选一个，所以要用到数组

    private Animator animator;
    private void Start()
    {
        if (this.stateNames == null)
        {
            return;
        }
        // An empty array would make Range(0, 0) return 0 and index past the end.
        if (this.stateNames.Length == 0)
        {
            return;
        }
        this.animator = base.GetComponent<Animator>();
        if (this.animator == null)
        {
            return;
        }
        // The integer upper bound is exclusive: with three names, num is 0, 1 or 2.
        int num = UnityEngine.Random.Range(0, this.stateNames.Length);//从stateNames中随机一个状态名称
        string str = this.stateNames[num];
        // Layer 0 is the base layer.
        if (this.animator.HasState(0, Animator.StringToHash(str)))//检查名为str的状态是否存在于Animator Controller层中
        {
            this.animator.Play(str);
        }
        else
        {
            Debug.LogError("animation state not found");
        }
    }
}
