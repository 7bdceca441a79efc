/*
 * Drives a UI fill bar by keeping a fill value clamped to the range 0 to 1. Whenever that value
 * changes, it is written to the Image on the first child of this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarFillAmountTool : MonoBehaviour
{
    private float m_barFillAmount = 0f;

    public float p_BarFillAmount
    {
        get
        {
            return m_barFillAmount;
        }
        set
        {
            // Clamps the incoming value, so 1.5 is stored as 1 and -0.2 is stored as 0.
            float _setValue = 0f;
            if (value > 1)
            {
                _setValue = 1;
            }
            else if (value < 0)
            {
                _setValue = 0;
            }
            else
            {
                _setValue = value;
            }
            // Only a real change refreshes the Image; assigning the same clamped value again does
            // nothing.
            if (m_barFillAmount != _setValue)
            {
                m_barFillAmount = _setValue;
                CheckBarProgress();
            }
        }
    }

    public void CheckBarProgress()
    {
        // The bar Image must sit on child index 0, and it only receives the value in play mode;
        // outside play mode nothing is written.
        Transform barzerChilder = base.gameObject.transform.GetChild(0);

        if (Application.isPlaying)
        {
            if (barzerChilder.GetComponent<Image>() != null)
            {
                if (barzerChilder.GetComponent<Image>().type != Image.Type.Filled)
                {
                    // Only a Filled Image uses fillAmount, so any other image type is reported as
                    // a setup error and left unchanged.
                    Debug.LogError("Bar條的設定錯誤::Bar條上方的Image元件的Image Type需要設定為Filled");
                }
                else
                {
                    barzerChilder.GetComponent<Image>().fillAmount = m_barFillAmount;
                }
            }
        }
    }
}
