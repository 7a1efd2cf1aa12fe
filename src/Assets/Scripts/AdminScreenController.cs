/*
 * Admin panel actions: the panel shows or hides itself and refreshes fighters, and it sends server
 * requests to generate bots at the level typed into a label or to add styles and trainers. Both
 * requests report their result through Gina's error popup.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class AdminScreenController : MonoBehaviour {

    private  Gina _gina;
    private ConnectionManager _cm;

    public UILabel lvlLabel;


    public AdminScreenController() { }

    public void Awake()
    {
        _gina = Gina.GetInstance();
        _cm = ConnectionManager.GetInstance();

    }

    public void ShowAdminScreen()
    {
        NGUITools.SetActive(this.gameObject, true);
    }

    public void HideAdminScreen()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
    public void RefreshMessagesCenter()
    {
        _gina.UpdateFighters();
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void GenerateBots()
    {
        _cm = ConnectionManager.GetInstance();
        _gina = Gina.GetInstance();
        
        int level;
        // The label text must parse as an int; for example, "12" sends a request for level 12,
        // while "12a" shows an error and sends nothing.
        if (!int.TryParse(lvlLabel.text, out level))
        {
            _gina.showError("Problem my friend: level is not a number", ErrorScreenController.BUTTON_OK, null, null, null);
            return;
        }
        GenerateBotsRequest request = new GenerateBotsRequest(level);
        _cm.RequestAction(request, OnAddTextMessageRequestHandler);
    }

    /// <summary>
    /// Shared by both admin requests; a failure shows the server's message.
    /// </summary>
    public void OnAddTextMessageRequestHandler(ActionRequest action, RequestResponse response)
    {
        if (response.IsOK)
        {
            _gina.showError("Bots Generated", ErrorScreenController.BUTTON_OK, null, null, null);
        }
        else
        {
            _gina.showError("Problem my friend " + response.Msg, ErrorScreenController.BUTTON_OK, null, null, null);
        }
    }

    public void AddTrainersAndTrainings()
    {
        // Uses the connection manager cached in Awake.
        AddStyleAndTrainersRequest request = new AddStyleAndTrainersRequest();
        _cm.RequestAction(request, OnAddTextMessageRequestHandler);

    }
}
