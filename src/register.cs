/*
 * Shows the game activation screen and talks to the activation web endpoints. OnGUI draws one
 * panel, chosen by the integer status field. The coroutines validateSerial and
 * validateRegistration post the serial, gameID and a machine identifier, then set status, message
 * and validatingtext from the reply. On success they write userid and iWoz to PlayerPrefs, set
 * GameManager.DEMO to false and start restartGame, which clears persistent objects and loads the
 * setup scene. The drawing code and the coroutines share these fields, and validating swaps the
 * buttons for a progress label while a request is running.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class register : MonoBehaviour
{
    public GUISkin mySkin;
    /// <summary>
    /// Sent as txtGameId by both requests, so the server knows which game the serial is checked
    /// against.
    /// </summary>
    int gameID = 2;
    string first_name = string.Empty;
    string last_name = string.Empty;
    string email = string.Empty;
	string password = string.Empty;
	string nickname = string.Empty;
    string serial = string.Empty;
	string licensename = string.Empty;
    /// <summary>
    /// Chooses the panel OnGUI draws: 0 serial entry, 1 invalid, 2 spare license with nickname
    /// entry, 3 full registration form, 4 no free licenses, 5 blacklisted, 99 connection or
    /// mismatch problem, 101 thanks. Apart from 99, which the coroutines set directly, values come
    /// from a one-character server reply parsed as an integer.
    /// </summary>
    int status = 0;
    /// <summary>
    /// Reaching 5 hides the serial field and Validate button and leaves only Quit. Each Validate
    /// click adds one. A one-character reply parsed below 2 or above 98 adds another.
    /// </summary>
    int num_tries = 0;
    string message = string.Empty;
    /// <summary>
    /// True while a request coroutine runs. OnGUI then shows validatingtext instead of the buttons
    /// on the entry panel.
    /// </summary>
    bool validating = false;
    string validatingtext = string.Empty;

    public void Awake()
    {
        validating            = false;
        // Clearing both keys makes the coroutines' HasKey wait loops pass only after this session
        // writes fresh values.
        PlayerPrefs.DeleteKey("userid");
        PlayerPrefs.DeleteKey("iWoz");
    }

    public void OnGUI()
    {
        register mySelf = this;
        // The skin must provide the named styles used below, such as "window", "labelC",
        // "messagelbl" and "labelSmall".
        GUI.skin = mySkin;
        if (status == 0) { // default
            // The 400x360 area is centred by subtracting half its size from the screen centre. On
            // a 1280x720 screen it starts at x 440, y 180.
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 180, 400, 360), "Register Your Game", "window");
            GUILayout.BeginVertical();
            GUILayout.Space(10);
            GUILayout.Label("Thank you for purchasing StuntMANIA!" , "labelC");
            GUILayout.Space(10);
            GUILayout.Label("To play this game, you will be required to activate it. This only happens the first time you try to play it on your computer.", "labelC");
            GUILayout.Space(5);
            GUILayout.Label("Please ensure you are not behind a password protected proxy server or firewall and that you don't have any internet blocking programs running.", "labelC");
            GUILayout.Space(5);
            GUILayout.Label("Please type in or copy & paste the serial number you received when you purchased this game in the box below.", "labelC");
            GUILayout.Space(10);   
            if(num_tries < 5) {
                GUILayout.BeginVertical("box");
                    GUILayout.BeginHorizontal();
                        GUILayout.Label("Serial Number");
                        // The 32-character limit matches the exact length the Validate button
                        // requires.
                        serial = GUILayout.TextField(serial, 32, GUILayout.Width(260), GUILayout.Height(25));
                        // GUI.changed is true once any control changed during this pass, so spaces
                        // are removed as soon as text is typed or pasted in.
                        if(GUI.changed) {
                            serial = serial.Replace(" ", string.Empty);
                        }
                    GUILayout.EndHorizontal();
                GUILayout.EndVertical();
            }
            GUILayout.FlexibleSpace();
            GUILayout.Label(message, "messagelbl");
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                if (num_tries < 5) {
                    if(!validating) {
                        if (GUILayout.Button("Validate Serial Number", GUILayout.Width(170), GUILayout.Height(30))) {
                            // The counter rises before the input checks, so an empty or
                            // wrong-length entry also uses up one of the five tries.
                            num_tries++;
                            message = string.Empty;
                            serial = serial.Replace(" ", string.Empty); // just to make sure!
                            bool run = true;
                            // Empty input is checked first, then the exact length. For example, a
                            // 31-character serial gives the length message and no request.
                            if(serial.Length == 0) {
                                message = "Please enter your Serial Number!";
                                run = false;
                            } else if(serial.Length != 32) {
                                message = "Your Serial Number should be exactly 32 characters!\nIf copying & pasting, please make sure there are NO spaces.";
                                run = false;
                            }
                            if(run) {
                                // StartCoroutine runs validateSerial up to its first yield at
                                // once, so validating is already true and the buttons are gone on
                                // the next pass.
                                StartCoroutine(validateSerial());
                            }
                        }
                        if (GUILayout.Button("I don't have a serial", GUILayout.Width(140), GUILayout.Height(30))) {
                            GameManager.instance.playMenuSound("Normal");
                            message = "A web browser was launched showing the StuntMANIA game page.\nClick on the BUY NOW button.\nOnce you have purchased your game you will be emailed a serial number.\nEnter that serial number here.";
                            Application.OpenURL("http://games.vendor.example/stuntmania.aspx");
                        }
                        // Returns to the "_Demo" scene without activating.
                        if (GUILayout.Button("Back", GUILayout.Width(60), GUILayout.Height(30))) {
                            GameManager.instance.playMenuSound("Normal");
                            Application.LoadLevel("_Demo");
                        }
                    } else {
                        GUILayout.Label(validatingtext);
                    }
                } else {
                    // Set again on every pass while the attempt limit is reached, replacing any
                    // earlier message.
                    message = "Sorry, you have run out of attempts!\nPlease quit and restart this game to try again.";	
                    if (GUILayout.Button("Quit", GUILayout.Width(100), GUILayout.Height(30))) {
                        Application.Quit();
                    }
                }
                GUILayout.FlexibleSpace(); 
            GUILayout.EndHorizontal();
            GUILayout.Space(10);
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
        else if (status == 1) { // invalid
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 300), "Authentication Problem!", "window");
            GUILayout.BeginVertical();
            GUILayout.Label( "We have encountered a problem authenticating your License. Your serial number is possibly corrupt.", "labelC");
            GUILayout.Label( message, "messagelbl");
            GUILayout.Label( "If you believe this is incorrect, please email us at GAMES@VENDOR.EXAMPLE.", "labelC");
            GUILayout.EndVertical();
            GUILayout.EndArea();
            // Drawn with absolute coordinates after EndArea. It lands 100 px below the screen
            // centre, inside the bottom of the 300 px window.
            if (GUI.Button(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 100, 150, 30), "Quit")) {
                Application.Quit();
            }
        }
            
        else if (status == 2) { // valid key, spare license
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 300), "Your License Details", "window");
            GUILayout.BeginVertical();
                GUILayout.Space(10);
                GUILayout.Label("Thanks, your serial number is valid and you have a spare license available that you can use to activate this game.", "labelC");
                GUILayout.Label("Please enter the name you would like to use for your\nHigh Score Name.", "labelC");
                GUILayout.BeginVertical("Box");
                    GUILayout.BeginHorizontal();
                        GUILayout.Label("High Score Name");
                        // Limited to 16 characters here. The matching field on the registration
                        // form has no limit.
                        nickname = GUILayout.TextField( nickname, 16, GUILayout.Width(200), GUILayout.Height(25));
                    GUILayout.EndHorizontal();
                GUILayout.EndVertical();
                GUILayout.Label( message, "messagelbl");
            GUILayout.EndVertical();
            GUILayout.EndArea();
            if (GUI.Button(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 100, 150, 30), "Activate License")) {
                // Only an empty name is rejected. Any other name starts the registration request.
                if(nickname.Length < 1) {
                    message = "Please enter your High Score Name.";	
                } else {
                    StartCoroutine(validateRegistration());
                }
            }
        }
        else if (status == 3) {
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 200, 500, 400), "Your Registration Details", "window");
            GUILayout.BeginVertical();
                GUILayout.Space(10);
                GUILayout.Label("You have purchased this game through a 3rd party vendor!", "labelC");
                GUILayout.Space(10);
                GUILayout.Label("Please enter all of your details below to finalise our registration process.", "labelC");
                GUILayout.Space(5);   
                GUILayout.Label("You will be using your email address and password to login and download future updates of this game, so please make sure your email is valid so we can notify you when your free updates are available.", "labelC");
                GUILayout.Space(10);               
                GUILayout.BeginVertical("Box");
                    GUILayout.BeginHorizontal();
                        GUILayout.Label("First Name", GUILayout.Width(100));
                        first_name = GUILayout.TextField(first_name, GUILayout.Width(140), GUILayout.Height(24));
                    GUILayout.EndHorizontal();
                    GUILayout.BeginHorizontal();
                        GUILayout.Label("Last Name", GUILayout.Width(100));
                        last_name = GUILayout.TextField(last_name, GUILayout.Width(140), GUILayout.Height(24));
                    GUILayout.EndHorizontal();
                    GUILayout.BeginHorizontal();
                        GUILayout.Label("Email Address", GUILayout.Width(100));
                        email = GUILayout.TextField(email, GUILayout.Width(140), GUILayout.Height(24));
                        GUILayout.Label("*Required for support & free updates!", "labelSmall",  GUILayout.Height(20));
                    GUILayout.EndHorizontal();
                    GUILayout.BeginHorizontal();
                        GUILayout.Label("Password", GUILayout.Width(100));
                        password = GUILayout.TextField(password, GUILayout.Width(140), GUILayout.Height(24));
                        GUILayout.Label("*Required for support & free updates!", "labelSmall",  GUILayout.Height(20));
                    GUILayout.EndHorizontal();
                    GUILayout.BeginHorizontal();
                        GUILayout.Label("Highscore Name", GUILayout.Width(100));
                        nickname = GUILayout.TextField(nickname, GUILayout.Width(140), GUILayout.Height(24));
                    GUILayout.EndHorizontal();
                GUILayout.EndVertical();
                GUILayout.BeginVertical("Box");
                    GUILayout.BeginHorizontal();
                        // With GUI.enabled false the serial shows but cannot be edited. Turning it
                        // back on afterwards keeps later controls usable.
                        GUI.enabled = false;
                        GUILayout.Label("Serial Number", GUILayout.Width(100));
                        serial = GUILayout.TextField(serial, GUILayout.Width(220), GUILayout.Height(24));
                        GUI.enabled = true;
                    GUILayout.EndHorizontal();
                GUILayout.EndVertical();
                GUILayout.Space(5);       
                GUILayout.Label( message, "messagelbl");
                GUILayout.Space(10);    
            GUILayout.EndVertical();
            GUILayout.EndArea();
            if (GUI.Button(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 160, 150, 30), "Register")) {
                // Each empty field appends its label and ", ". The trailing two characters are
                // then cut and a full stop added. For example, if only First and Last Name are
                // empty, "First Name,  Last Name, " becomes "Please enter your First Name,  Last
                // Name." with the double space from the leading space in " Last Name".
                string missing = string.Empty;
                if(first_name.Length < 1) {
                    missing += "First Name, ";
                }
                if(last_name.Length < 1) {
                    missing += " Last Name, ";
                }
                if(email.Length < 1) {
                    missing += "Email Address, ";
                }
                if(password.Length < 1) {
                    missing += "Password, ";
                }
				if(nickname.Length < 1) {
                    missing += " Highscore Name, ";
                }
                // Any missing field blocks the request. Only a fully filled form starts
                // validateRegistration.
                if(missing != string.Empty) {
                    missing = missing.Substring(0, missing.Length - 2);
                    missing += ".";
                    message = "Please enter your " + missing;
                } else {
                    StartCoroutine( validateRegistration() );
                }
            }
        }

        else if (status == 4) { // body nicked the spare licenses - need new license
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 300), "Activate Game", "window");
            GUILayout.BeginVertical();
                GUILayout.Label( "We are sorry but there are no free licenses available for that Serial Number.", "messagelbl");
                GUILayout.Label( "Try logging into the Quamelin Games website and clicking reset next to your license on your Donwloads/Licenses page to free it up again for re-activation.", "labelC");
            GUILayout.EndVertical();
            GUILayout.EndArea();
            // Opens the account login page in the system browser while this panel stays shown.
            if (GUI.Button(new Rect(Screen.width / 2 - 175, Screen.height / 2 + 100, 150, 30), "Login to Quamelin")) {
                Application.OpenURL("http://games.vendor.example/login.aspx");
            }
            if (GUI.Button(new Rect(Screen.width / 2 + 25, Screen.height / 2 + 100, 150, 30), "Quit")) {
                Application.Quit();
            }
        }
        else if (status == 5) { // serial blacklisted
           GUILayout.BeginArea(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 300), "Authentication Problem!", "window");
           GUILayout.BeginVertical();
            GUILayout.Label( "Our license server says this Serial has been BLACKLISTED.", "labelC");
                GUILayout.Label( message, "messagelbl");
                GUILayout.Label( "If you believe this is incorrect, please email us at GAMES@VENDOR.EXAMPLE.", "labelC");
            GUILayout.EndVertical();
            GUILayout.EndArea();
            if (GUI.Button(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 100, 150, 30), "Quit")) {
                Application.Quit();
            }    
        }
        else if (status == 99) { // no connection or mismatch
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 300), "Authentication Problem!", "window");
            GUILayout.BeginVertical();
                GUILayout.Label( "We have encountered a problem when trying to authenticating your License.", "labelC");
                GUILayout.Label( message, "messagelbl");
                GUILayout.Label( "If you believe this is incorrect, please email us at GAMES@VENDOR.EXAMPLE.", "labelC");
            GUILayout.EndVertical();
            GUILayout.EndArea();
            if (GUI.Button(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 100, 150, 30), "Quit")) {
                Application.Quit();
            }   
        }
        else if (status == 101) { // thanks for registering
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 300), "Thanks for registering!", "window");
            GUILayout.BeginVertical();
                GUILayout.Space(10);
                GUILayout.Label("You are now registered.\n\nPlease quit and restart to begin playing.", "labelC");
            GUILayout.EndVertical();
            GUILayout.EndArea();
            if (GUI.Button(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 100, 150, 30), "Quit")) {
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// Posts the serial to the validate endpoint and chooses one of three outcomes. An error clears
    /// validating. A reply longer than one character is taken as a user id and can lead to
    /// activation. A reply of one character or less sets status or reports a timeout.
    /// </summary>
    public IEnumerator validateSerial()
    {
        this.validating     = true;
        this.message        = string.Empty;
        this.validatingtext = "Connecting to Quamelin Server...";
        // The one-second pause keeps the connecting text visible before the request starts.
        yield return new WaitForSeconds(1);

        this.validating     = true;
        string mac          = SetupHS.SetUpTheHS().ToString(); // gets the MAC of the machine its on...
        // Dashes are removed from the identifier's string form before it is sent as txtMac.
        mac = mac.Replace("-", string.Empty);

        string url = "http://games.vendor.example/register/validateserial.ashx";
        WWWForm form = new WWWForm();
        form.AddField("txtSerial", this.serial);
        form.AddField("txtGameId", this.gameID);
        form.AddField("txtMac", mac);

        // call the web page!
        float timeout = 0f;
        // The WWW request starts here. The loop below polls its progress instead of yielding on
        // it, so it can give up.
        WWW www = new WWW(url, form);

        this.validatingtext = "Validating your Serial Number...";
        // timeout adds each frame's deltaTime, so the loop stops after about 10 seconds even if
        // the download is unfinished. In that case isDone is false and the final else branch
        // handles it.
        while (www.progress < 1 && timeout < 10)
        {
            timeout += Time.deltaTime;
            yield return 0;
        }
        // On a transport error only validating is cleared: status stays 0, so the entry panel
        // returns with its buttons for another try.
        if(www.error != null){
            Debug.Log(www.error);
            this.validating = false;
        } else if (www.isDone && www.data.Length > 1) {
            // A user id that differs from GameManager.userid still gets the DHS check below. A
            // zero result rejects it with status 99, and a non-zero result adopts it.
            if (www.data != GameManager.userid) {
                // if we have 1 license that IS NOT ours, so do the DHS test - if it fails then we trust that someone has nicked this
                if (DHS.GetMac(www.data, SetupHS.SetUpTheHS(), string.Empty) != 0) {
                    // The new id and serial go both into GameManager and into PlayerPrefs, so the
                    // reloaded scene can read them back.
                    GameManager.userid = www.data;
                    PlayerPrefs.SetString("userid", GameManager.userid);
                    PlayerPrefs.SetString("iWoz", serial);
                    GameManager.iWoz = this.serial;
                    this.validatingtext = "Writing Registation Details";
                    yield return new WaitForSeconds(1);
                     // Waits a frame at a time until both keys exist. Awake deleted them, so this
                     // relies on the SetString calls just above.
                     while (!PlayerPrefs.HasKey("userid") || !PlayerPrefs.HasKey("iWoz")) {
                        yield return 0;
                    }
                    // The demo flag is cleared before restartGame reloads the setup scene.
                    GameManager.DEMO = false;

                    StartCoroutine(restartGame());
                } else { // if it ISNT the current userid and also DOESNT match the DHS then this serial is dodgy 
                    // Status 99 shows the problem panel with the reset instructions placed in
                    // message.
                    status              = 99;
                    this.validatingtext = string.Empty;
                    message             = "Error: Your license information doesnt match. Please login to your account on the Quamelin Website and reset your license. \n\nYou will need the email address and the password you chose when you purchased or registered your game the first time.";		
                }
            } else {
                // The reply matches the current user id, so the license already belongs to this
                // player. Only the stored serial is updated, and only when it differs.
                this.validatingtext = "Serial Number Valid";
                if(serial != GameManager.iWoz) {
                    PlayerPrefs.SetString("iWoz", serial);
                    GameManager.iWoz = serial;
                }
                this.validatingtext = "Writing Registation Details";
                yield return new WaitForSeconds(1);
                  while (!PlayerPrefs.HasKey("userid") || !PlayerPrefs.HasKey("iWoz")) {
                    yield return 0;
                }
                GameManager.DEMO = false;
                StartCoroutine(restartGame());
            }
        } else {
            this.validating = false;
            // A single character is parsed as a status code and switches the panel. For example,
            // "4" shows the no-free-licenses panel, and "1" shows the invalid panel and costs an
            // extra try.
            if(www.data.Length > 0) { // did we get anything?
                status      = int.Parse(www.data);
                if (status < 2 || status > 98) {
                    message = "Incorrect Serial Number ";
                    num_tries++;
                }
            } else {
                // An empty reply is treated as a timeout and leads to the status 99 panel.
                validatingtext = "Timeout Connecting to Server";
                status = 99;
            }
        }
        www = null;
        form = null;
    }

	/// <summary>
	/// Called from the spare-license and registration panels. Along with serial, gameID and the
	/// dash-free identifier, it sends the name, email, password, high score name and platform
	/// fields.
	/// </summary>
	public IEnumerator validateRegistration()
	{
        message = string.Empty;
        this.validating = true;
        string mac = SetupHS.SetUpTheHS().ToString();
        mac = mac.Replace("-", string.Empty);
		string url = "http://games.vendor.example/register/register.ashx";
		WWWForm form = new WWWForm() ;
		form.AddField("txtSerial", this.serial);
        form.AddField("txtGameId", this.gameID);
        form.AddField("txtMac", mac);
		form.AddField("txtFirstName", this.first_name);
        form.AddField("txtLastName", this.last_name);
        form.AddField("txtEmail", this.email);
		form.AddField("txtPassword", this.password) ;
        form.AddField("txtPlayerName", this.nickname);
		
		// Any player other than the Windows player reports "osx".
		if(Application.platform == RuntimePlatform.WindowsPlayer) {
			form.AddField("txtPlatform", "windows") ;
		} else {
			form.AddField("txtPlatform", "osx") ;	
		}

		WWW www = new WWW( url, form ) ;
		// Yielding the WWW waits until the request finishes. Unlike validateSerial there is no
		// timeout here.
		yield return www;
        
        if (www.error != null){ 
            Debug.Log(www.error);
            this.validating = false;
        } else {
            if (www.data.Length > 1) {
                // A reply of exactly 47 characters counts as success and is stored as the userid.
                if (www.data.Length == 47){ // success
                    PlayerPrefs.SetString("userid", www.data);
                    // The high score name is saved under "uname" with the id and serial, so it is
                    // stored locally along with them.
                    PlayerPrefs.SetString("uname", this.nickname);
                    PlayerPrefs.SetString("iWoz", this.serial);
                    
                    validatingtext = "Writing Registation Details";
                    yield return new WaitForSeconds(1);
                    // Same wait as in validateSerial: continues only once both keys written above
                    // can be read back.
                    while (!PlayerPrefs.HasKey("userid") || !PlayerPrefs.HasKey("iWoz")) {
                        yield return 0;
                    }
                    GameManager.DEMO = false;
                    StartCoroutine(restartGame());
                } else {
                    // Any other reply longer than one character just brings the buttons back, with
                    // no message set.
                    this.validating = false;
                }
            } else {
                // A one-character reply is parsed as a status code. For example, "5" switches to
                // the blacklisted panel.
                status = int.Parse(www.data);
                this.validating = false;
            }
        }
        www = null;
        form = null;
	}	

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the loop yields and searches again until no
    /// GameManager object remains. It then loads "_Setup".
    /// </summary>
    public IEnumerator restartGame() {
        while(GameObject.Find("GameManager")) {
            Destroy(GameObject.Find("GameManager"));
            Destroy(GameObject.Find("GamepadController"));
            Destroy(GameObject.Find("TitleTrack"));
            yield return 0;
        }
        Application.LoadLevel("_Setup");
    }

    public void Main() {}
}
