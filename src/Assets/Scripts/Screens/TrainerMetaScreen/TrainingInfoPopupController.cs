/*
 * Stores the training for the info popup and has the view redraw from it. Init must run before
 * SetData, because it fetches and initialises the view.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class TrainingInfoPopupController : Controller
{
    private TrainingInfoPopupView _view;

    void Start()
    {
    }

    void Update()
    {
    }

    public override View GetView()
    {
        return _view;
    }

    public void SetData(TrainingData trainingData)
    {
        // The property must be set before UpdateView, because the view reads the training back
        // from this controller.
        this.training = trainingData;
        _view.UpdateView();
    }

    public void Init(ApplicationController app)
    {
        base.Init(app);
        _view = GetComponent<TrainingInfoPopupView>();
        _view.Init();
    }

    public void OnClosePopupButtonClick()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public TrainingData training
    {
        get;
        set;
    }
}
