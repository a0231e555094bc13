/*
 * Options menu controller. When shown it copies AudioManager volumes into three sliders, then on
 * each FixedUpdate writes the slider values back into the audio sources, and it saves them when
 * Done is pressed. Twitter and cloud-save toggles are shown only when Platform reports support for
 * them. Keys toggle fullscreen and cycle the screen resolution, and a debug-only button switches
 * to a 3D room view that renders the main camera into a texture. OnEnable sets initialized last,
 * so FixedUpdate never pushes slider values before they have been loaded, and a resolution change
 * makes Done reload scene 0.
 */
using UnityEngine;
using System.Collections;
using WelmeRa;

public class Options : MonoBehaviour {
    public AudioManager am;
    public GameObject VolumeControl;

    public UISlider musicSlider;
    public UISlider sfxSlider;
    public UISlider clickSlider;

    public GameObject controllerObj;

    public GameObject twitterObj;
    public UIButton twitterBtn;

    public GameObject cloudObj;
    public UIButton cloudBtn;

    public GameObject visualsButton;

    public GameObject ThreeDeeWorld;
    public GameObject quad;
    public Camera leftEyeCamera;
    public OLDTVScreen filter1;
    public OLDTVTube filter2;
    public RenderTexture renderTexture;

    public GameObject roomPrefab;
    GameObject room;

    /// <summary>
    /// Stays false until OnEnable has filled the sliders, and gates the slider-to-audio copy in
    /// FixedUpdate.
    /// </summary>
    bool initialized;
    /// <summary>
    /// Set by the fullscreen key or ChangeResolution; Done reloads scene 0 while it is true.
    /// </summary>
    public bool bChangedResolutionOptions = false;

    void Awake() {
        StartCoroutine( SliderFix() );

        //Choose to display the twitter option
        twitterObj.SetActive( Platform.HasTwitter() );

        //Choose to display CloudSave option
        cloudObj.SetActive( Platform.HasCloudSaves() );
    }
    /// <summary>
    /// Moves VolumeControl 2000 units up, activates it, waits two frames, calls
    /// Stats.LoadVolume(false) and then puts it back, so the panel is active but out of view during
    /// that time.
    /// </summary>
    IEnumerator SliderFix() {
        Vector3 originalPosition = VolumeControl.transform.position;
        VolumeControl.transform.position += Vector3.up * 2000;

        VolumeControl.SetActive( true );
        yield return null;
        yield return null;

        Stats.LoadVolume( false );

        VolumeControl.transform.position = originalPosition;
    }

    public void OnEnable() {
        VolumeControl.SetActive( true );
        musicSlider.Value = am.musicVolume;
        sfxSlider.Value = am.sfx.volume ;
        clickSlider.Value = am.click.volume;

        if( Platform.HasCloudSaves() && cloudBtn != null ) {
            if( Stats.IgnoreCloudSave ) {
                cloudBtn.Text = "Disabled";
            } else {
                cloudBtn.Text = "Enabled";
            }
        }

        // Outside debug builds the 3D visuals button is hidden, and nothing in this class shows it
        // again.
        if( Debug.isDebugBuild == false ) {
            visualsButton.SetActive( false );
        }
            if( Platform.HasTwitter() && twitterBtn != null ) {
                if( Stats.Twitter ) {
                    twitterBtn.Text = "Enabled";
                } else {
                    twitterBtn.Text = "Disabled";
                }
            }

            initialized = true;
    }

    public void Update() {
        if( Input.GetKeyDown(KeyCode.F) ) {
            //toggles whether the screen is fullScreen
            Screen.fullScreen = !Screen.fullScreen;
            bChangedResolutionOptions = true;
        } else if( Input.GetKeyDown( KeyCode.RightBracket ) ) {
            ChangeResolution( 1 );
        } else if( Input.GetKeyDown( KeyCode.LeftBracket) ) {
            ChangeResolution( -1 );
        }

    }

    /// <summary>
    /// Finds the index of the current resolution (the last match wins), steps by MoveIndex and
    /// wraps around. With 5 entries, index 4 and +1 give 0, and index 0 and -1 give 4. If nothing
    /// matches, currentIndex is -1, so +1 picks entry 0 and -1 picks the last entry.
    /// </summary>
    public void ChangeResolution( int MoveIndex ) {
        int currentIndex = -1;
        for( int i = 0; i < Screen.resolutions.Length; i++ ) {
            if( Screen.resolutions[i].width == Screen.width && Screen.resolutions[i].height == Screen.height ) {
                currentIndex = i;
            }
        }

        int finalIndex = currentIndex + MoveIndex;
        if( finalIndex >= Screen.resolutions.Length ) {
            finalIndex = 0;
        } else if( finalIndex < 0 ) {
            finalIndex = Screen.resolutions.Length - 1;
        }

        Screen.SetResolution( Screen.resolutions[finalIndex].width, Screen.resolutions[finalIndex].height, Screen.fullScreen );

        //set flag for reset upon exiting the options menu
        bChangedResolutionOptions = true;
    }


    void FixedUpdate() {
        // Runs only while the volume panel is active and after OnEnable has finished, so the
        // sliders drive the audio continuously while they are on screen.
        if( VolumeControl.activeSelf && initialized ) {
            AudioSource music = am.music;
            float newVolume = musicSlider.Value;
            am.musicVolume = newVolume;
            music.volume = newVolume;

            am.sfx.volume = sfxSlider.Value;
            am.click.volume = clickSlider.Value;
        }
    }
    public void Controls() {
        GameManager.options.SetActive( false );
        GameManager.controls.SetActive( true );
    }

    public void Done() {
        Stats.SaveVolume( am.music.volume, am.sfx.volume, am.click.volume );
        SaveSystem.Flush( false );

        //Upon closing the menu, if the player changed resolutions or fullscreen or something, reset the project to reload the options with it
        if( bChangedResolutionOptions ) {
            Application.LoadLevel( 0 );
        }

        GameManager.options.SetActive( false );
        // On the title scene closing the options opens nothing else; in any other scene the pause
        // menu returns.
        if( Application.loadedLevelName != "Title" ) {
            GameManager.pauseMenu.SetActive( true );
        }
    }

    public void ToggleTwitter() {
        if( Stats.Twitter ) {
            Stats.Twitter = false;
            twitterBtn.Text = "Disabled";
        } else {
            Stats.Twitter = true;
            twitterBtn.Text = "Enabled";
        }

        Stats.SaveTwitter();
    }

    public void ToggleCloudSaves() {
        if( Stats.IgnoreCloudSave ) {
            Stats.IgnoreCloudSave = false;
            cloudBtn.Text = "Enabled";
        } else {
            Stats.IgnoreCloudSave = true;
            cloudBtn.Text = "Disabled";
        }

        Stats.SaveCloudSaves();
    }

    /// <summary>
    /// ThreeDeeWorld's active state serves as the mode flag. Enabling spawns a new room under it,
    /// sends the main camera to renderTexture and hides the cursor; disabling reverses each step
    /// and destroys that room.
    /// </summary>
    public void ToggleVisuals() {

        if( ThreeDeeWorld.activeInHierarchy ) {
            
            GameManager.b3DMode = false;
            Debug.Log( "Disabling 3D" );
            ThreeDeeWorld.SetActive( false );
            quad.SetActive( false );
            GameManager.MainCamera.targetTexture = null;
            Cursor.visible = true;
            if( room ) {
                Destroy( room );
            }
            
        } else {
            room = (GameObject)Instantiate( roomPrefab, new Vector3( 0, 3224, -2899 ), Quaternion.identity );
            room.transform.parent = ThreeDeeWorld.transform;
            GameManager.b3DMode = true;
            Debug.Log( "Enabling 3D" );
            ThreeDeeWorld.SetActive( true );
            quad.SetActive( true );
            GameManager.MainCamera.targetTexture = renderTexture;
            Cursor.visible = false;
        }
        
    }
}
