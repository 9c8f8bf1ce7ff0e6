using UnityEngine;
using UnityEngine.UI;
public class ValueScript : MonoBehaviour
{

    private float value;
    private Text text;
    private Slider slider;

    // Start is called before the first frame update
    void Start()
    {
        slider = gameObject.GetComponentInParent<Slider>();
        text = gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        value = slider.value;
        text.text = value.ToString();
    }
}
