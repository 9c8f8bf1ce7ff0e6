/*
 * Sensitivity slider label. It shows the slider value on Awake, and UpdateSlider copies the value
 * into UserControls.instance.sensSlider before refreshing the label.
 */
using UnityEngine;
using UnityEngine.UI;
public class SensitivityController : MonoBehaviour
{
    [SerializeField] public Slider sensitivitySlider;
    [SerializeField] public Text sensitivitySliderText;
    void Awake()
    {

        sensitivitySliderText.text = "Sensitivity: " + sensitivitySlider.value;
    }
    public void UpdateSlider()
    {   
        UserControls.instance.sensSlider.value = sensitivitySlider.value;
        sensitivitySliderText.text = "Sensitivity: " + sensitivitySlider.value;
    }
}
