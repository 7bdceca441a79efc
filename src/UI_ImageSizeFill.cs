/*
 * Shrinks or grows a UI Image's RectTransform by a ratio of its measured size. Init classifies the
 * anchor preset and records the original sizeDelta. It also works out the real width and height;
 * for stretched anchors it adds sizeDelta to the parent's real size, recursively up the hierarchy.
 * SetImageSize sets sizeDelta to the original minus (1 - rate) times the real size on the chosen
 * axes. It always starts from the values captured in Init, so repeated calls do not compound.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 調整背景大小
/// 如果沒有順利填滿整個iOS螢幕
/// </summary>
[RequireComponent(typeof(Image))]
public class UI_ImageSizeFill : MonoBehaviour {
    /// <summary> 物件錨點 </summary>
    public enum ImageAnchor {
        /// <summary>
        /// Values below 10 are point anchors; GetSizeDelta relies on that threshold to treat
        /// sizeDelta as the real size.
        /// </summary>
        TopLeft = 0,
        TopCenter = 1,
        TopRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        BottomLeft = 6,
        BottomCenter = 7,
        BottomRight = 8,
        /// <summary>
        /// Stretch values start at 11 so they all fall above the threshold. As GetAnchor assigns
        /// them, Left/Center/Right stretch vertically and Top/Middle/Bottom stretch horizontally.
        /// </summary>
        StretchLeft = 11,
        StretchCenter = 12,
        StretchRight = 13,
        StretchTop = 14,
        StretchMiddle = 15,
        StretchBottom = 16,
        AllStretch = 21
    }

    /// <summary> 改變的屬性 </summary>
    public enum ScaleChangeType {

        /// <summary> 只改變水平方向尺寸 </summary>
        Horizontal,

        /// <summary> 只改變垂直方向尺寸 </summary>
        Verticle,

        /// <summary> 同時改變兩軸方向尺寸 </summary>
        All,
    }

    /// <summary> 是否初始化始初始 </summary>
    private bool mIsInit = false;

    /// <summary> Image 物件 </summary>
    private Image mImg;

    /// <summary> 錨點 </summary>
    private ImageAnchor mAnchor = ImageAnchor.MiddleCenter;

    /// <summary> 實際尺寸 </summary>
    private Vector2 mRealSize = Vector2.zero;

    /// <summary> 原尺寸 </summary>
    private Vector2 mSizeDelta = Vector2.zero;

    /// <summary> 調整大小屬性 </summary>
    public ScaleChangeType ScaleChange;

    /// <summary> 目前比例 </summary>
    private float mRate = 1;


    /// <summary> 初始化 </summary>
    [ContextMenu("Init")]
    public void Init() {
        // Keeps an Image already supplied to SetImageSize and only falls back to this object's own
        // component when none was given.
        if (mImg == null) {
            mImg = gameObject.GetComponent<Image>();
        }
        if (mImg == null) {
            Debug.LogError("並沒有IMAGE 物件請檢察~!!");
            // mIsInit stays false, so the next SetImageSize call tries Init again.
            return;
        }
        mAnchor = GetAnchor(mImg.GetComponent<RectTransform>());
        mRealSize = GetSizeDelta(mAnchor, mImg.rectTransform);
        mSizeDelta = mImg.rectTransform.sizeDelta;
        mIsInit = true;
    }

    #region 取尺寸

    /// <summary>
    /// 取得實際長寬 (考量到自動排版)
    /// </summary>
    /// <param name="iAnchor"> 錨點 </param>
    /// <param name="iRectT"> RectTransform </param>
    /// <returns> 實際長寬 </returns>
    private Vector2 GetSizeDelta(ImageAnchor iAnchor, RectTransform iRectT) {
        if (iRectT == null) {
            return Vector2.zero;
        }
        // 目前尺寸
        Vector2 mCurrentSize = Vector2.zero;
        if ((int)iAnchor < 10) {
            mCurrentSize = iRectT.sizeDelta;
        }
        else {
            Vector2 mSizeDelta = iRectT.sizeDelta;
            if (iRectT.parent == null) {
                mCurrentSize = mSizeDelta;
            } else {

                // 母物件長寬
                ImageAnchor mParentAnchor = ImageAnchor.MiddleCenter;
                // A parent without a RectTransform yields null. GetAnchor logs it and the
                // recursive call returns a zero size, leaving just the child's own sizeDelta.
                RectTransform mParentRect = iRectT.parent.GetComponent<RectTransform>();
                Vector2 mParentSizeDelta = Vector2.zero;
                mParentAnchor = GetAnchor(mParentRect);
                mParentSizeDelta = GetSizeDelta(mParentAnchor, mParentRect);
                // Horizontal stretch: width is the parent's real width plus sizeDelta.x, and
                // height is sizeDelta.y as-is. For example, a parent 800 wide and sizeDelta.x of
                // -40 give a width of 760.
                if (iAnchor == ImageAnchor.StretchBottom || iAnchor == ImageAnchor.StretchMiddle || iAnchor == ImageAnchor.StretchTop) {
                    mCurrentSize = new Vector2(mParentSizeDelta.x + mSizeDelta.x, mSizeDelta.y);
                } else if (iAnchor == ImageAnchor.StretchLeft || iAnchor == ImageAnchor.StretchCenter || iAnchor == ImageAnchor.StretchRight) {
                    mCurrentSize = new Vector2(mSizeDelta.x, mParentSizeDelta.y + mSizeDelta.y);
                } else {
                    // AllStretch adds both offsets, so a parent of 1000×600 with sizeDelta (0,0)
                    // gives 1000×600.
                    mCurrentSize = new Vector2(mParentSizeDelta.x + mSizeDelta.x, mParentSizeDelta.y + mSizeDelta.y);
                }
            }
        }
        return mCurrentSize;
    }

    #endregion

    #region 尺寸调整

    /// <summary>
    /// 调整背景尺寸
    /// </summary>
    /// <param name="iRate"> 现有比例(1 为原始尺寸) </param>
    /// <param name="iImage"> IMAGE 物件/不传参数默认在这个物件身上GetComponent</param>
    public void SetImageSize(float iRate, Image iImage = null) {

        // 判斷image 是否正確
        if (iImage != null) {
            mImg = iImage;
        }

        // 初始化
        if (!mIsInit) {
            // Init runs only once, so mRealSize and mSizeDelta keep the values measured at that
            // first call.
            Init();
        }

        if (mImg == null) {
            return;
        }

        // 只有不同的情况下才会改变
        if (mRate != iRate) {

            // 记录储存
            mRate = iRate;

            // 现有尺寸
            Vector2 mSizeChanged = Vector2.zero;

            // 调整
            if (ScaleChange == ScaleChangeType.Horizontal) {
                // Example: real width 1000, original sizeDelta.x 1000 and rate 0.8 give 1000 - 0.2
                // × 1000 = 800. For a full stretch with sizeDelta.x 0, the result of -200 also
                // makes the image 800 wide.
                mSizeChanged = new Vector2(mSizeDelta.x - (1 - mRate) * mRealSize.x, mSizeDelta.y);
            } else if (ScaleChange == ScaleChangeType.Verticle) {
                mSizeChanged = new Vector2(mSizeDelta.x, mSizeDelta.y - (1 - mRate) * mRealSize.y);
            } else {
                mSizeChanged = new Vector2(mSizeDelta.x - (1 - mRate) * mRealSize.x, mSizeDelta.y - (1 - mRate) * mRealSize.y);
            }

            // This write is skipped when iRate equals the stored rate; since mRate starts at 1, a
            // first call with 1 leaves the size untouched.
            mImg.rectTransform.sizeDelta = mSizeChanged;
        }
    }

    #endregion

    #region 取物件狀態

    /// <summary>
    /// 取得Image 錨點目前状态
    /// </summary>
    /// <param name="iRectT"> RectTransform </param>
    /// <returns></returns>
    private ImageAnchor GetAnchor(RectTransform iRectT) {
        if (iRectT == null) {
            Debug.LogError("Image為空~!! 請檢察~!!");
            return ImageAnchor.MiddleCenter;
        }

        // 非延展
        if (iRectT.anchorMin == iRectT.anchorMax) {
            // Anchors are matched by exact float equality with 0, 0.5 and 1; any other point
            // anchor falls through to MiddleCenter.
            if (iRectT.anchorMin.x == 0 && iRectT.anchorMin.y == 1) {
                return ImageAnchor.TopLeft;
            }
            if (iRectT.anchorMin.x == 0.5f && iRectT.anchorMin.y == 1) {
                return ImageAnchor.TopCenter;
            }
            if (iRectT.anchorMin.x == 1 && iRectT.anchorMin.y == 1) {
                return ImageAnchor.TopRight;
            }
            if (iRectT.anchorMin.x == 0 && iRectT.anchorMin.y == 0.5f) {
                return ImageAnchor.MiddleLeft;
            }
            if (iRectT.anchorMin.x == 0.5f && iRectT.anchorMin.y == 0.5f) {
                return ImageAnchor.MiddleCenter;
            }
            if (iRectT.anchorMin.x == 1 && iRectT.anchorMin.y == 0.5f) {
                return ImageAnchor.MiddleRight;
            }
            if (iRectT.anchorMin.x == 0 && iRectT.anchorMin.y == 0) {
                return ImageAnchor.BottomLeft;
            }
            if (iRectT.anchorMin.x == 0.5f && iRectT.anchorMin.y == 0) {
                return ImageAnchor.BottomCenter;
            }
            if (iRectT.anchorMin.x == 1 && iRectT.anchorMin.y == 0) {
                return ImageAnchor.BottomRight;
            }
            return ImageAnchor.MiddleCenter;
        }

        // 全延展
        if (iRectT.anchorMin.x == 0 && iRectT.anchorMin.y == 0 && iRectT.anchorMax.x == 1 && iRectT.anchorMax.y == 1) {
            return ImageAnchor.AllStretch;
        }

        // 部分延展
        if (iRectT.anchorMin.x == iRectT.anchorMax.x) {
            // Equal x anchors with differing y mean a vertical stretch, classified by the shared x
            // value.
            if (iRectT.anchorMin.x == 0) {
                return ImageAnchor.StretchLeft;
            }
            if (iRectT.anchorMin.x == 0.5f) {
                return ImageAnchor.StretchCenter;
            }
            if (iRectT.anchorMin.x == 1) {
                return ImageAnchor.StretchRight;
            }
            return ImageAnchor.MiddleCenter;
        }
        if (iRectT.anchorMin.y == iRectT.anchorMax.y) {
            // Equal y anchors mean a horizontal stretch, classified by the shared y value.
            if (iRectT.anchorMin.y == 0) {
                return ImageAnchor.StretchBottom;
            }
            if (iRectT.anchorMin.y == 0.5f) {
                return ImageAnchor.StretchMiddle;
            }
            if (iRectT.anchorMin.y == 1) {
                return ImageAnchor.StretchTop;
            }
            return ImageAnchor.MiddleCenter;
        }
        // Reached when both axes stretch but not over the whole 0–1 range, for example 0.1 to 0.9.
        // MiddleCenter then makes GetSizeDelta treat sizeDelta as the real size.
        return ImageAnchor.MiddleCenter;
    }

    #endregion
}
