using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of area maps of a region on the stage screen: it loads the region's background and its
/// area maps, lays the maps on one sliding path (the map at the path's middle is the current
/// area), moves them one area left or right on the arrow buttons or as the player drags them
/// (MapPathMove), and tells the view which area is current. Locked areas are shown dark.
/// </summary>
public class MapPathMoveManager : MonoBehaviour
{
    /// <summary>How far apart two neighbouring maps stand on the path (in path percent).</summary>
    private const float mStep = 0.25f;
    private const float mCenter = 0.5f;
    private const float mBackSpeed = 5f;

    private static readonly List<Vector3> mPathNodes = new List<Vector3>() { new Vector3(-2400f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(2400f, 0f, 0f) };
    private static readonly List<Vector3> mShaderNodes = new List<Vector3>() { new Vector3(0f, 1f, 1f), new Vector3(0f, 0f, 1f), new Vector3(0f, 1f, 1f) };

    public List<GameObject> AreaMapGo = new List<GameObject>();
    private List<MapPathMove> mMoves = new List<MapPathMove>();
    private GameObject mBackground;
    private int mNowIndex = 0;
    private Action<int> mIndexCallBack;
    private Action<int> mClickIndexCallBack;
    private bool mEnableDrage = true;
    private float mOverShoot = 0f;

    public bool enableDrage
    {
        get { return mEnableDrage; }
        set
        {
            mEnableDrage = value;
            foreach (MapPathMove _move in mMoves)
            {
                if (_move != null) _move.enableDrage = value;
            }
        }
    }

    public void SetMapIndexCallBack(Action<int> iCallBack)
    {
        mIndexCallBack = iCallBack;
    }

    public void SetMapClick_IndexCallBack(Action<int> iCallBack)
    {
        mClickIndexCallBack = iCallBack;
    }

    /// <summary>
    /// Loads the background and the area maps (in area order; iNeedDark marks the locked ones) with
    /// area iIndex in the middle, then calls back with the background.
    /// </summary>
    public void LoadSixMapAndLoadBG(int iIndex, string iBgAssetID, List<string> iMapAssetIDs, List<bool> iNeedDark, Action<GameObject> iCallBack)
    {
        ClearMaps();
        mNowIndex = Mathf.Clamp(iIndex, 0, Mathf.Max(0, iMapAssetIDs.Count - 1));
        int _loading = iMapAssetIDs.Count + 1;
        Action _oneDone = () =>
        {
            _loading--;
            if (_loading == 0)
            {
                LayMaps(iNeedDark);
                if (iCallBack != null) iCallBack(mBackground);
            }
        };

        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iBgAssetID, _bg =>
        {
            mBackground = _bg;
            if (_bg != null)
            {
                _bg.transform.SetParent(transform, false);
            }
            _oneDone();
        }, true);

        for (int i = 0; i < iMapAssetIDs.Count; i++)
        {
            AreaMapGo.Add(null);
            int _index = i;
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iMapAssetIDs[i], _map =>
            {
                if (_map != null)
                {
                    _map.transform.SetParent(transform, false);
                    AreaMapGo[_index] = _map;
                }
                _oneDone();
            }, true);
        }
    }

    private void ClearMaps()
    {
        foreach (GameObject _map in AreaMapGo)
        {
            if (_map != null) Destroy(_map);
        }
        AreaMapGo.Clear();
        mMoves.Clear();
        if (mBackground != null) Destroy(mBackground);
        mBackground = null;
    }

    private void LayMaps(List<bool> iNeedDark)
    {
        int _count = AreaMapGo.Count;
        for (int i = 0; i < _count; i++)
        {
            GameObject _map = AreaMapGo[i];
            if (_map == null)
            {
                mMoves.Add(null);
                continue;
            }
            MapPathMove _move = _map.GetComponent<MapPathMove>();
            if (_move == null) _move = _map.AddComponent<MapPathMove>();
            _move.parent = this;
            _move.enableDrage = mEnableDrage;
            // The row stops when the first or the last map reaches the middle.
            float _max = mCenter + i * mStep;
            float _min = mCenter - (_count - 1 - i) * mStep;
            bool _isLock = iNeedDark != null && i < iNeedDark.Count && iNeedDark[i];
            _move.Set(mPathNodes, mShaderNodes, mCenter + (i - mNowIndex) * mStep, _min, _max, _isLock);
            mMoves.Add(_move);
        }
    }

    /// <summary>The left arrow: the area before the current one comes to the middle.</summary>
    public void ClickLeftBtnEvent()
    {
        MoveTo(mNowIndex - 1);
    }

    /// <summary>The right arrow: the next area comes to the middle.</summary>
    public void OnClickRightBtnEvent()
    {
        MoveTo(mNowIndex + 1);
    }

    private void MoveTo(int iIndex)
    {
        if (iIndex < 0 || iIndex >= AreaMapGo.Count || iIndex == mNowIndex) return;
        float _shift = (mNowIndex - iIndex) * mStep;
        foreach (MapPathMove _move in mMoves)
        {
            if (_move != null)
            {
                _move.PositionPercent = Mathf.Clamp(_move.PositionPercent + _shift, _move.MinPositionPercent, _move.MaxPositionPercent);
            }
        }
        SetIndex(iIndex);
    }

    private void SetIndex(int iIndex)
    {
        if (iIndex == mNowIndex) return;
        mNowIndex = iIndex;
        if (mIndexCallBack != null) mIndexCallBack(mNowIndex);
    }

    /// <summary>
    /// A drag went past the first or the last area: the whole row gives a little (the overshoot in
    /// path percent) and springs back.
    /// </summary>
    public void ScreenLimit_ContentRootMove(float iOverShoot)
    {
        mOverShoot = Mathf.Clamp(mOverShoot + iOverShoot, -mStep, mStep);
    }

    private void Update()
    {
        // The current area is the map nearest the middle of the path.
        int _nearest = mNowIndex;
        float _best = float.MaxValue;
        for (int i = 0; i < mMoves.Count; i++)
        {
            if (mMoves[i] == null) continue;
            float _dist = Mathf.Abs(mMoves[i].PositionPercent - mCenter);
            if (_dist < _best)
            {
                _best = _dist;
                _nearest = i;
            }
        }
        SetIndex(_nearest);

        if (mOverShoot != 0f)
        {
            float _back = mBackSpeed * mStep * Time.deltaTime;
            mOverShoot = Mathf.Abs(mOverShoot) <= _back ? 0f : mOverShoot - (mOverShoot > 0f ? _back : -_back);
            transform.localPosition = new Vector3(mOverShoot * mPathNodes[2].x, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
