using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SWS.splineMove))]

public class TrainController : MonoBehaviour
{

    private SWS.splineMove splineMoveObj;
    public Slider TrainSpeedSlider;
    public Text TrainSpeedText;
    private float TrainSpeed;
    bool oneTime;
    private AudioSource TrainEngineSource;
    public float SelectedTrainSpeed;

    void SliderValue()
    {
        // The engine sound follows the slider, in either direction.
        TrainEngineSource.volume = Mathf.Abs(TrainSpeedSlider.value);

        // The slider value is scaled by 30: a value of 0.5 gives speed 15.
        TrainSpeed = TrainSpeedSlider.value * 30;

        splineMoveObj.ChangeSpeed(TrainSpeed);

        // Abs keeps the readout positive when the speed is negative.
        TrainSpeedText.text = (Mathf.Abs(Mathf.Round(TrainSpeed)).ToString());
    }

    void OnEnable()
    {
        splineMoveObj = gameObject.GetComponent<SWS.splineMove>();
        splineMoveObj.moveToPath = true;
    }


    // Start is called before the first frame update
    void Start()
    {
        TrainEngineSource = gameObject.GetComponent<AudioSource>();
        TrainSpeedSlider.onValueChanged.AddListener((value) => { splineMoveObj.speed = TrainSpeed; splineMoveObj.onStart = true; });
    }

    // Update is called once per frame
    void Update()
    {

        SliderValue();

    }

}
