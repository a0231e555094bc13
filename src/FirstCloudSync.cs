/*
 * Loading overlay shown at startup while a cloud save is pulled. Update animates a label with
 * cycling dots until CoreStuff reports the game ready, then hides the overlay. A set time after
 * loading finishes, a skip prompt appears, and a button press can then force the cloud pull to
 * stop.
 */
using UnityEngine;

public class FirstCloudSync : MonoBehaviour
{
    #region Private Members
    private const float TIMEOUT_TIME = 15.0f;
	private const int MAX_ELLIPSES = 3;
	#endregion

	#region Public Members
	public SpriteText loadText;
	public GameObject skipText;

	private float startTime;
	private float ellipsesTimer;
	private int ellipsesCount = 1;
	#endregion

	#region Public Methods
	private void Awake()
	{
		// Shown only on the initializer scene when the platform has cloud saves that aren't
		// ignored; otherwise the object switches itself off.
		if ( Platform.HasCloudSaves() && Stats.IgnoreCloudSave == false && Application.loadedLevelName == "GameIntializer" )
		{
			loadText.gameObject.SetActive( true );
		}
		else
		{
			gameObject.SetActive( false );
		}
	}

	private void Update()
	{
        if (Debug.isDebugBuild == true && Input.GetKeyDown(KeyCode.RightShift))
        {
            Platform.ForceStopCloudPull();
            gameObject.SetActive(false);
        }

		if ( CoreStuff.Instance.GameReady == false)
		{
			//check if the cloudsave has finished
            if (CoreStuff.Instance.GameLoaded == false)
			{
                startTime = GameManager.GameTime;
			}
            if (!skipText.activeInHierarchy && CoreStuff.Instance.GameLoaded == true && startTime + TIMEOUT_TIME < GameManager.GameTime)
			{
                skipText.SetActive(true);
			}

            if (loadText.gameObject.activeInHierarchy)
            {
                if (CoreStuff.Instance.GameLoaded == true && skipText.activeInHierarchy)
                {
                    loadText.Text = "Syncing Cloud Save";
                }
                else
                {
                    loadText.Text = "Loading";
                }
                for (int i = 0; i < ellipsesCount; i++)
                {
                    loadText.Text += ".";
                }
                // Pads with spaces so that dots plus spaces always make three characters.
                for (int i = 0; i < MAX_ELLIPSES - ellipsesCount; i++)
                {
                    loadText.Text += " ";
                }

                ellipsesTimer += Time.deltaTime;
                if (ellipsesTimer >= 0.25f)
                {
                    // Cycles 1, 2, 3, 1: from 3, (3+1)%4 is 0, which is clamped to 1.
                    ellipsesCount = Mathf.Clamp(((ellipsesCount + 1) % 4), 1, 3);
                    ellipsesTimer = 0;
                }
            }
			if( ControllerProfiles.getInstance().GetAnyButtonDown(0) == true)
			{
				Skip();
			}
		}
		else
		{
			loadText.gameObject.SetActive( false );
			gameObject.SetActive( false );
		}
	}

	public void Skip()
	{
		// Skip works only 0.75 s after the prompt could first appear, which is 15.75 s after
		// loading finished.
		if ( skipText.activeInHierarchy == true && startTime + TIMEOUT_TIME + 0.75f < GameManager.GameTime)
		{
			Platform.ForceStopCloudPull();
			gameObject.SetActive( false );
		}
	}
	#endregion
}
