/*
 * Adapts a camera to the screen's aspect ratio by linear interpolation between setpoints defined
 * for three reference ratios: 1024x768, 1136x640 and 2960x1440. Awake fills unset (-1) position
 * and scale setpoints from the current transform and computes the three ratios. InitCamera then
 * picks the pair of ratios that brackets the screen, and SetCameraFov interpolates the field of
 * view or orthographic size, local X, local Y and X scale, applying only the enabled ones. The fit
 * is computed in Awake only, including in edit mode.
 */
using UnityEngine;


[ExecuteInEditMode]
public class UI_AutoCameraFov : MonoBehaviour
{

    /// <summary>
    /// Taken from this GameObject in InitCamera if not already assigned.
    /// </summary>
    private Camera TargetCamera;


    public bool enableControlCameraX = false;

    public bool enableControlCameraY = false;

    public bool ControlScalexX = false;

    /// <summary>
    /// -1 means unset; ReSetCameraXY replaces it with the current local X when enableControlCameraX
    /// is on.
    /// </summary>
    public float CameraX_2960X1440 = -1;

    public float CameraX_1136X640 = -1;

    public float CameraX_1024X768 = -1;

    public float CameraY_2960X1440 = -1;

    public float CameraY_1136X640 = -1;

    public float CameraY_1024X768 = -1;

    public float ScaleX_2960X1440 = -1;

    public float ScaleX_1136X640 = -1;

    public float ScaleX_1024X768 = -1;

    public bool ControlFov = true; //是否調整視野

    public float Resolution_2960X1440 = 48; //視野範圍調整v

    public float Resolution_1136X640 = 51; //視野範圍調整1136

    public float Resolution_1024X768 = 62; //視野範圍調整1024   

    
    //9:16
    float mResolution_2960X1440;

    //16:9
    float mResolution_1136X640;

    //3:4
    float mResolution_1024X768;


    //9:16
    float mResolution_2960X1440_Rate = 1f;

    //16:9
    float mResolution_1136X640_Rate = 1f;

    //3:4
    float mResolution_1024X768_Rate = 1f;

    //當前螢幕比例
    float mNowScreenRate = 1f;


    void Awake()
    {
        // Runs before InitCamera so the interpolation sees filled setpoints rather than -1.
        ReSetCameraXY();
        
        // About 2.056, 1.775 and 1.333; these must be set before InitCamera compares the screen
        // ratio against them, since they start at 1.
        mResolution_2960X1440_Rate = (float)2960 / 1440;
        mResolution_1136X640_Rate = (float)1136 / 640;
        mResolution_1024X768_Rate = (float)1024 / 768;

        InitCamera();
    }



    private void ReSetCameraXY()
    {
        if (enableControlCameraX == true)
        {
            // Every unset setpoint takes the same current value, so with all three unset, the
            // interpolation leaves X where it already is.
            if (CameraX_2960X1440 == -1)        CameraX_2960X1440 = this.transform.localPosition.x;
            if (CameraX_1136X640 == -1)         CameraX_1136X640 = this.transform.localPosition.x;
            if (CameraX_1024X768 == -1)         CameraX_1024X768 = this.transform.localPosition.x;
        }

        if (enableControlCameraY == true)
        {
            if (CameraY_2960X1440 == -1)        CameraY_2960X1440 = this.transform.localPosition.y;
            if (CameraY_1136X640 == -1)         CameraY_1136X640 = this.transform.localPosition.y;
            if (CameraY_1024X768 == -1)         CameraY_1024X768 = this.transform.localPosition.y;
        }

        if (ControlScalexX == true )
        {
            if (ScaleX_2960X1440 == -1)         ScaleX_2960X1440 = this.transform.localScale.x;
            if (ScaleX_1136X640 == -1)          ScaleX_1136X640 = this.transform.localScale.x;
            if (ScaleX_1024X768 == -1)          ScaleX_1024X768 = this.transform.localScale.x;
        }
    }

    /// <summary>
    /// 初始化鏡頭
    /// </summary>
    private void InitCamera()
    {
        if (TargetCamera == null)
        {
            // Without a Camera on this GameObject this stays null.
            TargetCamera = this.gameObject.GetComponent<Camera>();
        }

        //計算當前螢幕的高寬比例
        mNowScreenRate = ((float)Screen.width / (float)Screen.height);

        //如果小等於3:4則以3:4為標準
        if(mNowScreenRate <= mResolution_1024X768_Rate || (mNowScreenRate > mResolution_1024X768_Rate && mNowScreenRate < mResolution_1136X640_Rate) )
        {
            // The condition reduces to a ratio below 1136/640, so screens up to 1.775 interpolate
            // between the 1024x768 and 1136x640 setpoints; ratios under 4:3 extrapolate beyond the
            // 1024x768 values.
            SetCameraFov(mResolution_1024X768_Rate, 
                mResolution_1136X640_Rate, 
                Resolution_1024X768, 
                Resolution_1136X640,
                CameraX_1024X768,
                CameraX_1136X640,
                CameraY_1024X768,
                CameraY_1136X640,
                ScaleX_1024X768,
                ScaleX_1136X640);
        }
        else//大於3:4
        {
            // Ratios of 1.775 and above use the 1136x640 to 2960x1440 pair. For example, 1920x1080
            // (1.7778) gives t ≈ 0.0099 and, with the default setpoints 51 and 48, a FOV near
            // 50.97; ratios wider than 2960x1440 extrapolate.
            SetCameraFov(mResolution_1136X640_Rate, 
                        mResolution_2960X1440_Rate, 
                        Resolution_1136X640, 
                        Resolution_2960X1440,
                        CameraX_1136X640,
                        CameraX_2960X1440,
                        CameraY_1136X640,
                        CameraY_2960X1440,
                        ScaleX_1136X640,
                        ScaleX_2960X1440);
        }

    }


    /// <summary>
    /// 調整正交攝影機大小
    /// </summary>
    /// <param name="iMinRate">最小的螢幕比例</param>
    /// <param name="iMaxRate">最大的螢幕比例</param>
    /// <param name="iMinFov">最小值的視野大小</param>
    /// <param name="iMaxFov">最大值的視野大小</param>
    private void SetCameraFov(float iMinRate, float iMaxRate, float iMinFov, float iMaxFov,
                             float iMinCameraX, float iMaxCameraX,
                             float iMinCameraY, float iMaxCameraY,
                             float iMinScaleX, float iMaxScaleX)
    {

        float _MaxFov = iMaxFov;
        float _MinFov = iMinFov;

        float _MaxCameraX = iMaxCameraX;
        float _MinCameraX = iMinCameraX;

        float _MaxCameraY = iMaxCameraY;
        float _MinCameraY = iMinCameraY;

        float _MaxScaleX = iMaxScaleX;
        float _MinScaleX = iMinScaleX;


        float _NewFov = 0f;
        float _NewCameraX = 0f;
        float _NewCameraY = 0f;
        float _NewScaleX = 0f;

        // Equal FOV setpoints skip interpolation for all four outputs, so X, Y and scale take the
        // lower-ratio values even when their own setpoints differ.
        if ( _MaxFov != _MinFov)
        {
            // t = (ratio - iMinRate) / (iMaxRate - iMinRate), unclamped, and each output is min +
            // t * (max - min). For example, 2048x1536 gives t = 0 and the 1024x768 FOV of 62.
            _NewFov = ((((mNowScreenRate - iMinRate) / (iMaxRate - iMinRate)) * (_MaxFov - _MinFov)) + _MinFov);
            _NewCameraX = (((mNowScreenRate - iMinRate) / (iMaxRate - iMinRate)) * (iMaxCameraX - iMinCameraX)) + iMinCameraX;
            _NewCameraY = (((mNowScreenRate - iMinRate) / (iMaxRate - iMinRate)) * (iMaxCameraY - iMinCameraY)) + iMinCameraY;
            _NewScaleX = (((mNowScreenRate - iMinRate) / (iMaxRate - iMinRate)) * (iMaxScaleX - iMinScaleX)) + iMinScaleX;
        }
        else
        {
            _NewFov = _MinFov;
            _NewCameraX = _MinCameraX;
            _NewCameraY = _MinCameraY;
            _NewScaleX = _MinScaleX;
        }

        // With ControlFov off, the camera is never touched and TargetCamera is not read.
        if (ControlFov == true)
        {
            if (TargetCamera.orthographic == true)               //如果是正交則調整視野大小 
            {
                // Abs keeps a negative extrapolated result from being applied as a negative size
                // or angle.
                TargetCamera.orthographicSize = Mathf.Abs(_NewFov);
            }
            else
            {
                TargetCamera.fieldOfView = Mathf.Abs(_NewFov);
            }
        }

        if (enableControlCameraX == true) 
        {
            // X and Y are written separately, each keeping the other components of the current
            // position.
            this.transform.localPosition = new Vector3(_NewCameraX, this.transform.localPosition.y, this.transform.localPosition.z);
        }
        if(enableControlCameraY == true)
        {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, _NewCameraY, this.transform.localPosition.z);
        }

        if (ControlScalexX == true)
        {
            // Only the X scale changes; Y and Z keep their current values.
            this.transform.localScale = new Vector3(_NewScaleX, this.transform.localScale.y, this.transform.localScale.z);
        }

    }

}
